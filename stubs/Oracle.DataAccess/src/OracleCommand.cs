// Stand-in for Oracle.DataAccess.Client.OracleCommand (ODP.NET): holds its text, type, timeout and parameters.
// Running it needs an open connection, which the stand-in's connection never is.
using System;
using System.Data;
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
    public sealed class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection parameters = new OracleParameterCollection();

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; } = UpdateRowSource.Both;
        public new OracleParameterCollection Parameters { get { return parameters; } }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel() { }
        public override void Prepare() { throw NoOpenConnection(); }
        public override int ExecuteNonQuery() { throw NoOpenConnection(); }
        public override object ExecuteScalar() { throw NoOpenConnection(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { throw NoOpenConnection(); }
        protected override DbParameter CreateDbParameter() { return new OracleParameter(); }

        /// <summary>A command runs only on an open connection, and the stand-in's connection never opens.</summary>
        private static InvalidOperationException NoOpenConnection()
        {
            return new InvalidOperationException("The command needs an open connection.");
        }
    }
}
