using System;
using System.Text;

namespace RentaRel.Core
{
    /// <summary>
    /// Tests whether an operand lies in a range, both bounds included: "item BETWEEN begin AND end".
    /// </summary>
    [Serializable]
    internal sealed class BetweenPredicate : IRenderSql
    {
        private readonly PredicateItem item;
        private readonly PredicateItem begin;
        private readonly PredicateItem end;

        public BetweenPredicate(PredicateItem item, PredicateItem begin, PredicateItem end)
        {
            this.item = item;
            this.begin = begin;
            this.end = end;
        }

        public void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            this.item.Render(dbms, output, parameters);
            output.Append(" BETWEEN ");
            this.begin.Render(dbms, output, parameters);
            output.Append(" AND ");
            this.end.Render(dbms, output, parameters);
        }
    }
}
