using System;
using System.Data;
using System.Text;

namespace RentaRel.Core.SqlServerCe
{
    /// <summary>
    /// Renders and runs INSERT statements for SQL Server Compact. Auto-increment columns are left out so the
    /// database assigns them; the new key is then read with SELECT @@IDENTITY, since SQL Server Compact runs one
    /// statement per command.
    /// </summary>
    internal sealed class SqlServerCeInserter : ProviderComponents.IInserter
    {
        /// <summary>Renders the INSERT; returns null, as the key is not passed back through a parameter.</summary>
        public DbParameter RenderInsert(InsertStatement insert, DbParameter nextSequence, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            output.Append("INSERT INTO ");
            insert.Table.RenderTableName(dbms, output);

            StringBuilder columns = new StringBuilder();
            StringBuilder values = new StringBuilder();
            foreach (InsertExpression insertExpression in insert.ColumnsAndValues)
            {
                if (insertExpression.Column.AutoIncrement)
                {
                    continue;
                }
                if (columns.Length > 0)
                {
                    columns.Append(", ");
                    values.Append(", ");
                }
                insertExpression.Column.RenderColumnName(dbms, columns);
                insertExpression.ValueExpression.Render(dbms, values, parameters);
            }

            // With nothing left to insert, the database fills every column with its default.
            if (columns.Length > 0)
            {
                output.Append(" (").Append(columns).Append(") VALUES (").Append(values).Append(")");
            }
            else
            {
                output.Append(" DEFAULT VALUES");
            }
            return null;
        }

        /// <summary>Runs the INSERT; returns the new key when the table has an auto-increment column, else null.</summary>
        public object Execute(InsertStatement insert, DbmsType dbms, IConnectionProvider conn, out CommandExecutionStatistics lastExecutedCommandInfo)
        {
            StringBuilder output = new StringBuilder();
            DbParameterCollection parameters = new DbParameterCollection();
            RenderInsert(insert, null, dbms, output, parameters);
            string command = output.ToString();
            lastExecutedCommandInfo = new CommandExecutionStatistics(command);

            // @@IDENTITY belongs to the connection, so the insert and the select share one open connection; it is
            // closed afterwards only if it was opened here.
            bool connClosed = !conn.IsOpen;
            if (connClosed)
            {
                conn.OpenConnection();
            }
            try
            {
                DbUtil.ExecuteNonQuery(conn, command, parameters, CommandType.Text);
                object autoId = null;
                if (HasAutoIdField(insert.Table))
                {
                    DataTable identity = DbUtil.ExecuteQuery(conn, "SELECT @@IDENTITY", new DbParameterCollection(), CommandType.Text);
                    autoId = identity.Rows[0][0];
                    if (autoId == DBNull.Value)
                    {
                        autoId = null;
                    }
                }
                lastExecutedCommandInfo.StopTime();
                return autoId;
            }
            finally
            {
                if (connClosed)
                {
                    conn.CloseConnection();
                }
            }
        }

        private static bool HasAutoIdField(IDbTable table)
        {
            foreach (IDbColumn column in table.Columns)
            {
                if (column.AutoIncrement)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
