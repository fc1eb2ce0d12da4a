using System;
using System.Data;
using RentaRel.Generator.SqlServer;
using System.Globalization;

namespace RentaRel.Generator.SQLite
{
    /// <summary>
    /// Class that provides support for Csharp2 options. (Nullable types).
    /// </summary>
    internal sealed class SQLiteToCSharp2TypeMapper : ITypeMapper
    {
        #region ITypeMapper Members

        public string NativeDbType(string sqliteDataType)
        {
            return sqliteDataType;
        }

        public bool IsVariableLengthNativeType(string sqliteDataType)
        {
            return SQLiteTypeConverter.IsSQLiteVariableLengthType(sqliteDataType);
        }

        /// <summary>
        /// For fixed-point types this builds a literal out of nines from precision and scale. With
        /// precision 5 and scale 2 it gives -999.99. With scale 0 and more than 18 integer digits
        /// it gives Int64.MinValue instead.
        /// </summary>
        public string MinNativeValue(string sqliteDataType, int precision, int scale)
        {
            if (SQLiteTypeConverter.IsSQLiteFixedPoint(sqliteDataType))
            {
                String res;
                int integerDigits = precision - scale;
                int fractionDigits = scale;
                bool takeMinLong = (fractionDigits == 0) && (integerDigits > 18);
                if (takeMinLong)
                {
                    res = System.Int64.MinValue.ToString(CultureInfo.InvariantCulture);
                }
                else if (integerDigits > 0)
                {
                    res = "-";
                    res += "".PadLeft(integerDigits, '9');
                    if (scale > 0)
                    {
                        res += ".";
                        res += "".PadLeft(fractionDigits, '9');
                    }
                }
                else
                {
                    // If precision is not larger than scale there are no integer digits, and the
                    // result falls back to int.MinValue.
                    res = "int.MinValue";
                }
                return res;
            }
            if (SQLiteTypeConverter.SQLiteToCSharp(sqliteDataType, precision, scale) == "int") return "int.MinValue";
            if (SQLiteTypeConverter.SQLiteToCSharp(sqliteDataType, precision, scale) == "short") return "short.MinValue";
            if (SQLiteTypeConverter.SQLiteToCSharp(sqliteDataType, precision, scale) == "double") return "double.MinValue";
            if (SQLiteTypeConverter.SQLiteToCSharp(sqliteDataType, precision, scale) == "float") return "float.MinValue";
            if (SQLiteTypeConverter.SQLiteToCSharp(sqliteDataType, precision, scale) == "DateTime") return "DateTime.MinValue";
            // Types with no listed minimum, such as strings, get "null".
            return "null";
        }

        /// <summary>
        /// Mirrors MinNativeValue: precision 5 and scale 2 give 999.99, and scale 0 with more than
        /// 18 digits gives Int64.MaxValue.
        /// </summary>
        public string MaxNativeValue(string sqliteDataType, int precision, int scale)
        {
            if (SQLiteTypeConverter.IsSQLiteFixedPoint(sqliteDataType))
            {
                int integerDigits = precision - scale;
                int fractionDigits = scale;
                String res;
                bool takeMaxLong = (fractionDigits == 0) && (integerDigits > 18);
                if (takeMaxLong)
                {
                    res = System.Int64.MaxValue.ToString(CultureInfo.InvariantCulture);
                }
                else if (integerDigits > 0)
                {
                    res = "".PadLeft(integerDigits, '9');
                    if (scale > 0)
                    {
                        res += ".";
                        res += "".PadLeft(fractionDigits, '9');
                    }
                }
                else
                {
                    res = "int.MaxValue";
                }
                return res;
            }
            if (SQLiteTypeConverter.SQLiteToCSharp(sqliteDataType, precision, scale) == "int") return "int.MaxValue";
            if (SQLiteTypeConverter.SQLiteToCSharp(sqliteDataType, precision, scale) == "short") return "short.MaxValue";
            if (SQLiteTypeConverter.SQLiteToCSharp(sqliteDataType, precision, scale) == "double") return "double.MaxValue";
            if (SQLiteTypeConverter.SQLiteToCSharp(sqliteDataType, precision, scale) == "float") return "float.MaxValue";
            if (SQLiteTypeConverter.SQLiteToCSharp(sqliteDataType, precision, scale) == "DateTime") return "DateTime.MaxValue";
            return "null";
        }



