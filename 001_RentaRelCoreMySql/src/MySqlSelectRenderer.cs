/*
 * Builds a MySQL SELECT into a StringBuilder by appending clauses in SQL order: select list, FROM,
 * WHERE, GROUP BY, HAVING, ORDER BY and finally LIMIT. Each optional clause is written only when
 * its part of the statement is present and non-empty. Each clause also appends its own leading
 * space, so clauses join without doubled separators. Parameters met while rendering expressions
 * are added to the shared collection.
 */
using System.Text;
using System.Globalization;

using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.MySql
{
	internal sealed class MySqlSelectRenderer : ISelectRenderer
	{
        public void Render(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            AppendSelectAndDistinctKeyWords(select, output);
            AppendSelectList(select, dbms, output, parameters);
            AppendFromClause(select, dbms, output);
            AppendWhereClause(select, dbms, output, parameters);
            AppendGroupByClause(select, dbms, output, parameters);
            AppendHavingClause(select, dbms, output, parameters);
            AppendOrderByClause(select, dbms, output, parameters);
            // LIMIT must come last in MySQL, after ORDER BY.
            AppendLimitExpression(select, output);
        }
		private static void AppendSelectAndDistinctKeyWords(SelectStatement select, StringBuilder output)
		{
            output.Append("SELECT ");
			if (select.Distinct)
			{
                output.Append("DISTINCT ");
			}
		}

		private static void AppendLimitExpression(SelectStatement select, StringBuilder output)
		{
			// Zero or a negative Top means no row limit, while Top 10 renders " LIMIT 10 ".
			if (select.Top > 0)
			{
				output.Append(" LIMIT ");
                output.Append(select.Top.ToString(CultureInfo.InvariantCulture));
				output.Append(" ");
			}
		}

		private static void AppendSelectList(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
		{
			// A null or empty select list falls back to selecting all columns with *.
			if (select.SelectList != null && select.SelectList.Count > 0)
			{
                select.SelectList.Render(dbms, output, parameters);
			}
			else
			{
				output.Append("*");
			}
		}

		private static void AppendFromClause(SelectStatement select, DbmsType dbms, StringBuilder output)
		{
            output.Append(" ");
			// When relations exist they write the whole FROM clause, including the base table and
			// its joins, so the plain path below is skipped.
			if (select.Relations != null)
			{
                select.Relations.RenderFromClause(select.FromTable, dbms, output);
			}
			else
			{
                output.Append("FROM ");
                select.FromTable.RenderTableName(dbms, output);
				// The alias is added only when it differs from the table name, so table orders
				// with alias o renders as FROM orders o.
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
				// Only a separating space is written here; this method appends no GROUP BY keyword
				// itself.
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
