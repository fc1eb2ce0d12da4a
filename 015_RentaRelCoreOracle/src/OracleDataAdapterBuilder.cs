/*
 * Wraps a command in an OracleDataAdapter; the cast throws for any command that is not an
 * OracleCommand.
 */
namespace RentaRel.Core.Oracle
{
    using System.Data;

    using global::Oracle.DataAccess.Client;

    using ProviderComponents;

    internal sealed class OracleDataAdapterBuilder : IDataAdapterBuilder
    {
        public IDataAdapter BuildAdapter(IDbCommand cmd)
        {
            return new OracleDataAdapter((OracleCommand)cmd);
        }
    }
}
