using System;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Formats values for display in messages and user interface.
    /// </summary>
    public interface IMessageFormatter
    {
        /// <summary>Formats the value; null becomes an empty string.</summary>
        string Format(object value);

        /// <summary>Formats the value as a value of the given type.</summary>
        string Format(object value, Type dataType);

        /// <summary>Gets or sets the format of dates.</summary>
        string DateFormat { get; set; }

        /// <summary>Gets or sets the format of floating point and decimal numbers.</summary>
        string RealFormat { get; set; }

        /// <summary>Gets the provider that formats and parses dates.</summary>
        IFormatProvider DateProvider { get; }
    }
}
