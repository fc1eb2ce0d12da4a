using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Renders "DELETE FROM table WHERE condition"; an alias that differs from the table name is written as "AS alias".
    /// </summary>
    internal sealed class GenericDeleteRenderer : IDeleteRenderer
    {
        public void Render(DeleteStatement delete, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            output.Append("DELETE FROM ");
            RenderTable(delete.Table, dbms, output);
            if (!SearchCondition.IsNullOrEmpty(delete.Where))
            {
                output.Append(" WHERE ");
                delete.Where.Render(dbms, output, parameters);
            }
        }

        /// <summary>
        /// Appends the table name, followed by " AS alias" when the alias differs from it.
        /// </summary>
        internal static void RenderTable(IDbTable table, DbmsType dbms, StringBuilder output)
        {
            table.RenderTableName(dbms, output);
            if (table.Alias != table.TableName)
            {
                output.Append(" AS ");
                table.RenderAlias(dbms, output);
            }
        }
    }
}
