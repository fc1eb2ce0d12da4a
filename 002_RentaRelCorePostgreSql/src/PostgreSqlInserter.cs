/*
 * Builds a PostgreSQL INSERT and runs it. RenderInsert writes the table name and then the column
 * and VALUES lists for every expression whose column is not auto-increment. When no such
 * expression remains, it writes DEFAULT VALUES instead, and it ends with RETURNING and the table's
 * auto-increment column. Execute renders into fresh text and parameters, then reads the generated
 * key through a query when the table has such a column, or runs a non-query otherwise.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using RentaRel.Core.ProviderComponents;
using DbParameterCollection=RentaRel.Core.DbParameterCollection;

namespace RentaRel.Core.PostgreSql
{
sealed class PostgreSqlInserter : IInserter
{

#region IInserter Members

        /// <summary>
        /// Renders given INSERT statement.
        /// </summary>
        public DbParameter RenderInsert(InsertStatement insert, DbParameter nextSequence, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            // The count is taken first because both list writers use it to place commas. For
            // example, columns Id (auto-increment), Name and Age give 2, so the text becomes
            // INSERT INTO T (Name, Age) VALUES (v1, v2) RETURNING Id.
            int numberOfFieldsToRender = GetTotalNumberOfFieldsToRender(insert);

            AppendInsertIntoTableName(insert, dbms, output);

            if (numberOfFieldsToRender > 0)
            {
                AppendBracketsWithAllFieldsExceptAutoId(insert, dbms, output, numberOfFieldsToRender);
                AppendValuesForAllFieldsExceptAutoId(insert, dbms, output, parameters, numberOfFieldsToRender);
            }
            else
            {
                // An empty list, or one holding only auto-increment columns, takes PostgreSQL's
                // DEFAULT VALUES form and inserts a row of column defaults.
                AppendDefaultValuesExpression(output);
            }

            // The RETURNING column is looked up in the table's columns, not in the value list, so
            // it is added even when the insert names no auto-increment column.
            IDbColumn autoIdField = GetAutoIdField(insert.Table);
            if (autoIdField != null) {
                output.Append(" RETURNING " );
                DbColumnExtensions.RenderColumnName(autoIdField, dbms, output);
            }

            return null;
        }

        static bool IsAutoIdFieldInColumnValueList(InsertStatement insert) {
            foreach (var expression in insert.ColumnsAndValues)
            {
                if (expression.Column.AutoIncrement)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts the expressions that are not auto-increment, as the loops below skip all of them.
        /// </summary>
        static int GetTotalNumberOfFieldsToRender(InsertStatement insert) {
            int numberOfFieldsToRender = insert.ColumnsAndValues.Count(expression => !expression.Column.AutoIncrement);
            return numberOfFieldsToRender;
        }

        static bool HasAutoIdField(IDbTable table) {
            foreach (var column in table.Columns)
            {
                if (column.AutoIncrement)
                {
            return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first auto-increment column in the table's column order, or null when the
        /// table has none.
        /// </summary>
        static IDbColumn GetAutoIdField(IDbTable table) {
            foreach (var column in table.Columns)
            {
                if (column.AutoIncrement)
                {
                    return column;
                }
            }
            return null;
        }

        static void AppendInsertIntoTableName(InsertStatement insert, DbmsType dbms, StringBuilder output) {
            output.Append("INSERT INTO ");
            DbTableExtensions.RenderTableName(insert.Table, dbms, output);
        }

        static void AppendDefaultValuesExpression(StringBuilder output) {
            output.Append(" DEFAULT VALUES");
        }

        static void AppendBracketsWithAllFieldsExceptAutoId(InsertStatement insert, DbmsType dbms, StringBuilder output, int numberOfFieldsToRender) {
            output.Append(" (");
            var fieldsRendered = 0;
            foreach (var expression in insert.ColumnsAndValues)
            {
                if (!expression.Column.AutoIncrement)
                {
                    DbColumnExtensions.RenderColumnName(expression.Column, dbms, output);
                    fieldsRendered++;
                    // A separator follows every name except the last counted one, which leaves no
                    // trailing comma; this depends on the count using the same auto-increment
                    // filter as this loop.
                    if (fieldsRendered < numberOfFieldsToRender)
                {
                        output.Append(", ");
                    }
                }
                }
                output.Append(")");
            }

        static void AppendValuesForAllFieldsExceptAutoId(InsertStatement insert, DbmsType dbms, StringBuilder output, DbParameterCollection parameters, int numberOfFieldsToRender) {
            output.Append(" VALUES (");
            var fieldsRendered = 0;
            foreach (var expression in insert.ColumnsAndValues)
            {
                if (!expression.Column.AutoIncrement)
                {
                    var renderSql = expression.ValueExpression;
                    // Each value expression renders itself into the text and may add entries to
                    // the shared collection that later supplies the command's parameters.
                    renderSql.Render(dbms, output, parameters);
                    fieldsRendered++;
                    if (fieldsRendered < numberOfFieldsToRender)
                    {
                        output.Append(", ");
                    }
                }
            }
            output.Append(")");
        }

#endregion

    public object Execute(InsertStatement insert, DbmsType dbms, IConnectionProvider conn, out CommandExecutionStatistics lastExecutedCommandInfo)
    {
        StringBuilder sqlText = new StringBuilder();
        DbParameterCollection parameters = new DbParameterCollection();
        RenderInsert(insert, null, dbms, sqlText, parameters);

        var cmdText = sqlText.ToString();
        lastExecutedCommandInfo = new CommandExecutionStatistics(cmdText);

        object generatedId;

        // This is the same table-level test that decides the RETURNING clause, so a query runs
        // exactly when the text ends with RETURNING and the new key sits in the first cell.
        if (HasAutoIdField(insert.Table)) {
            System.Data.DataTable tableWithGeneratedId = DbUtil.ExecuteQuery(conn, cmdText, parameters, CommandType.Text);

            generatedId = tableWithGeneratedId.Rows[0][0];
            // A database NULL in that cell becomes a plain null, the same result as for a table
            // with no auto-increment column.
            if (generatedId == DBNull.Value) {
                generatedId = null;
            }
        } else {
            DbUtil.ExecuteNonQuery(conn, cmdText, parameters, CommandType.Text);
            generatedId = null;
        }
        lastExecutedCommandInfo.StopTime();
        return generatedId;
    }
}
}
