namespace RentaRel.Generator.SqlServer
{
    /// <summary>
    /// Maps SQL Server column types like <see cref="TsqlToCsharp2TypeMapper"/>, but nullable value
    /// columns get the structs of the NullableTypes library (NullableInt32 and the like, SqlGuid for
    /// uniqueidentifier), which mark a missing value with IsNull and a static Null.
    /// </summary>
    internal sealed class TsqlToCsharpNullableTypesMapper : TsqlToCsharp2TypeMapper
    {
        public override string NullableType(string tsqlDataType, int precision, int scale)
        {
            return SqlServerTypeConverter.TsqlToNullableType(Key(tsqlDataType), precision, scale);
        }

        /// <summary>
        /// "NullableInt32.Null" for an int column, "null" for reference types.
        /// </summary>
        public override string NullValue(string tsqlDataType, int precision, int scale)
        {
            return IsValueType(tsqlDataType) ? NullableType(tsqlDataType, precision, scale) + ".Null" : "null";
        }

        public override string HasValueExpression(string tsqlDataType, string variableToBeTested)
        {
            return IsValueType(tsqlDataType) ? "!" + variableToBeTested + ".IsNull" : variableToBeTested + " != null";
        }

        public override string IsNullExpression(string tsqlDataType, string variableToBeTested)
        {
            return IsValueType(tsqlDataType) ? variableToBeTested + ".IsNull" : variableToBeTested + " == null";
        }

        public override string NotEqualsExpression(string tsqlDataType, string lhsVariable, bool lhsIsNullable, string rhsVariable, bool rhsIsNullable)
        {
            if (!IsValueType(tsqlDataType) || (!lhsIsNullable && !rhsIsNullable))
                return lhsVariable + " != " + rhsVariable;
            // The structs compare by value, two Null values being equal.
            if (lhsIsNullable && rhsIsNullable)
                return "!" + lhsVariable + ".Equals(" + rhsVariable + ")";
            if (rhsIsNullable)
                return rhsVariable + ".IsNull || (" + lhsVariable + " != " + rhsVariable + ".Value)";
            return lhsVariable + ".IsNull || (" + lhsVariable + ".Value != " + rhsVariable + ")";
        }

        public override string[] RequiredNamespaces
        {
            get { return new string[] { "System", "System.Data", "System.Data.SqlTypes", "NullableTypes" }; }
        }
    }
}
