using System;

namespace RentaRel.Generator {

	/// <summary>
	/// Defines properties that return information about the mapped type.
	/// </summary>
	public sealed class TypeInfo {

		/// <summary>
		/// Initializes a new instance of the TypeInfo class.
		/// </summary>
		public TypeInfo(string nativeDbType, ITypeMapper typeMapper, int precision, int scale) {
			// typeMapper must be set before the calls below. A null mapper throws a
			// NullReferenceException on the first of them.
			this.typeMapper = typeMapper;
			this.precision = precision;
			this.scale = scale;
			// NativeDbType stores the mapper's normalised form of the name. The per-call methods
			// below pass this normalised value back to the mapper, not the raw argument.
			NativeDbType = typeMapper.NativeDbType(nativeDbType);
			IsVariableLengthNativeType = typeMapper.IsVariableLengthNativeType(nativeDbType);
			// The mapped values are computed once here. Changing the mapper afterwards has no
			// effect on them, but MinNativeValue, MaxNativeValue and the expression methods still
			// call the stored mapper on every use.
			Type = typeMapper.Type(nativeDbType, precision, scale);
			DefaultValue = typeMapper.DefaultValue(nativeDbType, precision, scale);
			IsValueType = typeMapper.IsValueType(nativeDbType);
			DbType = typeMapper.DbType(nativeDbType);
			NullableType = typeMapper.NullableType(nativeDbType, precision, scale);
			NullValue = typeMapper.NullValue(nativeDbType, precision, scale);
			// This calls the mapper's GetType overload with three arguments, not object.GetType.
			DataType = typeMapper.GetType(nativeDbType, precision, scale);
		}

		/// <summary>
		/// Gets the original database native type.
		/// </summary>
		/// <value>Original database type.</value>
		public string NativeDbType { get; private set; }

		/// <summary>
		/// precision and scale are kept so that the later mapper calls get the same values used in
		/// the constructor.
		/// </summary>
		private int precision;
		private int scale;
		/// <summary>
		/// Gets a value indicating whether the database native type has variable length.
		/// </summary>
		public bool IsVariableLengthNativeType { get; private set; }

		/// <summary>
		/// Returns the database native type in variable length context.
		/// </summary>
		public string NativeDbTypeWithLength(int fieldLength) {
			return typeMapper.NativeDbTypeWithLength(NativeDbType, fieldLength, precision, scale);
		}

		/// <summary>
		/// Gets the .net type that corresponds to the database native type.
		/// </summary>
		/// <value>The .net type.</value>
		public string Type { get; private set; }

		/// <summary>
		/// Returns expression that casts the specified variable to current type.
		/// Specify only the left hand side expression.
		/// </summary>
		public string CastExpression(string expressionThatIsToBeConverted) {
			return typeMapper.CastExpression(NativeDbType, expressionThatIsToBeConverted, precision, scale);
		}

		/// <summary>
		/// Gets the default value for this type.
		/// </summary>
		public string DefaultValue { get; private set; }

		/// <summary>
		/// Returns value that specifies minimum value that can be stored in a column.
		/// This value can be DBNull.Value, null or typed null value.
		/// </summary>
		/// <value>The minimum value.</value>
		public string MinNativeValue {
			get { return typeMapper.MinNativeValue(NativeDbType, precision, scale); }
		}

		/// <summary>
		/// Returns value that specifies maximum value that can be stored in a column.
		/// This value can be DBNull.Value, null or typed null value.
		/// </summary>
		/// <value>The maximum value.</value>
		public string MaxNativeValue {
			get { return typeMapper.MaxNativeValue(NativeDbType, precision, scale); }
		}

		/// <summary>
		/// Gets True if the mapped .net type is a value type.
		/// </summary>
		public bool IsValueType { get; private set; }

		/// <summary>
		/// Gets managed .net provider type.
		/// </summary>
		/// <value>The type of the DB.</value>
		public string DbType { get; private set; }

		/// <summary>
		/// Gets .net nullable type.
		/// </summary>
		public string NullableType { get; private set; }

		/// <summary>
		/// Returns expression that conditionally checks if the variable holds a value.
		/// </summary>
		/// <param name="variableToBeTested">Variable that is to be tested. Pass only variable name, no parentheses.</param>
		/// <returns>The generated expression.</returns>
		public string HasValueExpression(string variableToBeTested) {
			return typeMapper.HasValueExpression(NativeDbType, variableToBeTested);
		}

		/// <summary>
		/// Returns expression that tests if the actual null value is null.
		/// </summary>
		/// <param name="variableToBeTested">Variable that is to be tested. Pass only variable name, no parentheses.</param>
		/// <returns>The generated expression.</returns>
		public string IsNullExpression(string variableToBeTested) {
			return typeMapper.IsNullExpression(NativeDbType, variableToBeTested);
		}

		/// <summary>
		/// Returns expression that takes raw value from a nullable type variable.
		/// </summary>
		/// <param name="variable">Variable that is to be tested. Pass only variable name, no parentheses.</param>
		/// <param name="isNullableTypeVariable">True if the variable is a nullable type.</param>
		/// <returns>The generated expression.</returns>
		public string GetValueExpression(string variable, bool isNullableTypeVariable) {
			return typeMapper.GetValueExpression(NativeDbType, variable, isNullableTypeVariable);
		}

		/// <summary>
		/// Gets a value indicating the actual null type.
		/// </summary>
		public string NullValue { get; private set; }

		/// <summary>
		/// Returns expression that tests inequality of two variables.
		/// </summary>
		/// <param name="lhsVariable">Variable that is at the left hand side. Pass only variable name, no parentheses.</param>
		/// <param name="lhsIsNullable">True if the variable is a nullable type.</param>
		/// <param name="rhsVariable">Variable that is at the right hand side. Pass only variable name, no parentheses.</param>
		/// <param name="rhsIsNullable">True if the variable is a nullable type.</param>
		/// <returns>Inequality tester expression.</returns>
		public string NotEqualsExpression(string lhsVariable, bool lhsIsNullable, string rhsVariable, bool rhsIsNullable) {
			return typeMapper.NotEqualsExpression(NativeDbType, lhsVariable, lhsIsNullable, rhsVariable, rhsIsNullable);
		}

		/// <summary>
		/// Gets the data type that is mapped from the database native type.
		/// </summary>
		public System.Type DataType { get; private set; }

		private ITypeMapper typeMapper = null;
	}
}
