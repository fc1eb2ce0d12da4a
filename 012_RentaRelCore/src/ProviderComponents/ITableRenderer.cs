using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Renders table names and aliases as the DBMS expects them in SQL.
    /// </summary>
    public interface ITableRenderer
    {
        /// <summary>Appends the table name, quoted as needed.</summary>
        void RenderTableName(IDbTable table, StringBuilder output);

        /// <summary>Appends the table alias, quoted as needed.</summary>
        void RenderAlias(IDbTable table, StringBuilder output);
    }
}
