using System.Data;
using System.Data.SqlServerCe;

namespace RentaRel.Core.SqlServerCe
{
    /// <summary>
    /// Wraps commands built by <see cref="SqlServerCeCommandBuilder"/> in SQL Server Compact data adapters.
    /// </summary>
    internal sealed class SqlServerCeDataAdapterBuilder : ProviderComponents.IDataAdapterBuilder
    {
        /// <summary>Builds a data adapter whose select command is the given one.</summary>
        /// <param name="cmd">A SqlCeCommand; any other command type throws InvalidCastException.</param>
        /// <returns>Data adapter</returns>
        public IDataAdapter BuildAdapter(IDbCommand cmd)
        {
            return new SqlCeDataAdapter((SqlCeCommand)cmd);
        }
    }
}
