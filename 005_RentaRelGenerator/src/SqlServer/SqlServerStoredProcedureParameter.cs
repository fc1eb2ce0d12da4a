/*
 * Represents a SQL Server stored procedure parameter. Its C# type name, value-type flag and DbType
 * expression are worked out on every read by passing NativeDbType, plus Precision and Scale for
 * the type name, to SqlServerTypeConverter. All other parameter state lives in the base class.
 */
using System;
using System.Data;



using RentaRel.Core;


namespace RentaRel.Generator.SqlServer
{
    internal sealed class SqlServerStoredProcedureParameter : StoredProcedureParameter
    {
        #region Constructors

        /// <summary>
        /// Adds no state of its own; every argument goes unchanged to the base constructor.
        /// </summary>
        public SqlServerStoredProcedureParameter(
                    string name,
                    int ordinal,
                    string tsqlType,
                    int size,
                    int precision,
                    int scale,
                    ParameterDirection parDirection)
            : base(name, ordinal, tsqlType, size, precision, scale, parDirection)
        {
        }

        #endregion

        #region Overriden StoredProcedureParameter members

        public override string Type
        {
            get
            {
                return SqlServerTypeConverter.TsqlToCSharp(NativeDbType, Precision, Scale);
            }
        }

        public override bool IsValueType
        {
            get
            {
                return SqlServerTypeConverter.IsTsqlValueType(NativeDbType);
            }
        }

        public override string DbType
        {
            get
            {
                return SqlServerTypeConverter.TsqlToDbType(NativeDbType);
            }
        }

        #endregion
    }
}