        /// <summary>
        /// Gets the type name of a csharp type that is semantically equivalent
        /// to a specified native database type.
        /// </summary>
        public string Type(string sqliteDataType, int precision, int scale)
        {
            return SQLiteTypeConverter.SQLiteToCSharp(sqliteDataType, precision, scale);
        }

        /// <summary>
        /// Gets a default value expression source code for a SQLite type.
        /// </summary>
        public string DefaultValue(string sqliteDataType, int precision, int scale)
        {

            // Reference types default to "null"; value types get default(T) with the mapped C#
            // type name.
            bool isValueType = SQLiteTypeConverter.IsSQLiteValueType(sqliteDataType);
            string typeName = SQLiteTypeConverter.SQLiteToCSharp(sqliteDataType, precision, scale);
            string defaultValue;
            if (isValueType == false)
            {
                defaultValue = "null";
            }
            else
            {
                defaultValue = "default(" + typeName + ")";
            }
            return defaultValue;
        }

        /// <summary>
        /// Returns true if native db type uses .net value types; otherwise false.
        /// </summary>
        /// 
        /// <remarks>
        /// Value types cannot use null and need special treatment
        /// when source code is being produced.
        /// </remarks>
        /// 
        public bool IsValueType(string sqliteDataType)
        {
            return SQLiteTypeConverter.IsSQLiteValueType(sqliteDataType);
        }

        /// <summary>
        /// Gets a C# DbType expression source code for a SQLite type.
        /// </summary>
        public string DbType(string sqliteDataType)
        {
            return SQLiteTypeConverter.SQLiteToDbType(sqliteDataType);
        }

        /// <summary>
        /// Gets a nullable type name of a csharp type that is semantically equivalent
        /// to a specified native database type. The underlying type becomes
        /// value type if database value type can assume null values.
        /// </summary>
        public string NullableType(string sqliteDataType, int precision, int scale)
        {
            return SQLiteTypeConverter.SQLiteToCsharp2Nullable(sqliteDataType, precision, scale);
        }

        /// <summary>
        /// Gets a native database's keyword for null values - i.e. "NULL" in case of T-SQL.
        /// </summary>
        /// <remarks>C# 2.0 must be used when null value is needed for a value type.</remarks>
        public string NullValue(string sqliteDataType, int precision, int scale)
        {
            return "null";
        }

        /// <summary>
        /// Gets a native database type name with length and precision
        /// specifiers defined by a specified native database type 
        /// and native data digit length.
        /// </summary>
        public string NativeDbTypeWithLength(string sqliteDataType, int fieldLength, int precision, int scale)
        {
            // The type name is upper-cased first, so the length or precision suffix is added to
            // the upper-case name, e.g. VARCHAR(50) or DECIMAL(10,2).
            sqliteDataType = sqliteDataType.ToUpperInvariant();
            if (SQLiteTypeConverter.IsSQLiteVariableLengthType(sqliteDataType))
            {
                return string.Format("{0}({1})", sqliteDataType, fieldLength);
            }
            else if (SQLiteTypeConverter.IsSQLiteFixedPoint(sqliteDataType))
            {
                return string.Format("{0}({1},{2})", sqliteDataType, precision, scale);
            }
            return sqliteDataType;
        }

