/*
 * Writes table names and aliases into SQL text, wrapped in square brackets. For example, table
 * Orders becomes [Orders], and the name itself is appended unchanged.
 */
using System.Text;

namespace RentaRel.Core.SqlServerCe
{
    internal sealed class SqlServerCeTableRenderer : ProviderComponents.ITableRenderer
    {
        public void RenderTableName(IDbTable table, StringBuilder output)
        {
            output.Append("[");
            output.Append(table.TableName);
            output.Append("]");
        }

        public void RenderAlias(IDbTable table, StringBuilder output)
        {
            output.Append("[");
            output.Append(table.Alias);
            output.Append("]");
        }
    }
}
