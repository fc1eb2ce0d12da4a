/*
 * String helpers for adding or stripping a suffix or prefix and for turning a delimited list of
 * key-value pairs into a Hashtable. Each helper returns a new string or table and leaves its
 * inputs unchanged.
 */
using RentaRel.Generator.EntityComponents;
using System;
using System.Collections;

namespace RentaRel.Generator
{
    internal static class TextUtil
    {
        public static string EnsureSuffix(string text, string suffix)
        {
            // Null text is treated as empty, so EnsureSuffix(null, "Dto") gives "Dto".
            if (text == null)
            {
                text = "";
            }
            
            // Appends only when missing: "Order" with "Dto" becomes "OrderDto", while "OrderDto"
            // stays as it is.
            if (!string.IsNullOrEmpty(suffix) && !text.EndsWith(suffix))
            {
                text += suffix;
            }

            return text;
        }

        public static string RemovePrefix(string originalName, string prefixToRemove)
        {
            // A null prefix returns the name unchanged; otherwise the prefix's length is cut from
            // the front on an exact ordinal match.
            if (prefixToRemove != null && originalName.StartsWith(prefixToRemove))
                return originalName.Substring(prefixToRemove.Length);
            else
                return originalName;
        }

        public static string RemovePrefix(string originalName, string prefixToRemove, bool ignoreCase)
        {
            // Passing a null culture makes StartsWith compare using the current culture, with case
            // ignored when ignoreCase is true.
            if (prefixToRemove != null && originalName.StartsWith(prefixToRemove, ignoreCase, null))
                return originalName.Substring(prefixToRemove.Length);
            else
                return originalName;
        }

        public static string RemoveSuffix(string text, string suffix)
        {
            // Null text or a null suffix returns the text unchanged; "OrderDto" with "Dto" gives
            // "Order".
            if (text != null && suffix != null && text.EndsWith(suffix))
            {
                int newLength = text.Length - suffix.Length;
                return text.Substring(0, newLength);
            }
            else
                return text;
        }

        public static Hashtable ParseDictionary(string delimitedVariables, string variableDelimiter, string keyValueDelimiter)
        {
            // Splitting keeps empty pieces, so an empty piece or a trailing variable delimiter
            // reaches the check below and throws.
            string[] variables = delimitedVariables.Split(new string[] { variableDelimiter }, StringSplitOptions.None);
            Hashtable result = new Hashtable(variables.Length);

            foreach (string varPair in variables)
            {
                // Only the first key-value delimiter splits the pair, so "x=y=z" with "=" gives
                // key "x" and value "y=z".
                int keyValueDelimiterPos = varPair.IndexOf(keyValueDelimiter);

                if (keyValueDelimiterPos < 0)
                {
                    throw new InvalidOperationException("Key-value pair (" + varPair + ") doesn't contain the specified key-value delimiter (" + keyValueDelimiter + ").");
                }

                int valLen = keyValueDelimiterPos;
                string name = varPair.Substring(0, valLen);

                int keyValueDelimiterStart = keyValueDelimiterPos;
                int keyValueDelimiterLen = keyValueDelimiter.Length;
                int startPosOfValue = keyValueDelimiterStart + keyValueDelimiterLen;

                // A pair ending at the delimiter, such as "c=", gets an empty string value.
                string currentValue = (startPosOfValue < varPair.Length) ? varPair.Substring(startPosOfValue, varPair.Length - startPosOfValue) : string.Empty;

                // A repeated key overwrites the earlier value, so "a=1;a=2" leaves a mapped to
                // "2".
                result[name] = currentValue;
            }

            return result;
        }
    }
}
