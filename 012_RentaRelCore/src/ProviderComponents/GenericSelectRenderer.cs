/*
 * Assembles the statement clause by clause in fixed SQL order and hands the select list, FROM
 * clause, conditions, grouping and ordering to their own renderers. All of them write into one
 * output and one parameter collection, so parameters are added in the order their clauses are
 * written.
 */
using System.Globalization;
using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Renders SELECT statements in standard SQL. The row limit is "LIMIT n" at the end for SQLite, and "TOP n"
    /// after SELECT for every other DBMS.
    /// </summary>
    public sealed class GenericSelectRenderer : ISelectRenderer
    {
        public void Render(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            // Both SQLite types put the limit at the end and every other DbmsType uses TOP, e.g.
            // Top 10 gives "SELECT TOP 10 ..." elsewhere and "... LIMIT 10" on SQLite.
            bool limitAtEnd = dbms == DbmsType.SQLite || dbms == DbmsType.SQLiteWithSystemData;
            string rowLimit = select.Top.ToString(CultureInfo.InvariantCulture);

            output.Append("SELECT ");
            if (select.Distinct)
                output.Append("DISTINCT ");
            // A Top of zero or less means no limit, so neither TOP nor LIMIT is written.
            if (select.Top > 0 && !limitAtEnd)
                output.Append("TOP ").Append(rowLimit).Append(" ");

            // An empty select list selects every column with "*".
            if (select.SelectList.Count > 0)
                select.SelectList.Render(dbms, output, parameters);
            else
                output.Append("*");

            output.Append(" ");
            select.Relations.RenderFromClause(select.FromTable, dbms, output);

            if (!SearchCondition.IsNullOrEmpty(select.Where))
            {
                output.Append(" WHERE ");
                select.Where.Render(dbms, output, parameters);
            }
            if (select.GroupBy.Fields.Count > 0)
            {
                output.Append(" ");
                select.GroupBy.Render(dbms, output, parameters);
            }
            if (!SearchCondition.IsNullOrEmpty(select.Having))
            {
                output.Append(" HAVING ");
                select.Having.Render(dbms, output, parameters);
            }
            if (!OrderByClause.IsNullOrEmpty(select.OrderBy))
            {
                output.Append(" ");
                select.OrderBy.Render(dbms, output, parameters);
            }
            if (select.Top > 0 && limitAtEnd)
                output.Append(" LIMIT ").Append(rowLimit);
        }
    }
}
