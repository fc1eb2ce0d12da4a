using System;
using System.Data;
using System.Data.SqlClient;

namespace RentaRel.Core
{
    /// <summary>
    /// Holds one ADO.NET connection and at most one pending transaction: a SqlClient connection for SQL Server, or
    /// the connection that another in-core provider (OLE DB) hands over. The transaction reference is cleared when
    /// the transaction ends.
    /// </summary>
    internal sealed class ConnectionProvider : IConnectionProvider
    {
        DbmsType rdbms;
        IsolationLevel? defaultTransactionIsolationLevel;

        IDbConnection dbConn;
        IDbTransaction dbTran;

        bool isTransactionPending;
        bool isDisposed;

        #region ctors

        /// <summary>
        /// Creates a provider on System.Data.SqlClient; only the SQL Server DBMS types are accepted.
        /// </summary>
        public ConnectionProvider(DbmsType dbmsType, string connectionString)
            : this(dbmsType, connectionString, null, SqlConnectionFactory(dbmsType))
        {
        }

        public ConnectionProvider(DbmsType dbmsType, string connectionString, IsolationLevel defaultTransactionIsolationLevel)
            : this(dbmsType, connectionString, defaultTransactionIsolationLevel, SqlConnectionFactory(dbmsType))
        {
        }

        /// <summary>
        /// Creates a provider on the connection that createConnection makes from the connection string; the DBMS
        /// type then only tells which SQL dialect the statements are rendered in.
        /// </summary>
        internal ConnectionProvider(DbmsType dbmsType, string connectionString, IsolationLevel? defaultTransactionIsolationLevel,
            Func<string, IDbConnection> createConnection)
        {
            if (connectionString == null)
                throw new ArgumentNullException("connectionString", Messages.ConnectionProvider_ConnectionStringMayNotBeNull);

            rdbms = dbmsType;
            this.defaultTransactionIsolationLevel = defaultTransactionIsolationLevel;
            dbConn = createConnection(connectionString);
        }

        #endregion

        private static Func<string, IDbConnection> SqlConnectionFactory(DbmsType dbmsType)
        {
            switch (dbmsType)
            {
                case DbmsType.SqlServer2000:
                case DbmsType.SqlServer2005:
                case DbmsType.SqlServer2008:
                case DbmsType.SqlServerAzure:
                    return connectionString => new SqlConnection(connectionString);
            }

            throw new ArgumentException(Messages.ConnectionProvider_UnsupportedDbmsType + " " + dbmsType, "dbmsType");
        }

        #region Dispose

        public void Dispose()
        {
            if (!isDisposed)
            {
                // The transaction is released before the connection it belongs to.
                if (dbTran != null)
                {
                    dbTran.Dispose();
                    dbTran = null;
                }
                dbConn.Close();
                dbConn.Dispose();
            }

            isDisposed = true;
        }

        #endregion

        public void OpenConnection()
        {
            if (this.IsOpen) throw new InvalidOperationException(Messages.ConnectionProvider_ConnectionIsAlreadyOpen);

            dbConn.Open();
            isTransactionPending = false;
        }

        public void BeginTransaction()
        {
            if (defaultTransactionIsolationLevel != null)
                this.BeginTransaction((IsolationLevel)defaultTransactionIsolationLevel);
            else
                Begin(null);
        }

        public void BeginTransaction(IsolationLevel isolationLevel)
        {
            Begin(isolationLevel);
        }

        /// <summary>
        /// Opens the connection on demand, so callers need not call OpenConnection first.
        /// </summary>
        private void Begin(IsolationLevel? isolationLevel)
        {
            if (isTransactionPending)
                throw new InvalidOperationException(Messages.ConnectionProvider_TranAlreadyPending);
            if (!this.IsOpen)
                this.OpenConnection();

            dbTran = (isolationLevel != null) ? dbConn.BeginTransaction((IsolationLevel)isolationLevel) : dbConn.BeginTransaction();
            isTransactionPending = true;
        }

        public void CommitTransaction()
        {
            EndTransaction(true);
        }

        public void RollbackTransaction()
        {
            EndTransaction(false);
        }

        private void EndTransaction(bool commit)
        {
            if (!isTransactionPending)
                throw new InvalidOperationException(Messages.ConnectionProvider_ThereIsNoTranPending);
            if (!this.IsOpen)
                throw new InvalidOperationException(Messages.ConnectionProvider_ConnIsNotOpen);

            if (commit)
                dbTran.Commit();
            else
                dbTran.Rollback();
            // Cleared only after Commit/Rollback returns; if either throws, the transaction still counts as pending.
            isTransactionPending = false;
            dbTran.Dispose();
            dbTran = null;
        }

        /// <summary>
        /// Closing a connection that is not open does nothing; a pending transaction is rolled back first.
        /// </summary>
        public void CloseConnection()
        {
            if (!this.IsOpen) return;

            if (isTransactionPending)
                EndTransaction(false);

            dbConn.Close();
        }

        public DbmsType DBMS { get { return rdbms; } }
        public bool IsTransactionPending { get { return isTransactionPending; } }
        public bool IsOpen { get { return (dbConn.State & ConnectionState.Open) > 0; } }

        public IDbConnection Connection { get { return dbConn; } }
        public IDbTransaction Transaction { get { return dbTran; } }

        public bool IsDisposed { get { return isDisposed; } }
    }
}
