// Stand-in for IBM.Data.DB2.DB2Parameter (IBM's DB2 provider): holds what it is given.
using System.Data;
using System.Data.Common;

namespace IBM.Data.DB2
{
    /// <summary>
    /// DbType always reads AnsiString and ignores any value set, and ResetDbType does nothing in
    /// this stub, unlike IBM's provider, where setting DbType takes effect.
    /// </summary>
    public sealed class DB2Parameter : DbParameter
    {
        public DB2Parameter(string parameterName, DB2Type db2Type, int size, ParameterDirection direction, bool isNullable,
            byte precision, byte scale, string sourceColumn, DataRowVersion sourceVersion, object value)
        {
            ParameterName = parameterName;
            DB2Type = db2Type;
            Size = size;
            Direction = direction;
            IsNullable = isNullable;
            Precision = precision;
            Scale = scale;
            SourceColumn = sourceColumn;
            SourceVersion = sourceVersion;
            Value = value;
        }

        public DB2Type DB2Type { get; set; }

        /// <summary>The only DB2 type the stand-in knows is a VARCHAR, an ANSI string.</summary>
        public override DbType DbType { get { return DbType.AnsiString; } set { } }
        public override ParameterDirection Direction { get; set; }
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; }
        public override object Value { get; set; }
        public override void ResetDbType() { }
    }
}
