using System;
using System.Globalization;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Source of localized texts.
    /// </summary>
    public interface ITextSource
    {
        /// <summary>Gets the text stored under the key in the current culture, or null.</summary>
        string GetString(string key);

        /// <summary>Gets the text stored under the key in the given culture, or null.</summary>
        string GetString(string key, CultureInfo culture);

        /// <summary>Gets or sets the culture in which texts are returned.</summary>
        CultureInfo CurrentCulture { get; set; }
    }
}
