using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Renders a full-text contains predicate for DBMSs without a full-text engine, as "(column LIKE '%term%')":
    /// a prefix term and a phrase alike match anywhere in the text.
    /// </summary>
    internal sealed class ContainsAsLikePredicateRenderer : IContainsPredicateRenderer
    {
        public void Render(ContainsPredicate contains, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            IDbColumn column = (IDbColumn)contains.PredicateItems[0].Item;
            string term = (string)((DbParameter)contains.PredicateItems[1].Item).Value;
            output.Append("(");
            new LikePredicate(column, "%" + term + "%", contains.Negate).Render(dbms, output, parameters);
            output.Append(")");
        }
    }
}
