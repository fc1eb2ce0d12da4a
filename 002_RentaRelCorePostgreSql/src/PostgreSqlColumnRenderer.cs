/*
 * Writes a column's name or its alias into the SQL text inside double quotes. PostgreSQL quotes
 * identifiers this way, and a quoted identifier keeps its letter case as given.
 */
using System.Text;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.PostgreSql {
internal sealed class PostgreSqlColumnRenderer : IColumnRenderer {

    #region IColumnRenderer Members

        public void RenderColumnName(IDbColumn column, StringBuilder output)
        {
            output.Append("\"");
            output.Append(column.ColumnName);
            output.Append("\"");
        }

        public void RenderAlias(IDbColumn column, StringBuilder output)
        {
            output.Append("\"");
            output.Append(column.Alias);
            output.Append("\"");
        }

    #endregion
}
}
