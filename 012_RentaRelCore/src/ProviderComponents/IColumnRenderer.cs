using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Renders column names and aliases as the DBMS expects them in SQL.
    /// </summary>
    public interface IColumnRenderer
    {
        /// <summary>Appends the column name, quoted as needed.</summary>
        void RenderColumnName(IDbColumn column, StringBuilder output);

        /// <summary>Appends the column alias, quoted as needed.</summary>
        void RenderAlias(IDbColumn column, StringBuilder output);
    }
}
