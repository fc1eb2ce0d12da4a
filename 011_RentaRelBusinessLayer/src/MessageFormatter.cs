/*
 * Turns values into display text by one culture. Null and DBNull give an empty string, dates use
 * DateFormat, float, double and decimal use RealFormat, and other formattable values use the
 * culture's general format. The two-argument Format first converts a convertible value to the
 * given type and then formats it the same way.
 */
using System;
using System.Globalization;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Formats values by the rules of a culture.
    /// </summary>
    [Serializable]
    public class MessageFormatter : IMessageFormatter
    {
        private readonly CultureInfo culture;

        /// <summary>Initializes a new instance which formats by the current culture.</summary>
        public MessageFormatter()
            : this(CultureInfo.CurrentCulture)
        {
        }

        /// <summary>Initializes a new instance which formats by the given culture.</summary>
        public MessageFormatter(CultureInfo culture)
        {
            this.culture = culture;
            this.DateFormat = "d";
        }

        public string DateFormat { get; set; }

        /// <summary>
        /// Starts null, so reals use the general format until it is set.
        /// </summary>
        public string RealFormat { get; set; }

        /// <summary>
        /// NumberParser also reads numbers through this culture.
        /// </summary>
        public IFormatProvider DateProvider
        {
            get { return this.culture; }
        }

        public string Format(object value)
        {
            if (value == null || value == DBNull.Value)
                return "";
            if (value is DateTime)
                return ((DateTime)value).ToString(this.DateFormat, this.DateProvider);
            if (value is float || value is double || value is decimal)
                return ((IFormattable)value).ToString(this.RealFormat, this.culture);
            IFormattable formattable = value as IFormattable;
            return (formattable != null) ? formattable.ToString(null, this.culture) : value.ToString();
        }

        public string Format(object value, Type dataType)
        {
            if (value == null || value == DBNull.Value || dataType == null || !(value is IConvertible))
                return Format(value);
            Type type = Nullable.GetUnderlyingType(dataType) ?? dataType;
            // For example, the int 3 with typeof(double) becomes the double 3 and is formatted by
            // RealFormat.
            return Format(Convert.ChangeType(value, type, this.culture));
        }
    }
}
