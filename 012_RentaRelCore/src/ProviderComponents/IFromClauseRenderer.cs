using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Renders the FROM clause of a query: the FROM table and the tables that relations join to it.
    /// </summary>
    public interface IFromClauseRenderer
    {
        void Render(RelationBucket relations, IDbTable fromTable, DbmsType dbms, StringBuilder output);
    }
}
