/*
 * Creates the PostgreSQL connection provider from a DBMS type and a connection string, either
 * without an isolation level or with a default isolation level passed straight through.
 */
using System.Data;
using Npgsql;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.PostgreSql
{
    sealed class PostgreSqlConnectionProviderBuilder : IConnectionProviderBuilder
    {
    #region IConnectionProviderBuilder members

        public IConnectionProvider BuildConnectionProvider(DbmsType dbms, string connectionString)
            {
            return new PostgreSqlConnectionProvider(dbms, connectionString);
            }

        public IConnectionProvider BuildConnectionProvider(DbmsType dbms, string connectionString, IsolationLevel defaultIsolationLevel)
        {
            return new PostgreSqlConnectionProvider(dbms, connectionString, defaultIsolationLevel);
        }

    #endregion
    }
}
