/*
 * Writes MySQL column identifiers into a shared StringBuilder, wrapping either the column name or
 * its alias in backtick quotes.
 */
using System.Text;

using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.MySql
{
	internal sealed class MySqlColumnRenderer : IColumnRenderer
	{
        public void RenderColumnName(IDbColumn column, StringBuilder output)
        {
            output.Append("`");
            output.Append(column.ColumnName);
            output.Append("`");
        }

        /// <summary>
        /// Quotes the alias property the same way the name is quoted.
        /// </summary>
        public void RenderAlias(IDbColumn column, StringBuilder output)
        {
            output.Append("`");
            output.Append(column.Alias);
            output.Append("`");
        }
	}
}
