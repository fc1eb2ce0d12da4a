// Stand-in for Oracle.DataAccess.Client.OracleTransaction (ODP.NET). Only an open connection begins one, and the
// stand-in's connection never opens, so commit and rollback find no connection to work on.
using System;
using System.Data;
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
    public sealed class OracleTransaction : DbTransaction
    {
        private readonly OracleConnection connection;
        private readonly IsolationLevel isolationLevel;

        internal OracleTransaction(OracleConnection connection, IsolationLevel isolationLevel)
        {
            this.connection = connection;
            this.isolationLevel = isolationLevel;
        }

        public override IsolationLevel IsolationLevel { get { return isolationLevel; } }

        protected override DbConnection DbConnection { get { return connection; } }

        public override void Commit()
        {
            throw new InvalidOperationException("The connection is not open.");
        }

        public override void Rollback()
        {
            throw new InvalidOperationException("The connection is not open.");
        }
    }
}
