/*
 * Contract for the DBMS-specific component that writes a LikePredicate as SQL text, gathering its
 * parameters.
 */
using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Renders LIKE predicates.
    /// </summary>
    public interface ILikePredicateRenderer
    {
        void Render(LikePredicate like, DbmsType dbms, StringBuilder output, DbParameterCollection parameters);
    }
}
