/*
 * Renders a SelectStatement as SQL text by appending clauses in a fixed order: SELECT, DISTINCT,
 * TOP, the select list, FROM, WHERE, GROUP BY, HAVING and ORDER BY. Each optional clause is
 * written only when its part of the statement is present and non-empty. All parts that take
 * parameters share the one parameter collection passed in.
 */
using System.Globalization;
using System.Text;

namespace RentaRel.Core.SqlServerCe
{
    internal sealed class SqlServerCeSelectRenderer : ProviderComponents.ISelectRenderer
    {
        public void Render(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            // The order of these calls is the order of the clauses in the SQL text. For example,
            // Distinct with Top 10 and no select list yields SELECT DISTINCT TOP 10 * followed by
            // the FROM clause.
            AppendSelectAndDistinctKeyWords(select, output);
            AppendTopExpression(select, output);
            AppendSelectList(select, dbms, output, parameters);
            AppendFromClause(select, dbms, output);
            AppendWhereClause(select, dbms, output, parameters);
            AppendGroupByClause(select, dbms, output, parameters);
            AppendHavingClause(select, dbms, output, parameters);
            AppendOrderByClause(select, dbms, output, parameters);
        }

        private static void AppendSelectAndDistinctKeyWords(SelectStatement select, StringBuilder output)
        {
            output.Append("SELECT ");
            if (select.Distinct)
            {
                output.Append("DISTINCT ");
            }
        }

        private static void AppendTopExpression(SelectStatement select, StringBuilder output)
        {
            // A zero or negative Top adds nothing. Top is formatted with the invariant culture so
            // its digits do not depend on the current culture.
            if (select.Top > 0)
            {
                output.Append("TOP ");
                output.Append(select.Top.ToString(CultureInfo.InvariantCulture));
                output.Append(" ");
            }
        }

        private static void AppendSelectList(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            if (select.SelectList != null && select.SelectList.Count > 0)
            {
                select.SelectList.Render(dbms, output, parameters);
            }
            else
            {
                // An absent or empty select list selects all columns.
                output.Append("*");
            }
        }

        private static void AppendFromClause(SelectStatement select, DbmsType dbms, StringBuilder output)
        {
            // Every clause after the select list starts with a space, so the pieces join without
            // doubled spaces.
            output.Append(" ");
            if (select.Relations != null)
            {
                // When relations are present, the whole FROM clause is left to the relations
                // collection, and no FROM keyword is written here.
                select.Relations.RenderFromClause(select.FromTable, dbms, output);
            }
            else
            {
                output.Append("FROM ");
                select.FromTable.RenderTableName(dbms, output);
                // The alias is written only when it differs from the table name. For example,
                // table Orders with alias o renders the table followed by the alias.
                if (select.FromTable.Alias != select.FromTable.TableName)
                {
                    output.Append(" ");
                    select.FromTable.RenderAlias(dbms, output);
                }
            }
        }

        private static void AppendWhereClause(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            if (select.Where != null && !select.Where.IsEmpty)
            {
                output.Append(" WHERE ");
                select.Where.Render(dbms, output, parameters);
            }
        }

        private static void AppendGroupByClause(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            if (select.GroupBy != null && select.GroupBy.Fields.Count > 0)
            {
                // No GROUP BY keyword is appended here, only the separating space before the
                // group-by part's own output.
                output.Append(" ");
                select.GroupBy.Render(dbms, output, parameters);
            }
        }

        private static void AppendHavingClause(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            if (select.Having != null && !select.Having.IsEmpty)
            {
                output.Append(" HAVING ");
                select.Having.Render(dbms, output, parameters);
            }
        }

        private static void AppendOrderByClause(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            if (select.OrderBy != null && select.OrderBy.Count > 0)
            {
                output.Append(" ");
                select.OrderBy.Render(dbms, output, parameters);
            }
        }
    }
}
