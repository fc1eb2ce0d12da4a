using System;
using System.Text;

namespace RentaRel.Core
{
    /// <summary>
    /// Tests whether an operand is null: "item IS NULL", or "item IS NOT NULL" when negated.
    /// </summary>
    [Serializable]
    internal sealed class IsNullPredicate : IRenderSql
    {
        private readonly PredicateItem item;
        private readonly bool negate;

        public IsNullPredicate(PredicateItem item, bool negate)
        {
            this.item = item;
            this.negate = negate;
        }

        public void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            this.item.Render(dbms, output, parameters);
            output.Append(this.negate ? " IS NOT NULL" : " IS NULL");
        }
    }
}
