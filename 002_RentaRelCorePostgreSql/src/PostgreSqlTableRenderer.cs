/*
 * Writes a table's name or alias into the SQL text inside double quotes, the PostgreSQL identifier
 * quoting that keeps letter case. Columns are quoted the same way.
 */
using System.Text;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.PostgreSql {
internal sealed class PostgreSqlTableRenderer : ITableRenderer {

#region ITableRenderer Members

        public void RenderTableName(IDbTable table, StringBuilder output)
        {
            output.Append("\"");
            output.Append(table.TableName);
            output.Append("\"");
        }

        public void RenderAlias(IDbTable table, StringBuilder output)
        {
            output.Append("\"");
            output.Append(table.Alias);
            output.Append("\"");
        }

    #endregion
}
}
