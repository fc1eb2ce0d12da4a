/*
 * Renders a SelectStatement as Oracle SQL, using ROWNUM to apply the Top limit. When Top is
 * positive and the query has ORDER BY, DISTINCT or GROUP BY, the full query is wrapped in a
 * subquery and ROWNUM is filtered outside it, because Oracle assigns ROWNUM before sorting and
 * grouping. Otherwise ROWNUM goes directly into the WHERE clause. Both paths emit clauses in the
 * same order through shared helpers, and each helper appends its clause only when that clause has
 * content.
 */
namespace RentaRel.Core.Oracle {
	using System.Data;					// IDbTransaction, IDbConnection, IDbCommand, IDataParameter, IDataReader
		using global::Oracle.DataAccess.Client;		// OracleConnection, OracleTransaction, OracleCommand, OracleParameter, OracleDataReader
	using DbPar = RentaRel.Core.DbParameter;		// to avoid confusion in OracleClient namespace
	using RentaRel.Core.ProviderComponents;
	using System.Text;
internal sealed class OracleSelectRenderer: ISelectRenderer {

    public void Render
		(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters) {

        bool mustSelectDistinctOrder = (select.OrderBy != null && select.OrderBy.Count > 0) || select.Distinct
            || (select.GroupBy != null && select.GroupBy.Fields.Count > 0);

        // A Top of zero or less means no limit, so the single-query path is taken regardless of
        // the other clauses.
        if(select.Top > 0 && mustSelectDistinctOrder) {
            RenderOrderByInSubQueryAndRownumInOuterQuery(select, dbms, output, parameters);
        }
        else{
            RenderSingleQuery(select, dbms, output, parameters);
        }
    }

    /// <summary>
    /// Used when there is no limit, or a limit with no ORDER BY, DISTINCT or GROUP BY, where taking any Top rows is
    /// acceptable.
    /// </summary>
    private static void RenderSingleQuery(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters) 
    {

        AppendSelectAndDistinctKeyWords(select, output);
        AppendSelectList(select, dbms, output, parameters);
        AppendFromClause(select, dbms, output);

        if(select.Top > 0){
            // For Top 10 with condition c this yields WHERE ROWNUM <= 10 AND (c). The parentheses
            // keep an OR inside c from escaping the limit, and the invariant culture keeps the
            // number free of locale formatting.
            output.Append(" WHERE ROWNUM <= " + select.Top.ToString(System.Globalization.CultureInfo.InvariantCulture));

            if(select.Where != null && !select.Where.IsEmpty){
                output.Append(" AND (");
                select.Where.Render(dbms, output, parameters);
                output.Append(")");
            }
        }
        else{
            // With no Top, the WHERE clause is written on its own, without ROWNUM.
            AppenWhereWoRownum(select, dbms, output, parameters);
        }
        AppendGroupByClause(select, dbms, output, parameters);
        AppendHavingClause(select, dbms, output, parameters);
        AppendOrderByClause(select, dbms, output, parameters);
    }

    private static void RenderOrderByInSubQueryAndRownumInOuterQuery(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters) 
    {
        // The inner query keeps its ORDER BY, so the outer ROWNUM filter takes the first Top rows
        // of the sorted, distinct or grouped result.
        output.Append("SELECT * FROM (");

        AppendSelectAndDistinctKeyWords(select, output);
        AppendSelectList(select, dbms, output, parameters);
        AppendFromClause(select, dbms, output);
        AppenWhereWoRownum(select, dbms, output, parameters);
        AppendGroupByClause(select, dbms, output, parameters);
        AppendHavingClause(select, dbms, output, parameters);
        AppendOrderByClause(select, dbms, output, parameters);

        // The derived table is given the alias subquery before the outer ROWNUM condition is
        // added.
        output.Append(") subquery WHERE ROWNUM <= ");
        output.Append(select.Top.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    private static void AppendSelectAndDistinctKeyWords(SelectStatement select, StringBuilder output)
    {
        output.Append("SELECT ");

        if(select.Distinct){
            output.Append("DISTINCT ");
        }
    }

    private static void AppendSelectList(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
    {
        // A null or empty select list renders as *.
        if(select.SelectList != null && select.SelectList.Count > 0){
            select.SelectList.Render(dbms, output, parameters);
        }
        else{
            output.Append("*");
        }
    }

    private static void AppendFromClause(SelectStatement select, DbmsType dbms, StringBuilder output)
    {
        output.Append(" ");

        // When relations are present, they render the whole FROM clause, keyword included,
        // starting from FromTable. Otherwise the single table is written, followed by its alias
        // only when the alias differs from the table name.
        if(select.Relations != null) {
            select.Relations.RenderFromClause(select.FromTable, dbms, output);
        }
        else {
            output.Append("FROM ");
            select.FromTable.RenderTableName(dbms, output);
            if(select.FromTable.Alias != select.FromTable.TableName) {
                output.Append(" ");
                select.FromTable.RenderAlias(dbms, output);
            }
        }
    }

    /// <summary>
    /// Both rendering paths use this helper; the single-query path calls it only when there is no
    /// Top, because with a Top it writes its own WHERE clause with ROWNUM.
    /// </summary>
    private static void AppenWhereWoRownum(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
    {
        if(select.Where != null && !select.Where.IsEmpty) {
            output.Append(" WHERE ");
            select.Where.Render(dbms, output, parameters);
        }
    }

    private static void AppendGroupByClause(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
    {
        // GROUP BY
        if(select.GroupBy != null && select.GroupBy.Fields.Count > 0) {
            // Each clause helper writes its own leading space because the preceding clause ends
            // without one.
            output.Append(" ");
            select.GroupBy.Render(dbms, output, parameters);
        }
    }

    private static void AppendHavingClause(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
    {
        // HAVING
        if(select.Having != null && !select.Having.IsEmpty) {
            output.Append(" HAVING ");
            select.Having.Render(dbms, output, parameters);
        }
    }

    private static void AppendOrderByClause(SelectStatement select, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
    {
        // ORDER BY
        if(select.OrderBy != null && select.OrderBy.Count > 0) {
            output.Append(" ");
            select.OrderBy.Render(dbms, output, parameters);
        }
    }
}
}
