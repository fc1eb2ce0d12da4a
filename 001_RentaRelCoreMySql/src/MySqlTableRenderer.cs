/*
 * Writes MySQL table identifiers into a StringBuilder, quoting either the table name or its alias
 * in backticks, the same way the column renderer does.
 */
using System.Text;

using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.MySql
{
	internal sealed class MySqlTableRenderer : ITableRenderer
	{
		public void RenderTableName(IDbTable table, StringBuilder output)
		{
			output.Append("`");
			output.Append(table.TableName);
			output.Append("`");
		}

		public void RenderAlias(IDbTable table, StringBuilder output)
		{
			output.Append("`");
			output.Append(table.Alias);
			output.Append("`");
		}
	}
}
