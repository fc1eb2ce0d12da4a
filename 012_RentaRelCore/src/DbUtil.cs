using System;
using System.Data;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core
{
    /// <summary>
    /// Executes SQL on a connection provider, through the command and data adapter builders of its DBMS.
    /// </summary>
    /// <remarks>
    /// A closed connection is opened for the call and closed again afterwards; an open one stays open. A pending
    /// transaction of the provider is enlisted. Values of output parameters are copied back into the parameters.
    /// </remarks>
    public static class DbUtil
    {
        /// <summary>
        /// Executes a command that returns no rows.
        /// </summary>
        /// <returns>The number of rows affected.</returns>
        public static int ExecuteNonQuery(IConnectionProvider conn, string cmdText, DbParameterCollection parameters, CommandType cmdType)
        {
            using (IDbCommand cmd = BuildCommand(conn, cmdText, parameters, cmdType))
            {
                bool mustClose = OpenIfClosed(conn);
                try
                {
                    int rowsAffected = cmd.ExecuteNonQuery();
                    CopyOutputValues(cmd, parameters);
                    return rowsAffected;
                }
                finally
                {
                    if (mustClose)
                        conn.CloseConnection();
                }
            }
        }

        /// <summary>
        /// Executes a query and returns its first result set.
        /// </summary>
        public static DataTable ExecuteQuery(IConnectionProvider conn, string cmdText, DbParameterCollection parameters, CommandType cmdType)
        {
            return ExecuteQuery(conn, cmdText, parameters, cmdType, null);
        }

        /// <summary>
        /// Executes a query and returns its first result set, named tableName unless that is null.
        /// </summary>
        public static DataTable ExecuteQuery(IConnectionProvider conn, string cmdText, DbParameterCollection parameters, CommandType cmdType, string tableName)
        {
            DataSet data = ExecuteMultiQuery(conn, cmdText, parameters, cmdType);
            DataTable result;
            if (data.Tables.Count > 0)
            {
                result = data.Tables[0];
                // Detached, so that the caller may add it to a DataSet of its own.
                data.Tables.Remove(result);
            }
            else
            {
                result = new DataTable();
            }

            if (tableName != null)
                result.TableName = tableName;
            return result;
        }

        /// <summary>
        /// Executes a query or stored procedure and returns each of its result sets as a table.
        /// </summary>
        public static DataSet ExecuteMultiQuery(IConnectionProvider conn, string cmdText, DbParameterCollection parameters, CommandType cmdType)
        {
            using (IDbCommand cmd = BuildCommand(conn, cmdText, parameters, cmdType))
            {
                IDataAdapter adapter = DbmsComponentFactory.GetComponent<IDataAdapterBuilder>(conn.DBMS).BuildAdapter(cmd);
                bool mustClose = OpenIfClosed(conn);
                try
                {
                    DataSet data = new DataSet();
                    data.Locale = System.Globalization.CultureInfo.InvariantCulture;
                    adapter.Fill(data);
                    CopyOutputValues(cmd, parameters);
                    return data;
                }
                finally
                {
                    if (mustClose)
                        conn.CloseConnection();
                    IDisposable disposableAdapter = adapter as IDisposable;
                    if (disposableAdapter != null)
                        disposableAdapter.Dispose();
                }
            }
        }

        private static IDbCommand BuildCommand(IConnectionProvider conn, string cmdText, DbParameterCollection parameters, CommandType cmdType)
        {
            IDbCommand cmd = DbmsComponentFactory.GetComponent<IDbCommandBuilder>(conn.DBMS).BuildCommand(cmdText, parameters, cmdType);
            cmd.Connection = conn.Connection;
            // The flag decides: after a commit or rollback the providers keep the disposed transaction.
            if (conn.IsTransactionPending)
                cmd.Transaction = conn.Transaction;
            return cmd;
        }

        private static bool OpenIfClosed(IConnectionProvider conn)
        {
            if (conn.IsOpen)
                return false;
            conn.OpenConnection();
            return true;
        }

        /// <summary>
        /// The command builders add the native parameters in the order of the collection.
        /// </summary>
        private static void CopyOutputValues(IDbCommand cmd, DbParameterCollection parameters)
        {
            for (int i = 0; i < parameters.Count; i++)
            {
                if (parameters[i].Direction != ParameterDirection.Input)
                    parameters[i].Value = ((IDataParameter)cmd.Parameters[i]).Value;
            }
        }
    }
}
