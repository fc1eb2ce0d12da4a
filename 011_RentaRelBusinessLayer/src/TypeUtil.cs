using System;
using System.Globalization;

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

        /// <summary>
        /// Turns DBNull into null; any other value is returned as it is.
        /// </summary>
        public static object ReplaceDbNull(this object value)
        {
            return (value == DBNull.Value) ? null : value;
        }

        /// <summary>
        /// Converts a value read from the database to T. Null and DBNull become null; a value of
        /// another type, such as a long read for an int column, is converted (invariant culture).
        /// </summary>
        public static T? CastTo<T>(this object value) where T : struct
        {
            if (value == null || value == DBNull.Value)
                return null;
            if (value is T)
                return (T)value;
            return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }

        private static Type Unwrap(Type type)
        {
            // A null type stays null and then matches no category.
            return (type != null) ? (Nullable.GetUnderlyingType(type) ?? type) : null;
        }
    }
}
