/*
 * Hands the DBMS type, connection string and optional default isolation level straight to
 * SqlServerCeConnectionProvider, whose constructor validates them. No connection is opened here.
 */
using System.Data;
using System.Data.SqlServerCe;

namespace RentaRel.Core.SqlServerCe
{
    internal sealed class SqlServerCeConnectionProviderBuilder : ProviderComponents.IConnectionProviderBuilder
    {
        public IConnectionProvider BuildConnectionProvider(DbmsType dbms, string connectionString)
        {
            return new SqlServerCeConnectionProvider(dbms, connectionString);
        }

        public IConnectionProvider BuildConnectionProvider(DbmsType dbms, string connectionString, IsolationLevel defaultIsolationLevel)
        {
            return new SqlServerCeConnectionProvider(dbms, connectionString, defaultIsolationLevel);
        }
    }
}
