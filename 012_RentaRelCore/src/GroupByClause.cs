using System;
using System.Collections.Generic;
using System.Text;

namespace RentaRel.Core
{
    /// <summary>
    /// The GROUP BY clause of a query.
    /// </summary>
    [Serializable]
    public sealed class GroupByClause : IRenderSql
    {
        private readonly List<IDbColumn> fields = new List<IDbColumn>();

        /// <summary>The columns by which rows are grouped.</summary>
        public IList<IDbColumn> Fields
        {
            get { return this.fields; }
        }

        /// <summary>Appends "GROUP BY" and the columns.</summary>
        public void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            output.Append("GROUP BY ");
            for (int i = 0; i < this.fields.Count; i++)
            {
                if (i > 0)
                    output.Append(", ");
                PredicateItem.RenderColumn(this.fields[i], dbms, output);
            }
        }
    }
}
