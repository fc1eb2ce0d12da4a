using System;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Small text helpers for display and scripts.
    /// </summary>
    public static class TextUtil
    {
        /// <summary>
        /// Trims the text; null stays null.
        /// </summary>
        public static string TrimNullableString(string text)
        {
            return (text != null) ? text.Trim() : null;
        }

        /// <summary>
        /// Appends the suffix unless the text already ends with it.
        /// </summary>
        public static string EnsureSuffix(string text, string suffix)
        {
            return text.EndsWith(suffix, StringComparison.Ordinal) ? text : text + suffix;
        }

        /// <summary>
        /// Removes the suffix once if the text ends with it; null stays null.
        /// </summary>
        public static string RemoveSuffix(string text, string suffix)
        {
            if (text != null && text.EndsWith(suffix, StringComparison.Ordinal))
                return text.Substring(0, text.Length - suffix.Length);
            return text;
        }

        /// <summary>
        /// Replaces each line break ("\r\n", "\n" or "\r") with the replacement, e.g. "&lt;br/&gt;".
        /// </summary>
        public static string ReplaceNewLine(string text, string replacement)
        {
            if (text == null)
                return null;
            return text.Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", replacement);
        }
    }
}
