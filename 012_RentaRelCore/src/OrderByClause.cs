using System;
using System.Collections.Generic;
using System.Text;

namespace RentaRel.Core
{
    /// <summary>
    /// The ORDER BY clause of a query: columns, each sorted ascending or descending.
    /// </summary>
    [Serializable]
    public sealed class OrderByClause : IRenderSql
    {
        private readonly List<IDbColumn> fields = new List<IDbColumn>();
        private readonly List<bool> ascending = new List<bool>();

        /// <summary>Sorts by the field in ascending order.</summary>
        public void Add(IDbColumn field)
        {
            this.Add(field, true);
        }

        /// <summary>Sorts by the field in the given order.</summary>
        public void Add(IDbColumn field, bool ascending)
        {
            if (field == null)
                throw new ArgumentNullException("field", Messages.OrderByClause_FieldMayNotBeNull);
            this.fields.Add(field);
            this.ascending.Add(ascending);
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

        /// <summary>Whether the column at the index is sorted in ascending order.</summary>
        internal bool IsAscending(int index)
        {
            return this.ascending[index];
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
                if (!this.ascending[i])
                    output.Append(" DESC");
            }
        }
    }
}
