/*
 * Maps PostgreSQL column types to C# source fragments, using PostgreSqlTypeConverter for every
 * type fact and building code text from its answers. Because that converter sizes numeric and
 * decimal with scale 0 by precision, numeric(4,0) becomes short throughout: its type, default and
 * min/max lookup all follow. Unknown type names make the converter lookups throw rather than
 * return a fallback. Cast method names are borrowed from SqlServerTypeConverter by C# type name.
 */
using System;
using System.Globalization;
using RentaRel.Generator.SqlServer;

namespace RentaRel.Generator.PostgreSql
{
    /// <summary>
    /// Holds no fields, so one shared instance is enough.
    /// </summary>
    internal sealed class PostgreSqlToCsharp2TypeMapper : ITypeMapper
    {
        #region ITypeMapper Members

        public string NativeDbType(string pgDataType)
        {
            return pgDataType;
        }

        public bool IsVariableLengthNativeType(string pgDataType)
        {
            return PostgreSqlTypeConverter.IsPgVariableLengthType(pgDataType);
        }

        /// <summary>
        /// Fixed-point types get digit-based bounds; otherwise the C# name picks the text, so
        /// integer gives int.MinValue, int2 gives short.MinValue, timestamp gives
        /// DateTime.MinValue, and bigint or text, mapping to long or string, give null.
        /// </summary>
        public string MinNativeValue(string pgDataType, int precision, int scale)
        {
            if (PostgreSqlTypeConverter.IsPgFixedPoint(pgDataType))
            {
                string result;

                // numeric(7,3) splits into 4 integer digits and 3 fraction digits.
                int integral_part_size = precision - scale;
                int fractional_part_size = scale;

                // Only whole numbers wider than 18 digits switch to Int64: numeric(19,0) gives
                // -9223372036854775808.
                bool IsLongType = (fractional_part_size == 0) && (integral_part_size > 18);

                if (IsLongType)
                {
                    result = Int64.MinValue.ToString(CultureInfo.InvariantCulture);
                }
                else if (integral_part_size > 0)
                {
                    // numeric(7,3) gives -9999.999 and numeric(3,0) gives -999.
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
                    // Reached when precision does not exceed scale, such as numeric(2,2) or
                    // numeric with no precision.
                    result = "int.MinValue";
                }
                return result;
            }
            if (PostgreSqlTypeConverter.PgToCSharp(pgDataType, precision, scale) == "int")
            {
                return "int.MinValue";
            }
            if (PostgreSqlTypeConverter.PgToCSharp(pgDataType, precision, scale) == "short")
            {
                return "short.MinValue";
            }
            if (PostgreSqlTypeConverter.PgToCSharp(pgDataType, precision, scale) == "double")
            {
                return "double.MinValue";
            }
            if (PostgreSqlTypeConverter.PgToCSharp(pgDataType, precision, scale) == "float")
            {
                return "float.MinValue";
            }
            if (PostgreSqlTypeConverter.PgToCSharp(pgDataType, precision, scale) == "DateTime")
            {
                return "DateTime.MinValue";
            }
            return "null";
        }

        /// <summary>
        /// Positive counterpart of MinNativeValue: numeric(7,3) gives 9999.999, real gives
        /// float.MaxValue, and uuid, mapping to Guid, gives null.
        /// </summary>
        public string MaxNativeValue(string pgDataType, int precision, int scale)
        {
            if (PostgreSqlTypeConverter.IsPgFixedPoint(pgDataType))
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
            if (PostgreSqlTypeConverter.PgToCSharp(pgDataType, precision, scale) == "int")
            {
                return "int.MaxValue";
            }
            if (PostgreSqlTypeConverter.PgToCSharp(pgDataType, precision, scale) == "short")
            {
                return "short.MaxValue";
            }
            if (PostgreSqlTypeConverter.PgToCSharp(pgDataType, precision, scale) == "double")
            {
                return "double.MaxValue";
            }
            if (PostgreSqlTypeConverter.PgToCSharp(pgDataType, precision, scale) == "float")
            {
                return "float.MaxValue";
            }
            if (PostgreSqlTypeConverter.PgToCSharp(pgDataType, precision, scale) == "DateTime")
            {
                return "DateTime.MaxValue";
            }
            return "null";
        }

        public string Type(string pgDataType, int precision, int scale)
        {
            return PostgreSqlTypeConverter.PgToCSharp(pgDataType, precision, scale);
        }

        /// <summary>
        /// Both calls lower-case the name; numeric(4,0) gives default(short), uuid gives
        /// default(Guid), text gives null.
        /// </summary>
        public string DefaultValue(string pgDataType, int precision, int scale)
        {
            bool isValueType = PostgreSqlTypeConverter.IsPgValueType(pgDataType);
            string csharpType = PostgreSqlTypeConverter.PgToCSharp(pgDataType, precision, scale);
            string result = isValueType ? ("default(" + csharpType + ")") : "null";
            return result;
        }

