using System.Text;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core
{
    /// <summary>
    /// Renders columns through the column renderer of a DBMS.
    /// </summary>
    public static class DbColumnExtensions
    {
        /// <summary>
        /// Appends the column name as the DBMS expects it.
        /// </summary>
        public static void RenderColumnName(this IDbColumn column, DbmsType dbms, StringBuilder output)
        {
            DbmsComponentFactory.GetComponent<IColumnRenderer>(dbms).RenderColumnName(column, output);
        }

        /// <summary>
        /// Appends the column alias as the DBMS expects it.
        /// </summary>
        public static void RenderAlias(this IDbColumn column, DbmsType dbms, StringBuilder output)
        {
            DbmsComponentFactory.GetComponent<IColumnRenderer>(dbms).RenderAlias(column, output);
        }
    }
}
