using System;
using System.Data;
using System.Text;

namespace RentaRel.Core
{
    /// <summary>
    /// An item of a select list: a column, a parameter, a function or a piece of SQL text.
    /// </summary>
    [Serializable]
    public sealed class SelectItem : IRenderSql
    {
        private readonly object item;

        /// <summary>
        /// Wraps a column, a parameter, a function, or SQL text that is written as it is.
        /// </summary>
        /// <exception cref="ArgumentException">The item is none of these.</exception>
        public SelectItem(object item)
        {
            if (!(item is IDbColumn || item is DbParameter || item is IDbFunction || item is string))
                throw new ArgumentException(Messages.SelectItem_UnsuportedItemType, "item");
            this.item = item;
        }

        /// <summary>
        /// Appends a column as "table alias.column AS column alias", and a function followed by its alias if it has one.
        /// </summary>
        public void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            IDbColumn column = this.item as IDbColumn;
            IDbFunction function = this.item as IDbFunction;
            if (this.item is string)
            {
                output.Append((string)this.item);
            }
            else if (column != null)
            {
                PredicateItem.RenderColumn(column, dbms, output);
                output.Append(" AS ");
                column.RenderAlias(dbms, output);
            }
            else
            {
                ((IRenderSql)this.item).Render(dbms, output, parameters);
                if (function != null && function.Alias != null)
                {
                    // The DBMS's column renderer quotes the alias as it quotes column aliases.
                    output.Append(" AS ");
                    new DbColumn(function.Alias, null, null, DbType.Object, typeof(object), true, 0, false, null, 0,
                        false, false, false, function.Alias, null, null, false, null).RenderAlias(dbms, output);
                }
            }
        }
    }
}
