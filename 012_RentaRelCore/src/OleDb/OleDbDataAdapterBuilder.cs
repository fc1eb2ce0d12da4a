using System.Data;
using System.Data.OleDb;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.OleDb
{
    /// <summary>
    /// Wraps framework commands in OLE DB data adapters.
    /// </summary>
    sealed class OleDbDataAdapterBuilder : IDataAdapterBuilder
    {
        #region IDataAdapterBuilder members

        /// <summary>
        /// The command must have been built by OleDbCommandBuilder; any other command throws InvalidCastException.
        /// </summary>
        public IDataAdapter BuildAdapter(IDbCommand cmd)
        {
            return new OleDbDataAdapter((OleDbCommand)cmd);
        }

        #endregion
    }
}
