/*
 * Converts names that may contain spaces or underscores into camelCase or PascalCase identifiers.
 * ToPascalCase runs ToCamelCase and then capitalizes the first character. ToCamelCase turns spaces
 * into underscores, lowercases input that is all caps, capitalizes each letter after an
 * underscore, drops the underscores and lowercases the first character.
 */
using System.Text;

namespace RentaRel.Generator
{
    internal static class NamingConventionHelper
    {
        public static string ToCamelCase(string name)
        {
            string result = ReplaceSpacesWithUnderscores(name);

            // Lowercase all-caps words.
            if (HasOnlyCapitalLetters(result))
                result = result.ToLower();

            StringBuilder sb = new StringBuilder(result);

            // Underscores mark where words start, so they must be read before they are removed,
            // e.g. "ORDER ID" -> "ORDER_ID" -> "order_id" -> "order_Id" -> "orderId".
            ConvertLettersAfterUnderscoresToUppercase(sb);
            RemoveAllUnderscores(sb);
            EnsureFirstCharIsLower(sb);

            return sb.ToString();
        }

        public static string ToPascalCase(string name)
        {
            StringBuilder sb = new StringBuilder(NamingConventionHelper.ToCamelCase(name));
            EnsureFirstCharIsUpper(sb);
            return sb.ToString();
        }

        /// <summary>
        /// Because spaces are not convinient when specifying variable names.
        /// </summary>
        private static string ReplaceSpacesWithUnderscores(string item)
        {
            return item.Replace(" ", "_");
        }

        /// <summary>
        /// Only lowercase letters fail this test, so digits and underscores pass and "ORDER_2"
        /// counts as all caps.
        /// </summary>
        private static bool HasOnlyCapitalLetters(string text)
        {
            for (int i = 0; i < text.Length; i++)
            {
                if (char.IsLower(text[i]))
                    return false;
            }

            return true;
        }

        private static void ConvertLettersAfterUnderscoresToUppercase(StringBuilder variableName)
        {
            // Stops one short of the end so i + 1 stays in range; a trailing underscore is just
            // dropped later.
            for (int i = 0; i < variableName.Length - 1; i++)
            {
                if (variableName[i] == '_')
                    variableName[i + 1] = char.ToUpper(variableName[i + 1]);
            }
        }

        private static void RemoveAllUnderscores(StringBuilder variableName)
        {
            variableName.Replace("_", "");
        }

        private static void EnsureFirstCharIsLower(StringBuilder variableName)
        {
            variableName[0] = char.ToLower(variableName[0]);
        }

        private static void EnsureFirstCharIsUpper(StringBuilder variableName)
        {
            variableName[0] = char.ToUpper(variableName[0]);
        }
    }
}
