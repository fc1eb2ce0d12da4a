// Stand-in for System.Data.SqlServerCe.SqlCeConnection (SQL Server Compact). Its engine is native and Windows-only,
// so Open fails; everything else behaves as a closed connection.
using System;
using System.Data;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        private string connectionString;

        public SqlCeConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        /// <summary>The database file, as for the real provider.</summary>
        public override string Database { get { return DataSource; } }

        public override string DataSource
        {
            get { return new DbConnectionStringBuilder { ConnectionString = connectionString }.TryGetValue("Data Source", out object ds) ? (string)ds : string.Empty; }
        }

        public override string ServerVersion { get { throw new InvalidOperationException("The connection is not open."); } }

        public override ConnectionState State { get { return ConnectionState.Closed; } }

        /// <summary>
        /// Unlike the real provider, which opens the database file named by Data Source, this
        /// throws on every call, so State stays Closed and the transaction and ServerVersion paths
        /// below can only fail.
        /// </summary>
        public override void Open()
        {
            throw new NotSupportedException("System.Data.SqlServerCe stand-in: SQL Server Compact is a Windows-only native engine, so a connection cannot be opened.");
        }

        public override void Close()
        {
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new InvalidOperationException("The connection is not open.");
        }

        public new SqlCeTransaction BeginTransaction()
        {
            return (SqlCeTransaction)BeginDbTransaction(IsolationLevel.ReadCommitted);
        }

        public new SqlCeTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            return (SqlCeTransaction)BeginDbTransaction(isolationLevel);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // A transaction needs an open connection, and this one never opens.
            throw new InvalidOperationException("The connection is not open.");
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlCeCommand { Connection = this };
        }
    }
}
