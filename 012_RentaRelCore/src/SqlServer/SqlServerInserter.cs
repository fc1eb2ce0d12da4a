using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.SqlServer
{
    /// <summary>
    /// Renders INSERT statements, leaving out the identity column and reading back the key the database generates
    /// through SCOPE_IDENTITY().
    /// </summary>
    sealed class SqlServerInserter : IInserter
    {
        #region IInserter Members

        /// <summary>
        /// Renders the insert, followed by a SELECT of SCOPE_IDENTITY() when the table has an identity column.
        /// Always returns null: SQL Server has no sequence value to pass back.
        /// </summary>
        public DbParameter RenderInsert(InsertStatement insert, DbParameter nextSequence, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            output.Append("INSERT INTO ");
            insert.Table.RenderTableName(dbms, output);

            // The identity column gets its value from the server, so it is skipped in both lists.
            List<InsertExpression> fields = new List<InsertExpression>();
            foreach (InsertExpression expression in insert.ColumnsAndValues)
            {
                if (!expression.Column.AutoIncrement)
                    fields.Add(expression);
            }

            if (fields.Count > 0)
            {
                output.Append(" (");
                for (int i = 0; i < fields.Count; i++)
                {
                    if (i > 0) output.Append(", ");
                    fields[i].Column.RenderColumnName(dbms, output);
                }
                output.Append(") VALUES (");
                for (int i = 0; i < fields.Count; i++)
                {
                    if (i > 0) output.Append(", ");
                    fields[i].ValueExpression.Render(dbms, output, parameters);
                }
                output.Append(")");
            }
            else
            {
                output.Append(" DEFAULT VALUES");
            }

            if (GetAutoIdField(insert.Table) != null)
                output.Append("; SELECT SCOPE_IDENTITY()");

            return null;
        }

        /// <summary>
        /// Runs the insert and returns the generated key converted to the identity column's type, or null when the
        /// table has no identity column.
        /// </summary>
        public object Execute(InsertStatement insert, DbmsType dbms, IConnectionProvider conn, out CommandExecutionStatistics lastExecutedCommandInfo)
        {
            StringBuilder sqlText = new StringBuilder();
            DbParameterCollection parameters = new DbParameterCollection();
            RenderInsert(insert, null, dbms, sqlText, parameters);

            string cmdText = sqlText.ToString();
            lastExecutedCommandInfo = new CommandExecutionStatistics(cmdText);

            object generatedId = null;
            IDbColumn autoIdField = GetAutoIdField(insert.Table);
            if (autoIdField != null)
            {
                // SCOPE_IDENTITY() is numeric(38,0), which reaches .NET as decimal.
                object value = DbUtil.ExecuteQuery(conn, cmdText, parameters, CommandType.Text).Rows[0][0];
                if (value != DBNull.Value)
                {
                    Type idType = Nullable.GetUnderlyingType(autoIdField.DataType) ?? autoIdField.DataType;
                    generatedId = Convert.ChangeType(value, idType, CultureInfo.InvariantCulture);
                }
            }
            else
            {
                DbUtil.ExecuteNonQuery(conn, cmdText, parameters, CommandType.Text);
            }

            lastExecutedCommandInfo.StopTime();
            return generatedId;
        }

        #endregion

        private static IDbColumn GetAutoIdField(IDbTable table)
        {
            foreach (IDbColumn column in table.Columns)
            {
                if (column.AutoIncrement)
                    return column;
            }
            return null;
        }
    }
}
