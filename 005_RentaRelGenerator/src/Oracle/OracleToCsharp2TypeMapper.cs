/*
 * Maps Oracle column type names to C# source text for the code generator: type names, nullable
 * types, DbType names, and min, max, default and null literals. It also builds expression strings
 * for casts, null tests, value access and inequality. Most lookups upper-case the type name and
 * delegate to OracleTypeConverter. The cast converter is borrowed from the SQL Server converter.
 * The numeric families NUMBER, DECIMAL, DEC and NUMERIC get their bounds from precision and scale
 * rather than from a fixed C# type.
 */
using System;
using RentaRel.Generator.SqlServer;
using System.Globalization;
using RentaRel.Generator.Oracle;

namespace RentaRel.Generator.Oracle
{
	internal sealed class OracleToCsharp2TypeMapper : ITypeMapper
	{
		/// <summary>
		/// Returns the Oracle type name exactly as given, with no normalisation.
		/// </summary>
		public string NativeDbType(string oraDataType)
		{
			return oraDataType;
		}

		public bool IsVariableLengthNativeType(string oraDataType)
		{
			return OracleTypeConverter.IsOraVariableLengthType(oraDataType);
		}

		/// <summary>
		/// Returns string representation of minimal value of current datatype. Depending on datatype, might
		/// return something like "int.MinValue", "DateTime.MinValue", a numeric literal or "null".
		/// </summary>
		/// <param name="oraDataType"></param>
		public string MinNativeValue(string oraDataType, int precision, int scale)
        {
            // For the numeric types, the bound is built as text from the declared precision and
            // scale instead of being taken from a C# type.
            string value;
            int integerPartLength;
            int scaleNumericPartLength;
            // Matching is done on the upper-cased name, so "number" and "NUMBER" take the same
            // branch.
            switch (oraDataType.ToUpper())
            {
                case "INTEGER":
                case "INT":
                case "PLS_INTEGER":
                case "BINARY_INTEGER":
                    return "int.MinValue";
                case "SMALLINT":
                    return "short.MinValue";
                case "DOUBLE PRECISION":
                case "BINARY_DOUBLE":
                    return "double.MinValue";
                case "BINARY_FLOAT":
                case "FLOAT":
                    return "float.MinValue";
                case "DATE":
                    return "DateTime.MinValue";
                case "NUMBER":
                case "DECIMAL":
                case "DEC":
                case "NUMERIC":
                    // The integer digits are precision minus scale. For example, NUMBER(5,2) has 3
                    // integer digits and 2 fractional digits.
                    integerPartLength = precision - scale;
                    scaleNumericPartLength = scale;
                    // A whole-number column with more than 18 integer digits gets long.MinValue as
                    // a literal. For example, NUMBER(20,0) gives "-9223372036854775808". Invariant
                    // culture keeps the minus sign and the digits independent of the machine's
                    // locale.
                    if (scaleNumericPartLength == 0 && integerPartLength > 18)
                    {
                        return long.MinValue.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        if (integerPartLength > 0)
                        {
                            value = "-";
                            // Each digit position is filled with 9 and a leading minus is added.
                            // For example, NUMBER(5,2) gives "-999.99" and NUMBER(4,0) gives
                            // "-9999".
                            value += new string('9', integerPartLength);
                            if (scale > 0)
                            {
                                value += ".";
                                value += new string('9', scaleNumericPartLength);
                            }
                        }
                        else
                        {
                            // When scale is at least as large as precision, for example
                            // NUMBER(2,5) where the integer digits come to -3, the text
                            // "int.MinValue" is returned instead of a literal.
                            return "int.MinValue";
                        }
                        return value;
                    }
                default:
                    // Types not listed above, such as VARCHAR2 or BLOB, have no minimum, and the
                    // C# keyword null is returned as text.
                    return @"null";
            }
		}

