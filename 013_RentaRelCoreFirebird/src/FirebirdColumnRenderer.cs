using System.Linq;
using System.Text;

namespace RentaRel.Core.Firebird
{
	#region FirebirdColumnRenderer

	/// <summary>
	/// Only names that contain a character other than a letter, digit or underscore get double
	/// quotes; plain names are written bare.
	/// </summary>
	internal sealed class FirebirdColumnRenderer : ProviderComponents.IColumnRenderer
	{
		#region IColumnRenderer Members

		public void RenderColumnName(IDbColumn column, StringBuilder output)
		{
			//Firebird wants to receive object names such as "2GTABLENAME" in double quotes.
			bool isSpecial = TextUtil.HasSpecialChars(column.ColumnName);

			if (isSpecial)
				output.Append("\"");
			output.Append(column.ColumnName);
			if (isSpecial)
				output.Append("\"");
		}

		/// <summary>
		/// An alias is quoted under the same rule as a column name, so an alias with a space or a
		/// dash becomes a quoted identifier.
		/// </summary>
		public void RenderAlias(IDbColumn column, StringBuilder output)
		{
			//Firebird likes aliases in double quotes.
			bool isSpecial = TextUtil.HasSpecialChars(column.Alias);

			if (isSpecial)
				output.Append("\"");
			output.Append(column.Alias);
			if (isSpecial)
				output.Append("\"");
		}

		#endregion
	}

	#endregion
}
