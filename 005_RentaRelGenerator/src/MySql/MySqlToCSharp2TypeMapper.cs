/*
 * Maps MySQL column types to C# source fragments by asking MySqlTypeConverter for type facts and
 * building code text around its answers. Type, nullable type, value-type check and DbType name
 * come straight from the converter. Min and max values, defaults, casts, null tests and inequality
 * tests are assembled as strings from those answers. Fixed-point bounds are computed from
 * precision and scale rather than from the C# type. Conversion method names for casts come from
 * SqlServerTypeConverter, keyed by C# type name.
 */
using System;
using System.Globalization;
using RentaRel.Generator.SqlServer;

namespace RentaRel.Generator.MySql
{
    /// <summary>
    /// Holds no fields, so one instance can serve every table and procedure.
    /// </summary>
    internal sealed class MySqlToCsharp2TypeMapper : ITypeMapper
    {
        #region ITypeMapper Members

        /// <summary>
        /// Returns the name unchanged, with no case or length handling.
        /// </summary>
        public string NativeDbType(string mySqlDataType)
        {
            return mySqlDataType;
        }

        public bool IsVariableLengthNativeType(string mySqlDataType)
        {
            return MySqlTypeConverter.IsMySqlVariableLengthType(mySqlDataType);
        }

        /// <summary>
        /// Returns a C# expression or numeric literal for the smallest value. Fixed-point types are
        /// bounded by their digit counts; other types are matched on the converter's C# type name,
        /// and any unlisted name yields the text null.
        /// </summary>
        public string MinNativeValue(string mySqlDataType, int precision, int scale)
        {
            if (MySqlTypeConverter.IsMySqlFixedPoint(mySqlDataType))
            {
                string result;

                // Integer digits are precision minus scale, so decimal(5,2) has 3 before the point
                // and 2 after.
                int integral_part_size = precision - scale;
                int fractional_part_size = scale;

                // With no fraction and more than 18 integer digits the bound comes from Int64:
                // decimal(20,0) gives -9223372036854775808.
                bool IsLongType = (fractional_part_size == 0) && (integral_part_size > 18);

                if (IsLongType)
                {
                    result = Int64.MinValue.ToString(CultureInfo.InvariantCulture);
                }
                else if (integral_part_size > 0)
                {
                    // Builds the bound from nines: decimal(5,2) gives -999.99 and decimal(4,0)
                    // gives -9999.
                    result = "-";
                    result += new string('9', integral_part_size);
                    if (scale > 0)
                    {
                        result += ".";
                        result += new string('9', fractional_part_size);
                    }
                }
                else
                {
                    // No integer digits, as with precision equal to scale or both zero, gives
                    // int.MinValue text.
                    result = "int.MinValue";
                }
                return result;
            }
            if (MySqlTypeConverter.MySqlToCSharp(mySqlDataType, precision, scale) == "int")
            {
                return "int.MinValue";
            }
            if (MySqlTypeConverter.MySqlToCSharp(mySqlDataType, precision, scale) == "short")
            {
                return "short.MinValue";
            }
            if (MySqlTypeConverter.MySqlToCSharp(mySqlDataType, precision, scale) == "double")
            {
                return "double.MinValue";
            }
            if (MySqlTypeConverter.MySqlToCSharp(mySqlDataType, precision, scale) == "float")
            {
                return "float.MinValue";
            }
            if (MySqlTypeConverter.MySqlToCSharp(mySqlDataType, precision, scale) == "DateTime")
            {
                return "DateTime.MinValue";
            }
            return "null";
        }

        /// <summary>
        /// Mirrors MinNativeValue with positive bounds: decimal(5,2) gives 999.99, decimal(20,0)
        /// gives 9223372036854775807, and an unlisted C# type gives null.
        /// </summary>
        public string MaxNativeValue(string mySqlDataType, int precision, int scale)
        {
            if (MySqlTypeConverter.IsMySqlFixedPoint(mySqlDataType))
            {
                int integral_part_size = precision - scale;
                int fractional_part_size = scale;
                string result;

                bool IsLongType = (fractional_part_size == 0) && (integral_part_size > 18);

                if (IsLongType)
                {
                    result = Int64.MaxValue.ToString(CultureInfo.InvariantCulture);
                }
                else if (integral_part_size > 0)
                {
                    result = new string('9', integral_part_size);
                    if (scale > 0)
                    {
                        result += ".";
                        result += new string('9', fractional_part_size);
                    }
                }
                else
                {
                    result = "int.MaxValue";
                }
                return result;
            }
            if (MySqlTypeConverter.MySqlToCSharp(mySqlDataType, precision, scale) == "int")
            {
                return "int.MaxValue";
            }
            if (MySqlTypeConverter.MySqlToCSharp(mySqlDataType, precision, scale) == "short")
            {
                return "short.MaxValue";
            }
            if (MySqlTypeConverter.MySqlToCSharp(mySqlDataType, precision, scale) == "double")
            {
                return "double.MaxValue";
            }
            if (MySqlTypeConverter.MySqlToCSharp(mySqlDataType, precision, scale) == "float")
            {
                return "float.MaxValue";
            }
            if (MySqlTypeConverter.MySqlToCSharp(mySqlDataType, precision, scale) == "DateTime")
            {
                return "DateTime.MaxValue";
            }
            return "null";
        }

