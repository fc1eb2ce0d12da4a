// Stand-in for System.Data.SqlServerCe.SqlCeTransaction (SQL Server Compact). Only an open connection begins one, and the
// stand-in's connection never opens, so commit and rollback find no connection to work on.
using System;
using System.Data;
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeTransaction : DbTransaction
    {
        private readonly SqlCeConnection connection;
        private readonly IsolationLevel isolationLevel;

        internal SqlCeTransaction(SqlCeConnection connection, IsolationLevel isolationLevel)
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
