/*
 * Declares how one database's native column types map to C# for generated code. Most members take
 * the native type name, plus precision and scale where the choice depends on them, and return C#
 * source text such as a type name, a default or a null test; GetType instead returns the runtime
 * type. RequiredNamespaces lists the namespaces that generated code needs for these fragments.
 */
using System;

namespace RentaRel.Generator
{
    public interface ITypeMapper
    {
        string NativeDbType(string nativeDbType);

        bool IsVariableLengthNativeType(string nativeDbType);

        string MinNativeValue(string nativeDbType, int precision, int scale);

        string MaxNativeValue(string nativeDbType, int precision, int scale);

        string Type(string nativeDbType, int precision, int scale);

        string DefaultValue(string nativeDbType, int precision, int scale);

        bool IsValueType(string nativeDbType);

        string DbType(string nativeDbType);

        string NullableType(string nativeDbType, int precision, int scale);

        string NullValue(string nativeDbType, int precision, int scale);

        string NativeDbTypeWithLength(string nativeDbType, int fieldLength, int precision, int scale);

        string CastExpression(string nativeDbType, string expressionThatIsToBeConverted, int precision, int scale);

        string HasValueExpression(string nativeDbType, string variableToBeTested);

        string IsNullExpression(string nativeDbType, string variableToBeTested);

        string GetValueExpression(string nativeDbType, string variable, bool isNullableTypeVariable);

        string NotEqualsExpression(string nativeDbType, string lhsVariable, bool lhsIsNullable, string rhsVariable, bool rhsIsNullable);

        Type GetType(string nativeDbType, int precision, int scale);

        string[] RequiredNamespaces { get; }
    }
}
