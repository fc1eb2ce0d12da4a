// Stand-in for IBM.Data.DB2.DB2Connection (IBM's DB2 provider). There is no DB2 client or server here, so Open fails;
// everything else behaves as a closed connection.
using System;
using System.Data;
using System.Data.Common;

namespace IBM.Data.DB2
{
    public sealed class DB2Connection : DbConnection
    {
        public DB2Connection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString { get; set; }

        /// <summary>The "Database" entry of the connection string, as for the real provider.</summary>
        public override string Database { get { return GetEntry("Database"); } }

        /// <summary>The "Server" entry of the connection string, as for the real provider.</summary>
        public override string DataSource { get { return GetEntry("Server"); } }

        public override string ServerVersion { get { throw new InvalidOperationException("The connection is not open."); } }

        public override ConnectionState State { get { return ConnectionState.Closed; } }

        public override void Open()
        {
            throw new NotSupportedException("IBM.Data.DB2 stand-in: there is no DB2 client here, so a connection cannot be opened.");
        }

        public override void Close()
        {
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new InvalidOperationException("The connection is not open.");
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new InvalidOperationException("The connection is not open.");
        }

        protected override DbCommand CreateDbCommand()
        {
            return new DB2Command(null, this);
        }

        private string GetEntry(string key)
        {
            object value;
            return new DbConnectionStringBuilder { ConnectionString = ConnectionString }.TryGetValue(key, out value) ? (string)value : string.Empty;
        }
    }
}
