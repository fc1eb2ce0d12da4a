using System.Data;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Builds DBMS specific data adapters.
    /// </summary>
    public interface IDataAdapterBuilder
    {
        /// <summary>Builds a data adapter whose select command is the given command.</summary>
        IDataAdapter BuildAdapter(IDbCommand selectCommand);
    }
}
