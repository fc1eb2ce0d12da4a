using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Renders "column LIKE pattern", or "column NOT LIKE pattern" when negated.
    /// </summary>
    internal sealed class GenericLikeRenderer : ILikePredicateRenderer
    {
        public void Render(LikePredicate like, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            like.PredicateItems[0].Render(dbms, output, parameters);
            output.Append(like.Negate ? " NOT LIKE " : " LIKE ");
            like.PredicateItems[1].Render(dbms, output, parameters);
        }
    }
}
