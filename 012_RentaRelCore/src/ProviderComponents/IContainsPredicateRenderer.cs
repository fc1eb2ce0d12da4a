using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Renders full-text contains predicates, with the DBMS's full-text engine or as LIKE.
    /// </summary>
    public interface IContainsPredicateRenderer
    {
        void Render(ContainsPredicate contains, DbmsType dbms, StringBuilder output, DbParameterCollection parameters);
    }
}
