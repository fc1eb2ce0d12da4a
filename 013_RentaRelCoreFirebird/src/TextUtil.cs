/*
 * Reports whether a name has any character other than a Unicode letter, digit or underscore; empty
 * names give false.
 */
namespace RentaRel.Core.Firebird
{
	#region TextUtil

	internal static class TextUtil
	{
		internal static bool HasSpecialChars(string name)
		{
			foreach (char c in name)
			{
				if (!IsLeterDigitOrUndescore(c))
					return true;
			}
			return false;
		}

		private static bool IsLeterDigitOrUndescore(char c)
		{
			return char.IsLetterOrDigit(c) || c == '_';
		}
	}

	#endregion
}
