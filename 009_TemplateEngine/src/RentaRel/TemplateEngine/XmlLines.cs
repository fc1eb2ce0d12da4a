using System;
using System.Security;

namespace RentaRel.TemplateEngine
{
	/// <summary>
	/// The lines of a template file, for pointing at the line that holds an expression.
	/// </summary>
	internal sealed class XmlLines
	{
		readonly string[] lines;

		public XmlLines( string xml )
		{
			lines = xml.Split( new string[] { "\r\n", "\n" }, StringSplitOptions.None );
		}

		/// <summary>
		/// First line holding the text (or its first line, if it has several), as written or
		/// XML-escaped as in an attribute; null if none does.
		/// </summary>
		public string GetLineWithText( string text )
		{
			string firstLine = text.Split( '\n' )[ 0 ].TrimEnd( '\r' );
			string escaped = SecurityElement.Escape( firstLine );
			foreach( string line in lines )
			{
				if ( line.Contains( firstLine ) || line.Contains( escaped ) ) return line;
			}
			return null;
		}
	}
}
