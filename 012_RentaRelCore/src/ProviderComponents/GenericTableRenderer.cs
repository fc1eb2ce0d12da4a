using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Wraps table names and aliases in square brackets, which SQL Server, SQLite and OLE DB sources accept.
    /// </summary>
    public sealed class GenericTableRenderer : ITableRenderer
    {
        public void RenderTableName(IDbTable table, StringBuilder output)
        {
            output.Append("[").Append(table.TableName.Replace("]", "]]")).Append("]");
        }

        public void RenderAlias(IDbTable table, StringBuilder output)
        {
            output.Append("[").Append(table.Alias.Replace("]", "]]")).Append("]");
        }
    }
}
