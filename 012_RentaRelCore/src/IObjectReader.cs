using System.Data;

namespace RentaRel.Core
{
    /// <summary>
    /// Builds objects (usually entities) from the records that a query returns.
    /// </summary>
    public interface IObjectReader
    {
        /// <summary>Creates an object from the current record, whose fields are named by the aliases of the table's columns.</summary>
        object ReadObject(IDataRecord record, IDbTable table);
    }
}
