using System;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Classifies .NET types of entity fields (text, numbers, dates...). A nullable type is
    /// classified by its underlying type, so int? is an integer like int.
    /// </summary>
    public static class TypeUtil
    {
        /// <summary>
        /// Tests if the type is one of the integral types (byte to ulong, signed or not).
        /// </summary>
        public static bool IsInteger(Type type)
        {
            switch (Type.GetTypeCode(Unwrap(type)))
            {
                case TypeCode.Byte: case TypeCode.SByte:
                case TypeCode.Int16: case TypeCode.UInt16:
                case TypeCode.Int32: case TypeCode.UInt32:
                case TypeCode.Int64: case TypeCode.UInt64:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Tests if the type is float, double or decimal.
        /// </summary>
        public static bool IsFloatingPointNumber(Type type)
        {
            switch (Type.GetTypeCode(Unwrap(type)))
            {
                case TypeCode.Single: case TypeCode.Double: case TypeCode.Decimal:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Tests if the type is an integral or a floating point number.
        /// </summary>
        public static bool IsNumber(Type type)
        {
            return IsInteger(type) || IsFloatingPointNumber(type);
        }

        /// <summary>
        /// Tests if the type holds text: string, char or an array of chars.
        /// </summary>
        public static bool IsText(Type type)
        {
            type = Unwrap(type);
            return type == typeof(string) || type == typeof(char) || type == typeof(char[]);
        }

        /// <summary>
        /// Tests if the type is DateTime or DateTimeOffset.
        /// </summary>
        public static bool IsDate(Type type)
        {
            type = Unwrap(type);
            return type == typeof(DateTime) || type == typeof(DateTimeOffset);
        }

        /// <summary>
        /// Tests if the type is Guid.
        /// </summary>
        public static bool IsGuid(Type type)
        {
            return Unwrap(type) == typeof(Guid);
        }

        private static Type Unwrap(Type type)
        {
            // A null type stays null and then matches no category.
            return (type != null) ? (Nullable.GetUnderlyingType(type) ?? type) : null;
        }
    }
}
