using System;

namespace RentaRel.TemplateEngine
{
	internal static class TextUtil
	{
		/// <summary>
		/// Number of lines, a last line without a line break included: "a\nb\n" and "a\nb" are 2.
		/// </summary>
		public static int CountLines( string text )
		{
			int count = 0;
			foreach( char ch in text )
			{
				if ( ch=='\n' ) count++;
			}
			if ( text.Length>0 && text[ text.Length-1 ]!='\n' ) count++;
			return count;
		}

		/// <summary>
		/// Null-safe trim: null gives "".
		/// </summary>
		public static string Trim( string text )
		{
			return text==null ? String.Empty : text.Trim();
		}
	}
}