		/// <summary>
		/// Return string representation of maximal value of current datatype. Depending on datatype, might
		/// return something like "int.MaxValue", "DateTime.MaxValue", a numeric literal or "null".
		/// </summary>
		/// <param name="oraDataType">Type declaration.</param>
		public string MaxNativeValue(string oraDataType, int precision, int scale)
        {
            int integerPartLength;
            int scaleNumericPartLength;
            switch (oraDataType.ToUpper())
            {
                case "INTEGER":
                case "INT":
                case "PLS_INTEGER":
                case "BINARY_INTEGER":
                    return "int.MaxValue";
                case "SMALLINT":
                    return "short.MaxValue";
                case "DOUBLE PRECISION":
                case "BINARY_DOUBLE":
                    return "double.MaxValue";
                case "BINARY_FLOAT":
                case "FLOAT":
                    return "float.MaxValue";
                case "DATE":
                    return "DateTime.MaxValue";
                case "NUMBER":
                case "DECIMAL":
                case "DEC":
                case "NUMERIC":
                    // This uses the same digit arithmetic as MinNativeValue but with no minus
                    // sign. For example, NUMBER(5,2) gives "999.99" and NUMBER(20,0) gives
                    // long.MaxValue, "9223372036854775807".
                    integerPartLength = precision - scale;
                    scaleNumericPartLength = scale;
                    string value;
                    if (scaleNumericPartLength == 0 && integerPartLength > 18)
                    {
                        return long.MaxValue.ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        if (integerPartLength > 0)
                        {
                            value = new string('9', integerPartLength);
                            if (scale > 0)
                            {
                                value += ".";
                                value += new string('9', scaleNumericPartLength);
                            }
                        }
                        else
                        {
                            // A column with no integer digits falls back to the text
                            // "int.MaxValue", mirroring the minimum.
                            return "int.MaxValue";
                        }
                        return value;
                    }
                default:
                    return @"null";
            }
        }

		/// <summary>
		/// Get type that is supported by current .NET framework.
		/// </summary>
		public string Type(string oraDataType, int precision, int scale)
		{
			return OracleTypeConverter.OraToCSharp(oraDataType.ToUpper(), precision, scale);
		}

		/// <summary>
		/// Return string representation of default value of current datatype. Depending on datatype,
		/// returns "default(...)" or "null".
		/// </summary>
		public string DefaultValue(string oraDataType, int precision, int scale)
		{
			// The name is upper-cased once here, so both converter lookups below receive the same
			// normalised name.
			oraDataType = oraDataType.ToUpper();
			bool isValueType = RentaRel.Generator.Oracle.OracleTypeConverter.IsOraValueType(oraDataType);
			string csarpType = RentaRel.Generator.Oracle.OracleTypeConverter.OraToCSharp(oraDataType, precision, scale);
            // Reference-type columns default to the literal null. Value types get "default(T)",
            // where T is the C# type that OraToCSharp returned.
            if (!isValueType)
                return "null";
            return "default(" + csarpType + ")";
		}

		/// <summary>
		/// Return true if Native db type is value type.
		/// </summary>
		/// <param name="oraDataType"></param>
		/// <returns></returns>
		public bool IsValueType(string oraDataType)
		{
			return OracleTypeConverter.IsOraValueType(oraDataType.ToUpper());
		}

		/// <summary>
		/// Get DbType for Native db type.
		/// </summary>
		/// <param name="oraDataType"></param>
		/// <returns></returns>
		public string DbType(string oraDataType)
        {
            return RentaRel.Generator.Oracle.OracleTypeConverter.OraToDbType(oraDataType.ToUpper());
		}

		/// <summary>
		/// Get correspondent nullable type declaration.
		/// </summary>
		public string NullableType(string oraDataType, int precision, int scale)
		{
			return OracleTypeConverter.OraToCsharp2Nullable(oraDataType.ToUpper(), precision, scale);
		}

		/// <summary>
		/// Get correspondent "null" value.
		/// </summary>
		public string NullValue(string oraDataType, int precision, int scale)
		{
			// Null is written as "null" whatever the type, because value-type columns are
			// represented by nullable types.
			return "null";
		}

        /// <summary>
        /// Appends suffix like "(10)" and similar to provided text.
        /// </summary>
        public string NativeDbTypeWithLength(string oraDataType, int fieldLength, int precision, int scale)
        {
            // Unlike the other members, this does not upper-case the name, so matching is
            // case-sensitive and a lower-case name falls through to default unchanged.
            switch (oraDataType)
            {
                case "BFILE":
                case "BLOB":
                case "CHAR":
                case "CLOB":
                case "LONG RAW":
                case "LONG":
                case "NCHAR":
                case "NCLOB":
                case "NVARCHAR2":
                case "RAW":
                case "VARCHAR":
                case "VARCHAR2":
                case "XMLTYPE":
                    // Length-bounded types get the field length in parentheses. For example,
                    // VARCHAR2 with length 50 gives "VARCHAR2(50)".
                    return oraDataType + "(" + fieldLength + ")";

                case "NUMBER":
                case "DECIMAL":
                case "DEC":
                case "NUMERIC":
                    // Numeric types get precision and scale instead of length. For example,
                    // precision 10 and scale 2 give "NUMBER(10,2)".
                    return oraDataType + "(" + precision + "," + scale + ")";

                default:
                    return oraDataType;
            }
        }

