// Stand-in for Oracle.DataAccess.Client.OracleConnection (ODP.NET). No Oracle client or server is on this
// machine, so Open fails; everything else behaves as a closed connection.
using System;
using System.Data;
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
    public sealed class OracleConnection : DbConnection
    {
        private string connectionString;

        public OracleConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        public override string Database { get { return string.Empty; } }

        public override string DataSource
        {
            get { return new DbConnectionStringBuilder { ConnectionString = connectionString }.TryGetValue("Data Source", out object ds) ? (string)ds : string.Empty; }
        }

        public override string ServerVersion { get { throw new InvalidOperationException("The connection is not open."); } }

        /// <summary>
        /// Always Closed, because Open never succeeds here; an ODP.NET connection reports Open
        /// after a successful Open.
        /// </summary>
        public override ConnectionState State { get { return ConnectionState.Closed; } }

        /// <summary>
        /// ODP.NET opens a session to the server named in the connection string. This stub always
        /// throws NotSupportedException, so any command, transaction or adapter fill that needs an
        /// open connection fails.
        /// </summary>
        public override void Open()
        {
            throw new NotSupportedException("Oracle.DataAccess stand-in: no Oracle client is installed here, so a connection cannot be opened.");
        }

        public override void Close()
        {
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new InvalidOperationException("The connection is not open.");
        }

        public new OracleTransaction BeginTransaction()
        {
            return (OracleTransaction)BeginDbTransaction(IsolationLevel.ReadCommitted);
        }

        public new OracleTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            return (OracleTransaction)BeginDbTransaction(isolationLevel);
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // A transaction needs an open connection, and this one never opens.
            throw new InvalidOperationException("The connection is not open.");
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OracleCommand { Connection = this };
        }
    }
}
