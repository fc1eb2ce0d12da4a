/*
 * Writes column names and aliases into SQL text being built, wrapping each in square brackets. For
 * example, column Name becomes [Name], and the name itself is appended unchanged.
 */
using System.Text;

namespace RentaRel.Core.SqlServerCe
{
    internal sealed class SqlServerCeColumnRenderer : ProviderComponents.IColumnRenderer
    {
        public void RenderColumnName(IDbColumn column, StringBuilder output)
        {
            output.Append("[");
            output.Append(column.ColumnName);
            output.Append("]");
        }

        public void RenderAlias(IDbColumn column, StringBuilder output)
        {
            output.Append("[");
            output.Append(column.Alias);
            output.Append("]");
        }
    }
}
