/*
 * Writes a SELECT statement for PostgreSQL, appending its clauses in SQL grammar order: SELECT
 * with optional DISTINCT, the select list or *, FROM, WHERE, GROUP BY, HAVING, ORDER BY and a
 * closing LIMIT. Each optional clause appears only when its part is present and not empty. Parts
 * that take parameters add their values to the shared collection as they render.
 */
using System.Text;
using System.Globalization;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.PostgreSql
{
    sealed class PostgreSqlSelectRenderer : ISelectRenderer
    {
        #region ISelectRenderer Members

        public void Render(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            AppendSelectAndDistinctKeyWords(select, output);
            AppendSelectList(select, dbms, output, parameters);
            AppendFromClause(select, dbms, output);
            AppendWhereClause(select, dbms, output, parameters);
            AppendGroupByClause(select, dbms, output, parameters);
            AppendHavingClause(select, dbms, output, parameters);
            AppendOrderByClause(select, dbms, output, parameters);
            // LIMIT must stay after ORDER BY, because PostgreSQL's grammar puts it there.
            AppendLimitClause(select, output);
        }

        #endregion

        private static void AppendSelectAndDistinctKeyWords(SelectStatement select, StringBuilder output) {
            output.Append("SELECT ");
            if (select.Distinct) {
                output.Append("DISTINCT ");
            }
        }

        private static void AppendLimitClause(SelectStatement select, StringBuilder output) {
            // A Top of zero or less means no row cap. Top 10 gives " LIMIT 10 ", formatted with
            // the invariant culture so the digits carry no culture-specific grouping.
            if (select.Top > 0) {
                output.Append(" LIMIT ");
                output.Append(select.Top.ToString(CultureInfo.InvariantCulture));
                output.Append(" ");
            }
        }

        private static void AppendSelectList(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters) {
            // A null or empty select list falls back to *, which selects every column.
            if (select.SelectList != null && select.SelectList.Count > 0) {

                select.SelectList.Render(dbms, output, parameters);
            } else {
                output.Append("*");
            }
        }

        private static void AppendFromClause(SelectStatement select, DbmsType dbms, StringBuilder output) {
            output.Append(" ");
            // When relations exist, their renderer writes the FROM clause for the base table and
            // its joins; this method writes the FROM keyword only in the single-table branch.
            if (select.Relations != null) {
                select.Relations.RenderFromClause(select.FromTable, dbms, output);
            } else {
                output.Append("FROM ");
                DbTableExtensions.RenderTableName(select.FromTable, dbms, output);
                // The alias is written only when it differs from the table name: table Orders with
                // alias o gives FROM Orders o, while an alias equal to the name adds nothing.
                if (select.FromTable.Alias != select.FromTable.TableName) {
                    output.Append(" ");
                    DbTableExtensions.RenderAlias(select.FromTable, dbms, output);
                }
            }
        }

        private static void AppendWhereClause(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters) {
            if (select.Where != null && !select.Where.IsEmpty) {
                output.Append(" WHERE ");
                select.Where.Render(dbms, output, parameters);
            }
        }

        private static void AppendGroupByClause(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters) {
            if (select.GroupBy != null && select.GroupBy.Fields.Count > 0) {
                // Only a separating space is written before GROUP BY and ORDER BY; unlike WHERE
                // and HAVING, no keyword is appended here.
                output.Append(" ");
                select.GroupBy.Render(dbms, output, parameters);
            }
        }

        private static void AppendHavingClause(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters) {
            if (select.Having != null && !select.Having.IsEmpty) {
                output.Append(" HAVING ");
                select.Having.Render(dbms, output, parameters);
            }
        }

        private static void AppendOrderByClause(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters) {
            if (select.OrderBy != null && select.OrderBy.Count > 0) {
                output.Append(" ");
                select.OrderBy.Render(dbms, output, parameters);
            }
        }
    }
}
