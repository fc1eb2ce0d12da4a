using System.Collections;

namespace RentaRel.Core
{
    /// <summary>
    /// A list of entities of one table.
    /// </summary>
    public interface IEntityCollection : IList
    {
        /// <summary>The table of the entities.</summary>
        IDbTable IDbTable { get; }
    }
}
