using System.Data;
using System.Data.SqlClient;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.SqlServer
{
    /// <summary>
    /// Wraps framework commands in SqlClient data adapters.
    /// </summary>
    sealed class SqlServerDataAdapterBuilder : IDataAdapterBuilder
    {
        #region IDataAdapterBuilder members

        /// <summary>
        /// The command must have been built by SqlServerCommandBuilder; any other command throws InvalidCastException.
        /// </summary>
        public IDataAdapter BuildAdapter(IDbCommand cmd)
        {
            return new SqlDataAdapter((SqlCommand)cmd);
        }

        #endregion
    }
}
