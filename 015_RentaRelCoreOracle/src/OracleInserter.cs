/*
 * Builds and runs an Oracle INSERT for an InsertStatement. The table's first auto-increment
 * column, if there is one, gets its value from its sequence's nextval, or NULL when it has no
 * sequence name. That column is added to the column and value lists when no listed column is
 * auto-increment. When an output parameter is passed, a RETURNING clause writes the generated
 * value into it. Execute creates that parameter, runs the command and returns its value, or null
 * when there is no auto-increment column or the value is DBNull.
 */
using System;
namespace RentaRel.Core.Oracle {
	using System.Data;					// IDbTransaction, IDbConnection, IDbCommand, IDataParameter, IDataReader
		using global::Oracle.DataAccess.Client;		// OracleConnection, OracleTransaction, OracleCommand, OracleParameter, OracleDataReader
	using DbPar = RentaRel.Core.DbParameter;		// to avoid confusion in OracleClient namespace
	using RentaRel.Core.ProviderComponents;
    using System.Text;
	using System;
internal sealed class OracleInserter: IInserter {

    #region RenderInsert

    public DbParameter RenderInsert(InsertStatement insert, DbParameter nextSequence, DbmsType dbms, StringBuilder output, DbParameterCollection parameters) {

        // Only the first column flagged AutoIncrement is used; any later one is not appended or
        // returned.
        IDbColumn autoIdField = GetAutoIdField(insert.Table);
        bool hasAutoIdField = (autoIdField != null);

        bool isAutoIdFieldInColumnValueList = IsAutoIdFieldInColumnValueList(insert);

        // The column is appended only when the table has one and no listed column is
        // auto-increment, so it is not listed twice.
        bool mustAppendAutoIdField = hasAutoIdField &&  ! isAutoIdFieldInColumnValueList;


        AppendInsertIntoTableName(insert, dbms, output);
        AppendColumnListInBrackets(insert, dbms, output, autoIdField, mustAppendAutoIdField);

        RenderValueListAndNextSequenceExpression(insert, dbms, output, parameters, autoIdField, mustAppendAutoIdField);

        // RETURNING, AUTOID
        if(autoIdField != null && nextSequence != null){
            output.Append(" RETURNING ");
            autoIdField.RenderColumnName(dbms, output);
            output.Append(" INTO ");
            // Execute passes its own output parameter here and reads its Value once the command
            // has run.
            nextSequence.Render(dbms, output, parameters);
        }

        // Returns the same parameter it received, which may be null.
        return nextSequence;
    }

    private static IDbColumn GetAutoIdField(IDbTable table)
    {
        IDbColumn autoIdField = null;

        foreach(IDbColumn column in table.Columns){
            if(column.AutoIncrement){
                autoIdField = column;
                break;
            }
        }
        return autoIdField;
    }

    private static bool IsAutoIdFieldInColumnValueList(InsertStatement insert)
    {
        foreach(InsertExpression expression in insert.ColumnsAndValues){
            if( expression.Column.AutoIncrement){
                return true;
            }
        }
        return false;
    }

    private static void AppendInsertIntoTableName(InsertStatement insert, DbmsType dbms, StringBuilder output)
    {
        // INSERT INTO table name
        output.Append("INSERT INTO ");
        insert.Table.RenderTableName(dbms, output);
    }
                
    private static void AppendColumnListInBrackets(InsertStatement insert, DbmsType dbms, StringBuilder output, IDbColumn autoIdField, bool mustAppendAutoIdField)
    {
        // Appends column list enclosed in brackets:
        // ( col1, col2, col3 )

        output.Append(" (");

            // list of inserted columns
            foreach(InsertExpression expression in insert.ColumnsAndValues) {
                expression.Column.RenderColumnName(dbms, output);
                output.Append(", ");
            }
            if(mustAppendAutoIdField){
                autoIdField.RenderColumnName(dbms, output);
                output.Append(", ");
            }
            // Each name is written followed by a comma and a space, so trimming the last two
            // characters drops the trailing separator.
            output.Remove(output.Length - 2, 2);    // remove last ", "

        output.Append(")");
    }

    private static void RenderValueListAndNextSequenceExpression(
        InsertStatement insert, DbmsType dbms, StringBuilder output, DbParameterCollection parameters, IDbColumn autoIdField, bool mustAppendAutoIdField)
    {
        // Appends value list enclosed in brackets with 'next sequence' expression if non-null or NULL if sequence name is not provided:
        // ( expr1, expr2, Seq1.nextval )

        output.Append(" VALUES (");

            // values inserted
            foreach(InsertExpression expression in insert.ColumnsAndValues) {
                IDbColumn column = expression.Column;
                // Any auto-increment column in the list gets its sequence value, and its own
                // ValueExpression is not rendered.
                if(column.AutoIncrement) {
                    AppendAutoIdFieldToValueList(output, column);
                }
                else {
                    IRenderSql expr = expression.ValueExpression;
                    expr.Render(dbms, output, parameters);
                }
                output.Append(", ");
            }
            
            if(mustAppendAutoIdField){
                AppendAutoIdFieldToValueList(output, autoIdField);
                output.Append(", ");
            }

            output.Remove(output.Length - 2, 2);    // remove last ", "

        output.Append(")");
    }

    private static void AppendAutoIdFieldToValueList(StringBuilder output, IDbColumn autoIdField)
    {
        // With a sequence named S the value is S.nextval; with a null or empty sequence name it is
        // NULL.
        if(string.IsNullOrEmpty(autoIdField.SequenceName)) {
            output.Append("NULL");
        }
        else {
            output.Append(autoIdField.SequenceName);
            output.Append(".nextval");
        }
    }

    #endregion RenderInsert

    public object Execute(InsertStatement insert, DbmsType dbms, IConnectionProvider conn, out CommandExecutionStatistics lastExecutedCommandInfo)
    {
        StringBuilder sqlText = new StringBuilder();
        DbParameterCollection parameters = new DbParameterCollection();

        // Having autoid on insert causes ADO.NET/OLE DB Client provider to generate a separate command 
        // to return an identity inserted. It seems that the returned value will be assigned to our subcommand,
        // meaning that it will be ignored. Therefore we have to do it ourselves.

        // Let's set up a return parameter

        IDbColumn autoIdField = GetAutoIdField(insert.Table);

        // The output parameter takes the auto-increment column's DbType. It is null when the table
        // has no such column, which also suppresses the RETURNING clause.
        DbParameter outParam =
            autoIdField == null ? 
                null :
                new DbParameter("newAutoIdentity___", autoIdField.DbType) { 
                    Direction = ParameterDirection.Output
                };

        RenderInsert(insert, outParam, dbms, sqlText, parameters);

        string sqlCommandText = sqlText.ToString();
        object identity = null;
        // The statistics object is created after rendering, and StopTime is called only once the
        // command has run and the identity has been read.
        lastExecutedCommandInfo = new CommandExecutionStatistics(sqlCommandText);

        DbUtil.ExecuteNonQuery(conn, sqlCommandText, parameters, System.Data.CommandType.Text);

        if(outParam != null) {
            // DBNull is mapped to null, so callers see null both when there is no auto-increment
            // column and when the returned identity is null.
            if(outParam.Value == DBNull.Value) {
                identity = null;
            }
            else {
                identity = outParam.Value;
            }
        }

        lastExecutedCommandInfo.StopTime();

        return identity;
    }

    private static bool HasAutoIdField(IDbTable table) 
    {
        foreach(IDbColumn column in table.Columns){
            if(column.AutoIncrement){
                return true;
            }
        }
        return false;
    }
  }
}
