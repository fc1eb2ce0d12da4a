// Stand-in for IBM.Data.DB2.DB2Command (IBM's DB2 provider): holds its text and parameters. Running it needs an open
// connection, which the stand-in's connection never is.
using System;
using System.Data;
using System.Data.Common;

namespace IBM.Data.DB2
{
    /// <summary>
    /// CreateParameter throws NotSupportedException in this stub, and Cancel does nothing, whereas
    /// IBM's provider, like other ADO.NET providers, hands back a new parameter from
    /// CreateParameter.
    /// </summary>
    public sealed class DB2Command : DbCommand
    {
        private readonly DB2ParameterCollection parameters = new DB2ParameterCollection();

        public DB2Command(string commandText, DB2Connection connection)
        {
            CommandText = commandText;
            DbConnection = connection;
        }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new DB2ParameterCollection Parameters { get { return parameters; } }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
        protected override DbConnection DbConnection { get; set; }
        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel() { }
        public override void Prepare() { throw NoOpenConnection(); }
        public override int ExecuteNonQuery() { throw NoOpenConnection(); }
        public override object ExecuteScalar() { throw NoOpenConnection(); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { throw NoOpenConnection(); }
        protected override DbParameter CreateDbParameter() { throw new NotSupportedException("IBM.Data.DB2 stand-in: parameters are made with their constructor."); }

        private static InvalidOperationException NoOpenConnection()
        {
            return new InvalidOperationException("The command needs an open connection.");
        }
    }
}
