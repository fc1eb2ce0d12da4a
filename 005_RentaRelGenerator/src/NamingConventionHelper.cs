/*
 * Converts database identifiers into camelCase or PascalCase member names. Spaces and dots become
 * underscores, and a name with no lowercase letters is lowered first. Each character after an
 * underscore is then upper-cased, underscores are removed, and the first character is set to lower
 * or upper case.
 */
using System;
using System.Text;

namespace RentaRel.Generator
{
	public static class NamingConventionHelper
	{
		/// <summary>
		/// Example: "ORDER_ITEM" has no lowercase, so it becomes "order_item", then "order_Item",
		/// then "orderItem"; a mixed-case "orderID" keeps its capitals. An empty name throws when
		/// the first character is set.
		/// </summary>
		public static string ToCamelCase(string name)
		{
			string camelCasedName = ReplaceSpacesAndDotsWithUnderscores(name);
			if(HasOnlyCapitalLetters(camelCasedName)) 
				camelCasedName = camelCasedName.ToLowerInvariant();

			StringBuilder camelCased = new StringBuilder(camelCasedName);

			ConvertLettersAfterUnderscoresToUppercase(camelCased);
			RemoveAllUnderscores(camelCased);
			
			EnsureFirstCharIsLower(camelCased);

			return camelCased.ToString();
		}

		public static string ToPascalCase(string name)
		{
			StringBuilder camelCased = new StringBuilder(ToCamelCase(name));
			EnsureFirstCharIsUpper(camelCased);
			return camelCased.ToString();
		}

		static string ReplaceSpacesAndDotsWithUnderscores(string item)
		{
			return item.Replace(" ", "_").Replace(".", "_");
		}

		static bool HasOnlyCapitalLetters(string text)
		{
			for(int i = 0;i < text.Length;i++)
			{
				if(char.IsLower(text[i])) 
					return false;
			}
			return true;
		}

		static void ConvertLettersAfterUnderscoresToUppercase(StringBuilder variableName)
		{
			for (int i = 0; i < variableName.Length - 1; i++)
			{
				if (variableName[i] == '_')
				{
					variableName[i + 1] = Char.ToUpper(variableName[i + 1]);
				}
			}
		}

		static void RemoveAllUnderscores(StringBuilder variableName)
		{
			variableName.Replace("_", "");
		}

		static void EnsureFirstCharIsLower(StringBuilder variableName)
		{
			variableName[0] = char.ToLower(variableName[0]);
		}

		static void EnsureFirstCharIsUpper(StringBuilder variableName)
		{
			variableName[0] = char.ToUpper(variableName[0]);
		}
	}
}
