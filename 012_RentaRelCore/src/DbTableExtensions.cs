using System.Text;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core
{
    /// <summary>
    /// Renders and compares tables.
    /// </summary>
    public static class DbTableExtensions
    {
        /// <summary>
        /// Appends the table name as the DBMS expects it.
        /// </summary>
        public static void RenderTableName(this IDbTable table, DbmsType dbms, StringBuilder output)
        {
            DbmsComponentFactory.GetComponent<ITableRenderer>(dbms).RenderTableName(table, output);
        }

        /// <summary>
        /// Appends the table alias as the DBMS expects it.
        /// </summary>
        public static void RenderAlias(this IDbTable table, DbmsType dbms, StringBuilder output)
        {
            DbmsComponentFactory.GetComponent<ITableRenderer>(dbms).RenderAlias(table, output);
        }

        /// <summary>
        /// Whether both objects stand for the same table under the same alias.
        /// </summary>
        public static bool HasEqualAliasAndNameAs(this IDbTable table, IDbTable otherTable)
        {
            return otherTable != null && table.TableName == otherTable.TableName && table.Alias == otherTable.Alias;
        }
    }
}
