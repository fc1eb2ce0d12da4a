using System;
using System.Collections.Generic;
using System.Text;

namespace RentaRel.Core
{
    /// <summary>
    /// The ORDER BY clause of a query: columns, each sorted in ascending order.
    /// </summary>
    [Serializable]
    public sealed class OrderByClause : IRenderSql
    {
        private readonly List<IDbColumn> fields = new List<IDbColumn>();

        /// <summary>Sorts by the field in ascending order.</summary>
        public void Add(IDbColumn field)
        {
            if (field == null)
                throw new ArgumentNullException("field", Messages.OrderByClause_FieldMayNotBeNull);
            this.fields.Add(field);
        }

        public int Count
        {
            get { return this.fields.Count; }
        }

        /// <summary>The column sorted by at the index, for sorting fetched rows on the client.</summary>
        internal IDbColumn GetField(int index)
        {
            return this.fields[index];
        }

        public static bool IsNullOrEmpty(OrderByClause orderBy)
        {
            return orderBy == null || orderBy.Count == 0;
        }

        /// <summary>Appends "ORDER BY" and the columns.</summary>
        public void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            output.Append("ORDER BY ");
            for (int i = 0; i < this.fields.Count; i++)
            {
                if (i > 0)
                    output.Append(", ");
                PredicateItem.RenderColumn(this.fields[i], dbms, output);
            }
        }
    }
}
