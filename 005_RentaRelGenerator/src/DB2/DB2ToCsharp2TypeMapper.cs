namespace RentaRel.Generator.DB2
{
	using System;
	using System.Globalization;
	using RentaRel.Generator.SqlServer;
	/// <summary>
	/// Used to map between DB2 and C# data types.
	/// </summary>
	internal sealed class DB2ToCsharp2TypeMapper : ITypeMapper
	{
		#region ITypeMapper Members

		public string NativeDbType(string db2DataType)
		{
			return db2DataType;
		}

		public bool IsVariableLengthNativeType(string db2DataType)
		{
			return DB2TypeConverter.IsDB2VariableLengthType(db2DataType);
		}

		public string MinNativeValue(string db2DataType, int precision, int scale)
		{
			if (DB2TypeConverter.IsDB2FixedPoint(db2DataType))
			{
				string result;
				// Digits before and after the point; for example, DECIMAL(5,2) gives 3 and 2,
				// which yields the literal -999.99.
				int digitsPreComma = precision - scale;
				int digitsAfterComma = scale;
				// Above 18 whole digits with no fraction, the bound is clamped to the long range
				// instead of a 19-or-more-digit literal.
				bool isLargerThanLong = (digitsAfterComma == 0) && (digitsPreComma > 18);
				if (isLargerThanLong)
				{
					result = Int64.MinValue.ToString(CultureInfo.InvariantCulture);
				}
				else
				{
					if (digitsPreComma > 0)
					{
						result = "-";
						result += new String('9', digitsPreComma);
						if (scale > 0)
						{
							result += ".";
							result += new String('9', digitsAfterComma);
						}
					}
					else
					{
						// Reached when precision is not above scale, for example DECIMAL(2,2).
						result = "int.MinValue";
					}
				}
				return result;
			}
			else if (DB2TypeConverter.DB2ToCSharp(db2DataType, precision, scale) == "int")
			{
				return "int.MinValue";
			}
			else if (DB2TypeConverter.DB2ToCSharp(db2DataType, precision, scale) == "short")
			{
				return "short.MinValue";
			}
			else if (DB2TypeConverter.DB2ToCSharp(db2DataType, precision, scale) == "double")
			{
				return "double.MinValue";
			}
			else if (DB2TypeConverter.DB2ToCSharp(db2DataType, precision, scale) == "float")
			{
				return "float.MinValue";
			}
			else if (DB2TypeConverter.DB2ToCSharp(db2DataType, precision, scale) == "DateTime")
			{
				return "DateTime.MinValue";
			}
			return "null";
		}

		public string MaxNativeValue(string db2DataType, int precision, int scale)
		{
			if (DB2TypeConverter.IsDB2FixedPoint(db2DataType))
			{
				string result;
				int digitsPreComma = precision - scale;
				int digitsAfterComma = scale;
				// Mirrors MinNativeValue; both bounds must use the same threshold.
				bool isLargerThanLong = (digitsAfterComma == 0) && (digitsPreComma > 18);
				if (isLargerThanLong)
				{
					result = Int64.MaxValue.ToString(CultureInfo.InvariantCulture);
				}
				else
				{
					if (digitsPreComma > 0)
					{
						result = new String('9', digitsPreComma);
						if (scale > 0)
						{
							result += ".";
							result += new String('9', digitsAfterComma);
						}
					}
					else
					{
						result = "int.MaxValue";
					}
				}
				return result;
			}
			else if (DB2TypeConverter.DB2ToCSharp(db2DataType, precision, scale) == "int")
			{
				return "int.MaxValue";
			}
			else if (DB2TypeConverter.DB2ToCSharp(db2DataType, precision, scale) == "short")
			{
				return "short.MaxValue";
			}
			else if (DB2TypeConverter.DB2ToCSharp(db2DataType, precision, scale) == "double")
			{
				return "double.MaxValue";
			}
			else if (DB2TypeConverter.DB2ToCSharp(db2DataType, precision, scale) == "float")
			{
				return "float.MaxValue";
			}
			else if (DB2TypeConverter.DB2ToCSharp(db2DataType, precision, scale) == "DateTime")
			{
				return "DateTime.MaxValue";
			}
			return "null";
		}

		public string Type(string db2DataType, int precision, int scale)
		{
			return DB2TypeConverter.DB2ToCSharp(db2DataType, precision, scale);
		}

		public string DefaultValue(string db2DataType, int precision, int scale)
		{
			bool isNullableValueType = DB2TypeConverter.IsDB2ValueType(db2DataType);
			string type = DB2TypeConverter.DB2ToCSharp(db2DataType, precision, scale);
			// Value types get default(T), and reference types such as string or byte[] get null.
			return isNullableValueType ? ("default(" + type + ")") : "null";
		}

		public bool IsValueType(string db2DataType)
		{
			return DB2TypeConverter.IsDB2ValueType(db2DataType);
		}

		public string DbType(string db2DataType)
		{
			return DB2TypeConverter.DB2ToDbType(db2DataType);
		}

		public string NullableType(string db2DataType, int precision, int scale)
		{
			return DB2TypeConverter.DB2ToCsharp2Nullable(db2DataType, precision, scale);
		}

		public string NullValue(string db2DataType, int precision, int scale)
		{
			return "null";
		}

		public string NativeDbTypeWithLength(string db2DataType, int fieldLength, int precision, int scale)
		{
			db2DataType = db2DataType.ToUpperInvariant();
			if (db2DataType == "DECFLOAT")
			{
				// For DECFLOAT the precision goes in the parentheses, not the length.
				return string.Format("{0}({1})", "DECFLOAT", precision);
			}
			if (DB2TypeConverter.IsDB2VariableLengthType(db2DataType))
			{
				return string.Format("{0}({1})", db2DataType, fieldLength);
			}
			if (DB2TypeConverter.IsDB2FixedPoint(db2DataType))
			{
				return string.Format("{0}({1},{2})", db2DataType, precision, scale);
			}
			return db2DataType;
		}

		public string CastExpression(string db2DataType, string expressionThatIsToBeConverted, int precision, int scale)
		{
			// IMPLEMENTATION NOTE: We must use value conversion in case the variable is a CLR value type, i.e., when sqlDataType is
			// not a CLR reference type. Why? In SQL, the corresponding C# field may be an Object, i.e., a nullable type that can either be
			// a valid value or null. This is fine for free floating variables and objects, but not for an array. For an
			// array of Object entries each entry can either by null or hold a valid value. However, if we declared a
			// typed dataset field of value type, it cant hold null. That is, the array of value type elements can not store
			// null values two of which are allowed if the array contained boxed Object elements instead.
			//
			// Conclusion: If variable is array index variable, then we must take into account that the variable tha holds
			// that index, or rather, the index itself, may not be of type int, and may also be nullable at the same time.
			// Thus if we expect that the database holds null values for the column associated with the designValueProperty,
			// we must also do a cast to int, before using the column as an index into a row's Item[] collection.

			string result;
			string cSharpType = Type(db2DataType, precision, scale);
			// The Convert method lookup is shared with the SQL Server mapper by C# type name; when
			// none is found, a plain cast is used.
			string convertMethodToUse = SqlServerTypeConverter.GetConvertMethodByCSharpType(cSharpType);
			if (convertMethodToUse != null)
			{
				// Method has parameter of type Object, so it can convert most value types and null!!!
				result = "Convert." + convertMethodToUse + "(" + expressionThatIsToBeConverted + ")";
			}
			else
			{
				result = "(" + cSharpType + ") " + expressionThatIsToBeConverted;
			}
			return result;
		}

		public string HasValueExpression(string db2DataType, string variableToBeTested)
		{
			return variableToBeTested + " != null";

		}

		public string IsNullExpression(string db2DataType, string variableToBeTested)
		{
			return variableToBeTested + " == null";
		}

		public string GetValueExpression(string db2DataType, string variable, bool isNullableTypeVariable)
		{
			string result;
			bool isValueType = IsValueType(db2DataType);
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

		public string NotEqualsExpression(string db2DataType, 
			string lhsVariable, bool lhsIsNullable, string rhsVariable, bool rhsIsNullable)
		{
			bool isValueType = IsValueType(db2DataType);
			string result;
			if (isValueType)
			{
				if (lhsIsNullable && rhsIsNullable)
				{
					// The two sides differ when only one has a value, or when both have values and
					// the values differ; two nulls count as equal.
					result = "(!" + lhsVariable + ".HasValue != !" + rhsVariable + ".HasValue) || (" +
						lhsVariable + ".HasValue && (" + lhsVariable + ".Value != " + rhsVariable + ".Value))";
				}
				else if (!lhsIsNullable && rhsIsNullable)
				{
					// A nullable right-hand side with no value always differs from a non-nullable
					// left-hand side.
					result = "!" + rhsVariable + ".HasValue || (" +
						lhsVariable + " != " + rhsVariable + ".Value)";
				}
				else if (lhsIsNullable && !rhsIsNullable)
				{
					result = "!" + lhsVariable + ".HasValue || (" +
						lhsVariable + ".Value != " + rhsVariable + ")";
				}
				else
				{
					// Both sides are plain value types, so direct comparison is enough.
					result = lhsVariable + " != " + rhsVariable;
				}
			}
			else
			{
				result = lhsVariable + " != " + rhsVariable;
			}
			return result;
		}

		public string[] RequiredNamespaces
		{
			get
			{
				string[] result = new string[]{ "System", "System.Data"};
				return result;
			}
		}

		public Type GetType(string db2DataType,	int precision, int scale)
		{
			return DB2TypeConverter.GetType(db2DataType, precision, scale);
		}
		#endregion
	}
}
