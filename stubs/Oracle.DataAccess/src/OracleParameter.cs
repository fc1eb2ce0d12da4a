// Stand-in for Oracle.DataAccess.Client.OracleParameter (ODP.NET): holds what it is given.
using System.Data;
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
    public sealed class OracleParameter : DbParameter
    {
        public override DbType DbType { get; set; } = DbType.String;

        /// <summary>The Oracle type, for the types that have no DbType (REF CURSOR).</summary>
        public OracleDbType OracleDbType { get; set; }

        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }

        public override void ResetDbType()
        {
            DbType = DbType.String;
        }
    }
}
