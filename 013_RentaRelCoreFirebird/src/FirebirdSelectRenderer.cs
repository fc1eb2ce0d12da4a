/*
 * Writes a SelectStatement as Firebird SQL text into a StringBuilder, one clause at a time in the
 * order Render calls them. Each helper appends its clause only when the statement holds content
 * for it, so empty parts are left out. The select list falls back to * and the FROM clause is
 * always written. The same parameter collection is handed to every clause that renders
 * expressions, so whatever they add accumulates across the whole statement.
 */
using System.Text;

namespace RentaRel.Core.Firebird
{
	#region FirebirdSelectRenderer

	/// <summary>
	/// Clause order is fixed by Render: SELECT, FIRST, DISTINCT, select list, FROM, WHERE, GROUP
	/// BY, HAVING, ORDER BY.
	/// </summary>
	internal sealed class FirebirdSelectRenderer : RentaRel.Core.ProviderComponents.ISelectRenderer
	{
		#region ISelectRenderer Members

		public void Render(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
		{
			//SELECT, FIRST (Firebird wants it before DISTINCT), DISTINCT
			AppendSelectAndDistinctKeyWords(select, output);

			//select list
			AppendSelectList(select, dbms, output, parameters);

			//from
			AppendFromClause(select, dbms, output);

			//where
			AppendWhereClause(select, dbms, output, parameters);

			//group by
			AppendGroupByClause(select, dbms, output, parameters);

			//having
			AppendHavingClause(select, dbms, output, parameters);

			//order by
			AppendOrderByClause(select, dbms, output, parameters);
		}

		#endregion // ISelectRenderer Members

		private static void AppendSelectAndDistinctKeyWords(SelectStatement select, StringBuilder output)
		{
			output.Append("SELECT ");
			AppendFirstExpression(select, output);
			if (select.Distinct)
				output.Append("DISTINCT ");
		}

		private static void AppendFirstExpression(SelectStatement select, StringBuilder output)
		{
			// Zero or a negative Top writes no row limit; Top 10 with Distinct set yields "SELECT
			// FIRST 10 DISTINCT ".
			if (select.Top > 0)
			{
				output.Append("FIRST ");
				// Invariant culture keeps the number's text independent of the current thread
				// culture.
				output.Append(select.Top.ToString(System.Globalization.CultureInfo.InvariantCulture));
				output.Append(" ");
			}
		}

		private static void AppendSelectList(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
		{
			if (select.SelectList != null && select.SelectList.Count > 0)
			{
				//while rendering the select list, also fill the parameters collection
				select.SelectList.Render(dbms, output, parameters);
			}
			else
				output.Append("*");				
		}

		private static void AppendFromClause(SelectStatement select, DbmsType dbms, StringBuilder output)
		{
			output.Append(" ");
			//if relations were specified, only render the from clause, else render a plain table name.
			if (select.Relations != null)
			{
				// Relations render the whole clause themselves, FROM keyword included, so nothing
				// else is appended here.
				select.Relations.RenderFromClause(select.FromTable, dbms, output);
				return;
			}

			output.Append("FROM ");
			DbTableExtensions.RenderTableName(select.FromTable, dbms, output);
			// An alias is written only when it differs from the table name, e.g. table ORDERS with
			// alias O gives "FROM ORDERS O".
			if (select.FromTable.Alias != select.FromTable.TableName)
			{
				output.Append(" ");
				DbTableExtensions.RenderAlias(select.FromTable, dbms, output);
			}
		}

		private static void AppendWhereClause(SelectStatement select, DbmsType dbms
			, StringBuilder output, DbParameterCollection parameters)
		{
			if (select.Where != null && !select.Where.IsEmpty)
			{
				output.Append(" WHERE ");
				select.Where.Render(dbms, output, parameters);
			}
		}

		private static void AppendGroupByClause(SelectStatement select, DbmsType dbms
			, StringBuilder output, DbParameterCollection parameters)
		{
			if (select.GroupBy != null && select.GroupBy.Fields.Count > 0)
			{
				// Only a space is added; the GROUP BY keyword is left to GroupBy.Render, unlike
				// WHERE and HAVING, whose keywords are written here.
				output.Append(" ");
				select.GroupBy.Render(dbms, output, parameters);
			}
		}

		private static void AppendHavingClause(SelectStatement select, DbmsType dbms
			, StringBuilder output, DbParameterCollection parameters)
		{
			if (select.Having != null && !select.Having.IsEmpty)
			{
				output.Append(" HAVING ");
				select.Having.Render(dbms, output, parameters);
			}
		}

		private static void AppendOrderByClause(SelectStatement select, DbmsType dbms
			, StringBuilder output, DbParameterCollection parameters)
		{
			if (select.OrderBy != null && select.OrderBy.Count > 0)
			{
				// As with GROUP BY, only the separating space is written here, not the ORDER BY
				// keyword.
				output.Append(" ");
				select.OrderBy.Render(dbms, output, parameters);
			}
		}
	}

	#endregion
}
