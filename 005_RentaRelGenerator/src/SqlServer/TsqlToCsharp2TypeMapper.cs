using System;
using System.Globalization;

namespace RentaRel.Generator.SqlServer
{
    /// <summary>
    /// Maps SQL Server (and SQL Server CE) column types to C# types and emits C# source fragments,
    /// using C# 2 nullable types (int?) for nullable value columns; every string returned is code
    /// text for generated classes.
    /// </summary>
    internal class TsqlToCsharp2TypeMapper : ITypeMapper
    {
        #region ITypeMapper Members

        public string NativeDbType(string tsqlDataType)
        {
            return tsqlDataType;
        }

        /// <summary>
        /// Types declared with a length, such as varchar(50), nchar(10) or varbinary(max).
        /// </summary>
        public bool IsVariableLengthNativeType(string tsqlDataType)
        {
            switch (Key(tsqlDataType))
            {
                case "binary":
                case "char":
                case "nchar":
                case "nvarchar":
                case "varbinary":
                case "varchar":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The lowest value the column takes, as C# code: decimal(5,2) gives "-999.99", datetime
        /// gives its 1753 lower bound; types without one give "null".
        /// </summary>
        public string MinNativeValue(string tsqlDataType, int precision, int scale)
        {
            switch (Key(tsqlDataType))
            {
                case "decimal":
                case "numeric":
                    return FixedPointBound("-", precision, scale, long.MinValue);
                case "money":
                    return "-922337203685477.5808m";
                case "smallmoney":
                    return "-214748.3648m";
                case "datetime":
                    return "new DateTime(1753, 1, 1)";
                case "smalldatetime":
                    return "new DateTime(1900, 1, 1)";
            }
            return BoundOfCSharpType(Type(tsqlDataType, precision, scale), "MinValue");
        }

        /// <summary>
        /// Mirror of MinNativeValue: decimal(5,2) gives "999.99".
        /// </summary>
        public string MaxNativeValue(string tsqlDataType, int precision, int scale)
        {
            switch (Key(tsqlDataType))
            {
                case "decimal":
                case "numeric":
                    return FixedPointBound("", precision, scale, long.MaxValue);
                case "money":
                    return "922337203685477.5807m";
                case "smallmoney":
                    return "214748.3647m";
                case "smalldatetime":
                    return "new DateTime(2079, 6, 6, 23, 59, 0)";
            }
            return BoundOfCSharpType(Type(tsqlDataType, precision, scale), "MaxValue");
        }

        /// <summary>
        /// Nines from the declared digits; more than 18 integral digits with no fraction give the
        /// Int64 bound, and no integral digits the Int32 one.
        /// </summary>
        internal static string FixedPointBound(string sign, int precision, int scale, long longBound)
        {
            int integralDigits = precision - scale;
            if (scale == 0 && integralDigits > 18)
                return longBound.ToString(CultureInfo.InvariantCulture);
            if (integralDigits <= 0)
                return "int." + (sign.Length > 0 ? "MinValue" : "MaxValue");
            return sign + new string('9', integralDigits) + (scale > 0 ? "." + new string('9', scale) : "");
        }

        internal static string BoundOfCSharpType(string csharpType, string bound)
        {
            switch (csharpType)
            {
                case "byte":
                case "short":
                case "int":
                case "long":
                case "float":
                case "double":
                case "DateTime":
                    return csharpType + "." + bound;
                default:
                    return "null";
            }
        }

        public string Type(string tsqlDataType, int precision, int scale)
        {
            return SqlServerTypeConverter.TsqlToCSharp(Key(tsqlDataType), precision, scale);
        }

        public string DefaultValue(string tsqlDataType, int precision, int scale)
        {
            // Value types get "default(T)" text, reference types the literal "null".
            return IsValueType(tsqlDataType) ? "default(" + Type(tsqlDataType, precision, scale) + ")" : "null";
        }

        public bool IsValueType(string tsqlDataType)
        {
            return SqlServerTypeConverter.IsTsqlValueType(Key(tsqlDataType));
        }

        public string DbType(string tsqlDataType)
        {
            return SqlServerTypeConverter.TsqlToDbType(Key(tsqlDataType));
        }

        public virtual string NullableType(string tsqlDataType, int precision, int scale)
        {
            return SqlServerTypeConverter.TsqlToCsharp2Nullable(Key(tsqlDataType), precision, scale);
        }

        public virtual string NullValue(string tsqlDataType, int precision, int scale)
        {
            return "null";
        }

        /// <summary>
        /// "varchar" with length 50 gives "varchar(50)", a negative length "varchar(max)", and
        /// "decimal" gives "decimal(10,2)".
        /// </summary>
        public string NativeDbTypeWithLength(string tsqlDataType, int fieldLength, int precision, int scale)
        {
            if (IsVariableLengthNativeType(tsqlDataType))
                return string.Format("{0}({1})", tsqlDataType, fieldLength < 0 ? "max" : fieldLength.ToString(CultureInfo.InvariantCulture));
            switch (Key(tsqlDataType))
            {
                case "decimal":
                case "numeric":
                    return string.Format("{0}({1},{2})", tsqlDataType, precision, scale);
            }
            return tsqlDataType;
        }

        public string CastExpression(string tsqlDataType, string expressionThatIsToBeConverted, int precision, int scale)
        {
            string type = Type(tsqlDataType, precision, scale);
            string conversionMethod = SqlServerTypeConverter.GetConvertMethodByCSharpType(type);
            // A Convert method when one exists for the C# type, otherwise a plain C-style cast.
            return conversionMethod != null ? "Convert." + conversionMethod + "(" + expressionThatIsToBeConverted + ")" : "(" + type + ") " + expressionThatIsToBeConverted;
        }

        public virtual string HasValueExpression(string tsqlDataType, string variableToBeTested)
        {
            return variableToBeTested + " != null";
        }

        public virtual string IsNullExpression(string tsqlDataType, string variableToBeTested)
        {
            return variableToBeTested + " == null";
        }

        public virtual string GetValueExpression(string tsqlDataType, string variable, bool isNullableTypeVariable)
        {
            // Only a nullable value type needs ".Value".
            return isNullableTypeVariable && IsValueType(tsqlDataType) ? variable + ".Value" : variable;
        }

        public virtual string NotEqualsExpression(string tsqlDataType, string lhsVariable, bool lhsIsNullable, string rhsVariable, bool rhsIsNullable)
        {
            if (!IsValueType(tsqlDataType) || (!lhsIsNullable && !rhsIsNullable))
                return lhsVariable + " != " + rhsVariable;
            // Unequal when exactly one side has a value, or both have values that differ; two
            // empty values compare equal.
            if (lhsIsNullable && rhsIsNullable)
                return "(!" + lhsVariable + ".HasValue != !" + rhsVariable + ".HasValue) || (" + lhsVariable + ".HasValue && (" + lhsVariable + ".Value != " + rhsVariable + ".Value))";
            if (rhsIsNullable)
                return "!" + rhsVariable + ".HasValue || (" + lhsVariable + " != " + rhsVariable + ".Value)";
            return "!" + lhsVariable + ".HasValue || (" + lhsVariable + ".Value != " + rhsVariable + ")";
        }

        public virtual string[] RequiredNamespaces
        {
            get { return new string[] { "System", "System.Data" }; }
        }

        public Type GetType(string tsqlDataType, int precision, int scale)
        {
            return SqlServerTypeConverter.GetType(Key(tsqlDataType), precision, scale);
        }

        #endregion

        /// <summary>
        /// The converter's tables are keyed by lower-case names, so "NVarChar" is looked up as
        /// "nvarchar".
        /// </summary>
        protected static string Key(string tsqlDataType)
        {
            return tsqlDataType.ToLowerInvariant();
        }
    }
}
