/*
 * Describes one stored procedure parameter as read from the database and derives code fragments
 * from it. Its nullable type, null value and null test come through a supplied type mapper, while
 * name, direction and keyword text are exposed as properties.
 */
using System;
using System.Data.Common;
using System.Data;

namespace RentaRel.Generator
{
    public interface IStoredProcedureParameter
    {
        string ParameterName { get; }

        int Ordinal { get; }

        string NativeDbType { get; }

        int Size { get; }

        int Precision { get; }

        int Scale { get; }

        ParameterDirection Direction { get; }

        RentaRel.Core.SpArgumentPassMode PassMode { get; }

        string NullableType(ITypeMapper typeTemplate);

        string IsNullExpression(ITypeMapper typeTemplate, string variableToBeTested);

        string NullValue(ITypeMapper typeTemplate);

        string LocalVariableName { get; }

        string MethodParameterKeyword { get; }

        string NetDirection { get; }

        string GetDirectionDescription(bool capitalize);

        string Type { get; }

        bool IsValueType { get; }

        string DbType { get; }
    }
}
