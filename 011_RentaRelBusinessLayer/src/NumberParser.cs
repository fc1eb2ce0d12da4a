using System;
using System.Globalization;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Parses numbers, flags, enums and values of entity fields from text. The parse methods return
    /// null instead of throwing when the text is null, empty or malformed.
    /// </summary>
    public static class NumberParser
    {
        /// <summary>
        /// Tests if the text says true: "true" in any letter case, or "1". Null and anything else is false.
        /// </summary>
        public static bool IsTrue(string text)
        {
            if (text == null)
                return false;
            text = text.Trim();
            return text == "1" || string.Equals(text, bool.TrueString, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Parses an integer written in the invariant culture, such as a value of an app setting.
        /// </summary>
        public static int? ParseInt(string text)
        {
            int value;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
                return value;
            return null;
        }

        /// <summary>
        /// Parses an integer written in the culture of the formatter (the current culture without a formatter).
        /// </summary>
        public static long? ParseLong(string text, IMessageFormatter formatter)
        {
            long value;
            if (long.TryParse(text, NumberStyles.Integer | NumberStyles.AllowThousands, GetProvider(formatter), out value))
                return value;
            return null;
        }

        /// <summary>
        /// Parses a decimal number written in the culture of the formatter (the current culture without a formatter).
        /// </summary>
        public static decimal? ParseDecimal(string text, IMessageFormatter formatter)
        {
            decimal value;
            if (decimal.TryParse(text, NumberStyles.Number, GetProvider(formatter), out value))
                return value;
            return null;
        }

        /// <summary>
        /// Parses the name (in any letter case) or the number of an enum member.
        /// </summary>
        public static T? ParseEnum<T>(string text) where T : struct
        {
            T value;
            if (!string.IsNullOrEmpty(text) && Enum.TryParse<T>(text.Trim(), true, out value))
                return value;
            return null;
        }

        /// <summary>
        /// Parses text as a value of the given type: text, integer or floating point number, date,
        /// bool or Guid. Numbers and dates are read in the culture of the formatter, dates first in
        /// its date format. The result has exactly the given type (its underlying type for a nullable
        /// type), so it can be set to a field of that type.
        /// </summary>
        /// <returns>The value, or null when the text cannot be parsed.</returns>
        public static object ParseValue(Type dataType, string text, IMessageFormatter formatter)
        {
            Type type = Nullable.GetUnderlyingType(dataType) ?? dataType;
            if (TypeUtil.IsText(type))
                return (type == typeof(string)) ? text : ConvertOrNull(text, type, CultureInfo.InvariantCulture);

            if (string.IsNullOrEmpty(text))
                return null;

            IFormatProvider provider = GetProvider(formatter);
            if (TypeUtil.IsInteger(type))
            {
                long? number = ParseLong(text, formatter);
                return number.HasValue ? ConvertOrNull(number.Value, type, provider) : null;
            }
            if (TypeUtil.IsFloatingPointNumber(type))
            {
                decimal? number = ParseDecimal(text, formatter);
                return number.HasValue ? ConvertOrNull(number.Value, type, provider) : null;
            }
            if (type == typeof(DateTime))
            {
                DateTime date;
                if (formatter != null && formatter.DateFormat != null
                    && DateTime.TryParseExact(text, formatter.DateFormat, provider, DateTimeStyles.None, out date))
                    return date;
                if (DateTime.TryParse(text, provider, DateTimeStyles.None, out date))
                    return date;
                return null;
            }
            if (type == typeof(bool))
            {
                bool flag;
                if (bool.TryParse(text, out flag))
                    return flag;
                return null;
            }
            if (type == typeof(Guid))
            {
                Guid guid;
                if (Guid.TryParse(text, out guid))
                    return guid;
                return null;
            }
            return ConvertOrNull(text, type, provider);
        }

        private static object ConvertOrNull(object value, Type type, IFormatProvider provider)
        {
            try
            {
                return Convert.ChangeType(value, type, provider);
            }
            catch (Exception error)
            {
                if (error is InvalidCastException || error is FormatException || error is OverflowException)
                    return null;
                throw;
            }
        }

        private static IFormatProvider GetProvider(IMessageFormatter formatter)
        {
            return (formatter != null && formatter.DateProvider != null) ? formatter.DateProvider : CultureInfo.CurrentCulture;
        }
    }
}
