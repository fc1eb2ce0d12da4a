using System;
using System.Data;
using RentaRel.Core;

namespace RentaRel.Generator.Oracle
{
    /// <summary>
    /// Defines Oracle stored procedure parameter.
    /// </summary>
    internal sealed class OracleStoredProcedureParameter: StoredProcedureParameter
    {
        #region Constructors

        /// <summary>
        /// Initalizes a new instannce
        /// </summary>
        /// <param name="name">Parameter name.</param>
        /// <param name="ordinal">Parameter ordinal.</param>
        /// <param name="oraType">Native Oracle type.</param>
        /// <param name="size">Parameter size.</param>
        /// <param name="precision">Parameter precision.</param>
        /// <param name="scale">Parameter scale.</param>
        /// <param name="parDirection">Parameter direction.</param>
        /// <param name="passMode">Argument passing mode.</param>
        public OracleStoredProcedureParameter(string name, int ordinal, string oraType,
            int size, int precision, int scale, ParameterDirection parDirection, SpArgumentPassMode passMode)
            : base(name, ordinal, oraType, size, precision, scale, parDirection, passMode)
        {
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Type of a variable that is used to store stored procedure parameter.
        /// </summary>
        public override string Type
        {
            get
            {
                // Precision and scale are passed so the Oracle converter can pick the type from
                // them, as the SQL Server converter does for integer decimals.
                return OracleTypeConverter.OraToCSharp(this.NativeDbType, this.Precision, this.Scale);
            }
        }


        /// <summary>
        /// Indicates whether this parameter type is a value type.
        /// </summary>
        public override bool IsValueType
        {
            get
            {
                // Only the native type name is used here; precision and scale are not passed in.
                return OracleTypeConverter.IsOraValueType(this.NativeDbType);
            }
        }

        /// <summary>
        /// Parameter type of a data provider object.
        /// </summary>
        public override string DbType
        {
            get
            {
                // Only the native type name is passed, so precision and scale do not affect the
                // provider parameter type.
                return OracleTypeConverter.OraToDbType(this.NativeDbType);
            }
        }
        #endregion
    }
}