        public string Type(string mySqlDataType, int precision, int scale)
        {
            return MySqlTypeConverter.MySqlToCSharp(mySqlDataType, precision, scale);
        }

        /// <summary>
        /// Value types yield default(T) with T from the converter; all other types yield null.
        /// </summary>
        public string DefaultValue(string mySqlDataType, int precision, int scale)
        {
            bool isValueType = MySqlTypeConverter.IsMySqlValueType(mySqlDataType);
            string csharpType = MySqlTypeConverter.MySqlToCSharp(mySqlDataType, precision, scale);
            string result = isValueType ? ("default(" + csharpType + ")") : "null";
            return result;
        }

        public bool IsValueType(string mySqlDataType)
        {
            return MySqlTypeConverter.IsMySqlValueType(mySqlDataType);
        }

        public string DbType(string mySqlDataType)
        {
            return MySqlTypeConverter.MySqlToDbType(mySqlDataType);
        }

        public string NullableType(string mySqlDataType, int precision, int scale)
        {
            return MySqlTypeConverter.MySqlToCsharp2Nullable(mySqlDataType, precision, scale);
        }

        /// <summary>
        /// Always null text, which both nullable value types and references accept.
        /// </summary>
        public string NullValue(string mySqlDataType, int precision, int scale)
        {
            return "null";
        }

        /// <summary>
        /// Builds the SQL declaration text in upper case: variable-length types get (fieldLength),
        /// types the converter calls fixed-point get (precision,scale), others stay bare.
        /// </summary>
        public string NativeDbTypeWithLength(string mySqlDataType, int fieldLength, int precision, int scale)
        {
            // Upper-cased first, so the converter checks and the returned text both see the
            // upper-case name.
            mySqlDataType = mySqlDataType.ToUpperInvariant();
            if (MySqlTypeConverter.IsMySqlVariableLengthType(mySqlDataType))
            {
                return string.Format("{0}({1})", mySqlDataType, fieldLength);
            }
            if (MySqlTypeConverter.IsMySqlFixedPoint(mySqlDataType))
            {
                return string.Format("{0}({1},{2})", mySqlDataType, precision, scale);
            }
            return mySqlDataType;
        }

        public string CastExpression(string mySqlDataType, string expressionThatIsToBeConverted, int precision, int scale)
        {
            string type = Type(mySqlDataType, precision, scale);
            string conversionMethod = SqlServerTypeConverter.GetConvertMethodByCSharpType(type);
            // Gives Convert.M(expr) when SqlServerTypeConverter returns a method name M for the C#
            // type, otherwise a plain cast (T) expr.
            string result = conversionMethod != null ? (@"Convert." + conversionMethod + @"(" + expressionThatIsToBeConverted + @")") : (@"(" + type + @") " + expressionThatIsToBeConverted);
            return result;
        }

        public string HasValueExpression(string mySqlDataType, string variableToBeTested)
        {
            // C# allows != null on both nullable value types and references, so the native type is
            // not consulted.
            return variableToBeTested + @" != null";
        }

        public string IsNullExpression(string mySqlDataType, string variableToBeTested)
        {
            return variableToBeTested + @" == null";
        }

        public string GetValueExpression(string mySqlDataType, string variable, bool isNullableTypeVariable)
        {
            bool isValueType = IsValueType(mySqlDataType);
            // Adds .Value only for a nullable variable of a value type: nullable int x gives
            // x.Value, while a nullable reference stays x.
            string result = !isNullableTypeVariable ? variable : (isValueType ? (variable + ".Value") : variable);
            return result;
        }

        /// <summary>
        /// Builds a C# condition that is true when two values differ, with null treated as a value
        /// of its own.
        /// </summary>
        public string NotEqualsExpression(string mySqlDataType, string lhsVariable, bool lhsIsNullable, string rhsVariable, bool rhsIsNullable)
        {
            bool isValueType = IsValueType(mySqlDataType);
            string result;
            if (isValueType)
            {
                if (lhsIsNullable && rhsIsNullable)
                {
                    // True when exactly one side is null, or both have values that differ; two
                    // nulls count as equal.
                    result = @"(!" + lhsVariable + @".HasValue != !" + rhsVariable + @".HasValue) || (" + lhsVariable + @".HasValue && (" + lhsVariable + @".Value != " + rhsVariable + @".Value))";
                }
                else if (!lhsIsNullable && rhsIsNullable)
                {
                    // A null right side always counts as a change, since the left cannot be null.
                    result = @"!" + rhsVariable + @".HasValue || (" + lhsVariable + @" != " + rhsVariable + @".Value)";
                }
                else if (lhsIsNullable && !rhsIsNullable)
                {
                    result = @"!" + lhsVariable + @".HasValue || (" + lhsVariable + @".Value != " + rhsVariable + @")";
                }
                else
                {
                    result = lhsVariable + @" != " + rhsVariable;
                }
            }
            else
            {
                // Reference types use plain != whatever the nullability flags say.
                result = lhsVariable + " != " + rhsVariable;
            }
            return result;
        }

        public string[] RequiredNamespaces
        {
            get
            {
                // A new array each call, so a caller that edits it does not change later results.
                string[] result = new string[] { "System", "System.Data" };
                return result;
            }
        }

        public Type GetType(string mySqlDataType, int precision, int scale)
        {
            return MySqlTypeConverter.GetType(mySqlDataType, precision, scale);
        }

        #endregion
    }
}
