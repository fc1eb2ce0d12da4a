using System;
using RentaRel.Generator.SqlServer;

namespace RentaRel.Generator.Firebird
{
	/// <summary>
	/// Maps Firebird column types to C# types and emits C# source fragments, using C# 2 nullable
	/// types for nullable value columns; every string returned is code text for generated classes.
	/// </summary>
	internal sealed class FirebirdToCsharp2TypeMapper : ITypeMapper
	{
		#region ITypeMapper Members

		public string NativeDbType(string fbDataType)
		{
			return fbDataType;
		}

		public bool IsVariableLengthNativeType(string fbDataType)
		{
			return FirebirdTypeConverter.IsFbVariableLengthType(fbDataType);
		}

		/// <summary>
		/// For NUMERIC/DECIMAL the bound is built from the declared digits: precision 5, scale 2
		/// gives "-999.99"; other types give their C# type's MinValue, or "null" when it has none.
		/// </summary>
		public string MinNativeValue(string fbDataType, int precision, int scale)
		{
			if (FirebirdTypeConverter.IsFbFixedPoint(fbDataType))
				return TsqlToCsharp2TypeMapper.FixedPointBound("-", precision, scale, long.MinValue);
			return TsqlToCsharp2TypeMapper.BoundOfCSharpType(Type(fbDataType, precision, scale), "MinValue");
		}

		/// <summary>
		/// Mirror of MinNativeValue: precision 5, scale 2 gives "999.99".
		/// </summary>
		public string MaxNativeValue(string fbDataType, int precision, int scale)
		{
			if (FirebirdTypeConverter.IsFbFixedPoint(fbDataType))
				return TsqlToCsharp2TypeMapper.FixedPointBound("", precision, scale, long.MaxValue);
			return TsqlToCsharp2TypeMapper.BoundOfCSharpType(Type(fbDataType, precision, scale), "MaxValue");
		}

		public string Type(string fbDataType, int precision, int scale)
		{
			return FirebirdTypeConverter.FbToCSharp(fbDataType, precision, scale);
		}

		public string DefaultValue(string fbDataType, int precision, int scale)
		{
			// Value types get "default(T)" text, reference types the literal "null".
			return IsValueType(fbDataType) ? "default(" + Type(fbDataType, precision, scale) + ")" : "null";
		}

		public bool IsValueType(string fbDataType)
		{
			return FirebirdTypeConverter.IsFbValueType(fbDataType);
		}

		public string DbType(string fbDataType)
		{
			return FirebirdTypeConverter.FbToDbType(fbDataType);
		}

		public string NullableType(string fbDataType, int precision, int scale)
		{
			return FirebirdTypeConverter.FbToCsharp2Nullable(fbDataType, precision, scale);
		}

		public string NullValue(string fbDataType, int precision, int scale)
		{
			return "null";
		}

		/// <summary>
		/// Upper-cases the type: "varchar" with length 50 gives "VARCHAR(50)", "numeric" gives
		/// "NUMERIC(10,2)".
		/// </summary>
		public string NativeDbTypeWithLength(string fbDataType, int fieldLength, int precision, int scale)
		{
			fbDataType = fbDataType.ToUpperInvariant();
			if (fbDataType == "VARCHAR" || fbDataType == "CHAR")
				return string.Format("{0}({1})", fbDataType, fieldLength);
			if (FirebirdTypeConverter.IsFbFixedPoint(fbDataType))
				return string.Format("{0}({1},{2})", fbDataType, precision, scale);
			return fbDataType;
		}

		public string CastExpression(string fbDataType, string expressionThatIsToBeConverted, int precision, int scale)
		{
			string type = Type(fbDataType, precision, scale);
			string conversionMethod = SqlServerTypeConverter.GetConvertMethodByCSharpType(type);
			// A Convert method when one exists for the C# type, otherwise a plain C-style cast.
			return conversionMethod != null ? "Convert." + conversionMethod + "(" + expressionThatIsToBeConverted + ")" : "(" + type + ") " + expressionThatIsToBeConverted;
		}

		public string HasValueExpression(string fbDataType, string variableToBeTested)
		{
			return variableToBeTested + " != null";
		}

		public string IsNullExpression(string fbDataType, string variableToBeTested)
		{
			return variableToBeTested + " == null";
		}

		public string GetValueExpression(string fbDataType, string variable, bool isNullableTypeVariable)
		{
			// Only a nullable value type needs ".Value".
			return isNullableTypeVariable && IsValueType(fbDataType) ? variable + ".Value" : variable;
		}

		public string NotEqualsExpression(string fbDataType, string lhsVariable, bool lhsIsNullable, string rhsVariable, bool rhsIsNullable)
		{
			if (!IsValueType(fbDataType) || (!lhsIsNullable && !rhsIsNullable))
				return lhsVariable + " != " + rhsVariable;
			// Unequal when exactly one side has a value, or both have values that differ; two
			// empty values compare equal.
			if (lhsIsNullable && rhsIsNullable)
				return "(!" + lhsVariable + ".HasValue != !" + rhsVariable + ".HasValue) || (" + lhsVariable + ".HasValue && (" + lhsVariable + ".Value != " + rhsVariable + ".Value))";
			if (rhsIsNullable)
				return "!" + rhsVariable + ".HasValue || (" + lhsVariable + " != " + rhsVariable + ".Value)";
			return "!" + lhsVariable + ".HasValue || (" + lhsVariable + ".Value != " + rhsVariable + ")";
		}

		public string[] RequiredNamespaces
		{
			get { return new string[] { "System", "System.Data" }; }
		}

		public Type GetType(string fbDataType, int precision, int scale)
		{
			return FirebirdTypeConverter.GetType(fbDataType, precision, scale);
		}

		#endregion
	}
}