		/// <summary>
		/// Applies type-casting needed to convert Native type to equivalent C# type.
		/// </summary>
		public string CastExpression(string oraDataType, string expressionThatIsToBeConverted, int precision, int scale)
		{
			// The C# type chosen for the Oracle type decides the form. If the SQL Server converter
			// knows a Convert method M for it, the result is "Convert.M(expr)". Otherwise the
			// result is a plain cast, "(T) expr".
			string csType = Type(oraDataType, precision, scale);
			string convertMethod = SqlServerTypeConverter.GetConvertMethodByCSharpType(csType);
            string convertExpr;
			if (convertMethod != null)
			{
                convertExpr = "Convert." + convertMethod + "(" + expressionThatIsToBeConverted + ")";
			}
			else
			{
                convertExpr = "(" + csType + ") " + expressionThatIsToBeConverted;
			}
            return convertExpr;
		}

		/// <summary>
		/// Tests variable of current native type if it has value and returns appropriate boolean representation.
		/// </summary>
		public string HasValueExpression(string oraDataType, string variableToBeTested)
		{
			// Every column is tested against null, which works for reference types and for the
			// nullable value types this mapper produces.
			return variableToBeTested + " != null";
		}

		public string IsNullExpression(string oraDataType, string variableToBeTested)
		{
			return variableToBeTested + " == null";
		}

		/// <summary>
		/// ".Value" is added only when the variable is nullable and the Oracle type is a value
		/// type. Reference types and non-nullable variables are returned as they are.
		/// </summary>
		public string GetValueExpression(string oraDataType, string variable, bool isNullableTypeVariable)
		{
			bool isValueType = IsValueType(oraDataType);
            if (isNullableTypeVariable == false)
            {
                return variable;
            }
            else //isNullableTypeVariable
            {
                if (isValueType)
                {
                    return variable + ".Value";
                }
                else
                {
                    return variable;
                }
            }
		}

		public string NotEqualsExpression(string oraDataType,
			string lhsVariable, bool lhsIsNullable,
			string rhsVariable, bool rhsIsNullable)
		{
			bool isValueType = IsValueType(oraDataType);
            // Reference types are compared with a plain !=. Value types get a null-aware
            // expression chosen by which sides are nullable.
            if (isValueType)
            {
                // The expression is true when exactly one side has a value, or when both have
                // values that differ. When both sides are empty it is false.
                if (lhsIsNullable && rhsIsNullable!= false)
                {
                    return "(!" + lhsVariable + ".HasValue != !" + rhsVariable + ".HasValue) || (" +
                        lhsVariable + ".HasValue && (" + lhsVariable + ".Value != " + rhsVariable + ".Value))";
                }
                else if (!lhsIsNullable && rhsIsNullable != false)
                {
                    // Only the right side is nullable, so a null right side counts as unequal.
                    return "!" + rhsVariable + ".HasValue || (" + lhsVariable + " != " + rhsVariable + ".Value)";
                }
                else if (lhsIsNullable && !rhsIsNullable)
                {
                    // Only the left side is nullable, so a null left side counts as unequal.
                    return "!" + lhsVariable + ".HasValue || (" + lhsVariable + ".Value != " + rhsVariable + ")";
                }
                else
                {
                    return lhsVariable + " != " + rhsVariable;
                }
            }
            else
            {
                return lhsVariable + " != " + rhsVariable;
            }
		}

		public string[] RequiredNamespaces
		{
			get
			{
				// A new array is built on each read, so callers can change the result without
				// affecting later reads.
				string[] usingList = new string[] 
				{
					"System",
					"System.Data"
				};
				return usingList;
			}
		}

        /// <summary>
        /// This overload hides object.GetType() only for calls with these three arguments. It
        /// returns the runtime Type that OracleTypeConverter picks, without upper-casing the name.
        /// </summary>
        public Type GetType(string oraDataType, int precision, int scale)
        {
            return OracleTypeConverter.GetType(oraDataType, precision, scale);
        }
    }
}
