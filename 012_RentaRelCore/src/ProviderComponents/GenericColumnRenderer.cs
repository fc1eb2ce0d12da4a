using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Wraps column names and aliases in square brackets, which SQL Server, SQLite and OLE DB sources accept.
    /// </summary>
    public sealed class GenericColumnRenderer : IColumnRenderer
    {
        public void RenderColumnName(IDbColumn column, StringBuilder output)
        {
            output.Append("[").Append(column.ColumnName.Replace("]", "]]")).Append("]");
        }

        public void RenderAlias(IDbColumn column, StringBuilder output)
        {
            output.Append("[").Append(column.Alias.Replace("]", "]]")).Append("]");
        }
    }
}
