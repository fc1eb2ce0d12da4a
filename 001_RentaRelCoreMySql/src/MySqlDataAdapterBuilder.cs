/*
 * Wraps a command in a MySqlDataAdapter; the command passed in must be a MySqlCommand or the cast
 * throws.
 */
using System.Data;

using RentaRel.Core.ProviderComponents;
using MySql.Data.MySqlClient;

namespace RentaRel.Core.MySql
{
    internal sealed class MySqlDataAdapterBuilder : IDataAdapterBuilder
    {
        public IDataAdapter BuildAdapter(IDbCommand cmd)
        {
            return new MySqlDataAdapter((MySqlCommand)cmd);
        }
    }
}
