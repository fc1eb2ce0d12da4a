/*
 * Both overloads pass their arguments unchanged to a new ConnectionProvider, so every call returns
 * a fresh provider and the builder keeps no state of its own.
 */
using System.Data;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.SqlServer
{
    /// <summary>
    /// Turns a connection string into the core's SqlClient connection provider.
    /// </summary>
    sealed class SqlServerConnectionProviderBuilder : IConnectionProviderBuilder
    {
        #region IConnectionProviderBuilder members

        public IConnectionProvider BuildConnectionProvider(DbmsType dbms, string connectionString)
        {
            return new ConnectionProvider(dbms, connectionString);
        }

        /// <summary>
        /// Differs from the first overload only in also handing the default isolation level to the
        /// provider's constructor.
        /// </summary>
        public IConnectionProvider BuildConnectionProvider(DbmsType dbms, string connectionString, IsolationLevel defaultIsolationLevel)
        {
            return new ConnectionProvider(dbms, connectionString, defaultIsolationLevel);
        }

        #endregion
    }
}