        /// <summary>
        /// Returns a type cast expression source code for converting an variable to another
        /// variable of specified type.
        /// </summary>
        /// <param name="expressionThatIsToBeConverted">C# variable or expression the type of which is to be cast to the specified type.</param>
        /// <param name="sqliteDataType">Target native database type description.</param>
        /// <param name="precision">Precision specifier for the target database data.</param>
        /// <param name="scale">Scale specifier for the target database data.</param>
        public string CastExpression(string sqliteDataType, string expressionThatIsToBeConverted, int precision, int scale)
        {
            string result;

            string csType = this.Type(sqliteDataType, precision, scale);
            // Uses the SQL Server converter's Convert-method lookup for the C# type; when no
            // method is found, a plain C-style cast is emitted instead.
            string convertMethodName = SqlServerTypeConverter.GetConvertMethodByCSharpType(csType);
            if (convertMethodName != null)
            {
                result = "Convert." + convertMethodName + "(" + expressionThatIsToBeConverted + ")";
            }
            else
            {
                result = "(" + csType + ") " + expressionThatIsToBeConverted;
            }
            return result;
        }

        /// <summary>
        /// Gets a boolean expression source code checking whether the value is provided for a variable.
        /// </summary>
        public string HasValueExpression(string sqliteDataType, string variableToBeTested)
        {
            // Emits a null comparison for every type, which relies on value-type variables being
            // declared as C# 2 nullable types.
            return variableToBeTested + " != null";
        }

        /// <summary>
        /// Gets a boolean expression source code checking whether the value is null for a variable.
        /// </summary>
        public string IsNullExpression(string sqliteDataType, string variableToBeTested)
        {
            return variableToBeTested + " == null";
        }

        /// <summary>
        /// Gets an expression source code for reading non-nullable value from specifid nullable variable.
        /// If variable is not of nullable type or type is not value type, 
        /// variable is returned unchanged by this method.
        /// </summary>
        public string GetValueExpression(string sqliteDataType, string variable, bool isNullableTypeVariable)
        {
            string result;
            bool isValueType = IsValueType(sqliteDataType);
            // Only nullable value-type variables need .Value; reference types and non-nullable
            // variables are returned unchanged.
            if (!isNullableTypeVariable)
            {
                result = variable;
            }
            else if (isValueType)
            {
                result = variable + ".Value";
            }
            else
            {
                result = variable;
            }
            return result;
        }

        /// <summary>
        /// Gets a boolean expression of "not equals" operator, testing equality of
        /// two specified variables accoding to corresponding native database type.
        /// <para>
        /// Left hand side of the expression cannot be null for this method to work correctly.
        /// </para>
        /// </summary>
        public string NotEqualsExpression(string sqliteDataType, string lhsVariable, bool lhsIsNullable, string rhsVariable, bool rhsIsNullable)
        {
            string result;
            bool isValType = IsValueType(sqliteDataType);

            if (isValType)
            {
                if (lhsIsNullable && rhsIsNullable)
                {
                    // Two values differ if exactly one of them has a value, or if both have values
                    // and the values differ; two nulls count as equal.
                    result =
                        "(!" + lhsVariable + ".HasValue != !" + rhsVariable + ".HasValue) || " +
                        "(" + lhsVariable + ".HasValue && (" + lhsVariable + ".Value != " + rhsVariable + ".Value))";
                }
                else if (!lhsIsNullable && rhsIsNullable)
                {
                    result =
                        "!" + rhsVariable + ".HasValue || " +
                        "(" + lhsVariable + " != " + rhsVariable + ".Value)";
                }
                else if (lhsIsNullable && !rhsIsNullable)
                {
                    // we know this case will never happen because we have assumed that left hand side of the 
                    // expression cannot be null
                    result =
                        "!" + lhsVariable + ".HasValue || " +
                        "(" + lhsVariable + ".Value != " + rhsVariable + ")";
                }
                else
                {
                    result = lhsVariable + " != " + rhsVariable;
                }
            }
            else
            {
                result = lhsVariable + " != " + rhsVariable;
            }

            return result;
        }

        /// <summary>
        /// Returns an array of namespaces that are needed for type mapping.
        /// </summary>
        public string[] RequiredNamespaces
        {
            get
            {
                // Callers get a new array on every call, so changes they make to it never affect
                // later calls.
                string[] sqlNamespace = { "System", "System.Data" };
                return sqlNamespace;
            }
        }

        #endregion



        public System.Type GetType(string sqliteDataType, int precision, int scale)
        {
            return SQLiteTypeConverter.GetType(sqliteDataType, precision, scale);
        }
    }

}
