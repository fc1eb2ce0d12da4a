using System;
using System.Collections.Generic;
using System.Text;

namespace RentaRel.Core
{
    /// <summary>
    /// The select list of a query.
    /// </summary>
    [Serializable]
    public sealed class SelectItemCollection : IRenderSql
    {
        private readonly List<SelectItem> items = new List<SelectItem>();

        /// <summary>
        /// Adds a select item, or a column, parameter, function or SQL text wrapped in one.
        /// </summary>
        public void Add(object item)
        {
            if (item == null)
                throw new ArgumentNullException("item", Messages.SelectItemCollection_ObjRefIsNull);
            this.items.Add(item as SelectItem ?? new SelectItem(item));
        }

        public int Count
        {
            get { return this.items.Count; }
        }

        /// <summary>Appends the items separated by commas.</summary>
        public void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            for (int i = 0; i < this.items.Count; i++)
            {
                if (i > 0)
                    output.Append(", ");
                this.items[i].Render(dbms, output, parameters);
            }
        }
    }
}
