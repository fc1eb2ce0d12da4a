/*
 * Wraps a command in an Npgsql data adapter; any command that is not an NpgsqlCommand makes the
 * cast throw.
 */
using Npgsql;
using System.Data;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.PostgreSql
{
    sealed class PostgreSqlDataAdapterBuilder : IDataAdapterBuilder
    {
    #region IDataAdapterBuilder members

        public IDataAdapter BuildAdapter(IDbCommand cmd)
            {
            return new NpgsqlDataAdapter((NpgsqlCommand) cmd);
            }

    #endregion
    }
}