        public bool IsValueType(string pgDataType)
        {
            return PostgreSqlTypeConverter.IsPgValueType(pgDataType);
        }

        public string DbType(string pgDataType)
        {
            return PostgreSqlTypeConverter.PgToDbType(pgDataType);
        }

        public string NullableType(string pgDataType, int precision, int scale)
        {
            return PostgreSqlTypeConverter.PgToCsharp2Nullable(pgDataType, precision, scale);
        }

        /// <summary>
        /// Always null text, valid for every nullable type the table yields.
        /// </summary>
        public string NullValue(string pgDataType, int precision, int scale)
        {
            return "null";
        }

        /// <summary>
        /// Lower-cases the name, then appends size: VARCHAR with length 50 gives varchar(50),
        /// NUMERIC with precision 10 and scale 2 gives numeric(10,2), INTEGER gives integer.
        /// </summary>
        public string NativeDbTypeWithLength(string pgDataType, int fieldLength, int precision, int scale)
        {
            pgDataType = pgDataType.ToLowerInvariant();
            if (PostgreSqlTypeConverter.IsPgVariableLengthType(pgDataType))
            {
                return string.Format("{0}({1})", pgDataType, fieldLength);
            }
            if (PostgreSqlTypeConverter.IsPgFixedPoint(pgDataType))
            {
                return string.Format("{0}({1},{2})", pgDataType, precision, scale);
            }
            return pgDataType;
        }

        /// <summary>
        /// Gives Convert.M(expr) when SqlServerTypeConverter supplies method name M for the C#
        /// type, else a cast (T) expr.
        /// </summary>
        public string CastExpression(string pgDataType, string expressionThatIsToBeConverted, int precision, int scale)
        {
            string type = Type(pgDataType, precision, scale);
            string conversionMethod = SqlServerTypeConverter.GetConvertMethodByCSharpType(type);
            string result = conversionMethod != null ? (@"Convert." + conversionMethod + @"(" + expressionThatIsToBeConverted + @")") : (@"(" + type + @") " + expressionThatIsToBeConverted);
            return result;
        }

        /// <summary>
        /// Emits != null for every type, which C# accepts for Nullable and reference variables
        /// alike.
        /// </summary>
        public string HasValueExpression(string pgDataType, string variableToBeTested)
        {
            return variableToBeTested + @" != null";
        }

        public string IsNullExpression(string pgDataType, string variableToBeTested)
        {
            return variableToBeTested + @" == null";
        }

        public string GetValueExpression(string pgDataType, string variable, bool isNullableTypeVariable)
        {
            bool isValueType = IsValueType(pgDataType);
            // A nullable uuid variable id becomes id.Value; a text variable s stays s, nullable or
            // not.
            string result = !isNullableTypeVariable ? variable : (isValueType ? (variable + ".Value") : variable);
            return result;
        }

        /// <summary>
        /// Yields a C# condition true when two values differ, where null differs from any value.
        /// </summary>
        public string NotEqualsExpression(string pgDataType, string lhsVariable, bool lhsIsNullable, string rhsVariable, bool rhsIsNullable)
        {
            bool isValueType = IsValueType(pgDataType);
            string result;
            if (isValueType)
            {
                if (lhsIsNullable && rhsIsNullable)
                {
                    // Exactly one null, or two values that differ, gives true; two nulls give
                    // false.
                    result = @"(!" + lhsVariable + @".HasValue != !" + rhsVariable + @".HasValue) || (" + lhsVariable + @".HasValue && (" + lhsVariable + @".Value != " + rhsVariable + @".Value))";
                }
                else if (!lhsIsNullable && rhsIsNullable)
                {
                    // Right side null is always a difference because the left always has a value.
                    result = @"!" + rhsVariable + @".HasValue || (" + lhsVariable + @" != " + rhsVariable + @".Value)";
                }
                else if (lhsIsNullable && !rhsIsNullable)
                {
                    // Left side null is always a difference because the right always has a value.
                    result = @"!" + lhsVariable + @".HasValue || (" + lhsVariable + @".Value != " + rhsVariable + @")";
                }
                else
                {
                    result = lhsVariable + @" != " + rhsVariable;
                }
            }
            else
            {
                // Reference types such as string use plain != regardless of the nullability flags.
                result = lhsVariable + " != " + rhsVariable;
            }
            return result;
        }

        public string[] RequiredNamespaces
        {
            get
            {
                // Built anew per call, so callers may change the array freely.
                string[] result = new string[] { "System", "System.Data" };
                return result;
            }
        }

        public Type GetType(string pgDataType, int precision, int scale)
        {
            return PostgreSqlTypeConverter.GetType(pgDataType, precision, scale);
        }

        #endregion
    }
}
