using RentaRel.Core.ProviderComponents;
using System.Data;

namespace RentaRel.Core.Firebird
{
    /// <summary>
    /// This class implements <see cref="RentaRel.Core.ProviderComponents.IConnectionProviderBuilder"/> interface.
    /// It models factory that is used to create <see cref="IConnectionProvider"/> objects providing appropriate Dbms specific implementations.
    /// </summary>
    internal sealed class FirebirdConnectionProviderBuilder : IConnectionProviderBuilder
    {
        /// <summary>
        /// Builds new instance implementing IConnectionProvider interface.
        /// </summary>
        /// <param name="dbms">Dbms indentifier (type of connected Dbms database).</param>
        /// <param name="connectionString">Database connection string.</param>
        /// <remarks>Dbms and connection string has to fit. If they don't error is raised on any operation.</remarks>
        public IConnectionProvider BuildConnectionProvider(DbmsType dbms, string connectionString)
        {
            // The dbms value is passed through unchecked here, and the provider constructor
            // rejects anything other than Firebird.
            return new FirebirdConnectionProvider(dbms, connectionString);
        }

        /// <summary>
        /// Builds new instance implementing IConnectionProvider interface.
        /// </summary>
        /// <param name="dbms">Dbms indentifier (type of connected Dbms database).</param>
        /// <param name="connectionString">Database connection string.</param>
        /// <param name="defaultIsolationLevel">A default transaction isolation level. If it's specified it will automatically be used when transaction is begun using
        /// parameterless overload of BeginTransaction() method.</param>
        /// <remarks>Dbms and connection string has to fit. If they don't error is raised on any operation.</remarks>
        public IConnectionProvider BuildConnectionProvider(DbmsType dbms, string connectionString, IsolationLevel defaultIsolationLevel)
        {
            // The isolation level is stored by the provider and applied only by the parameterless
            // BeginTransaction overload.
            return new FirebirdConnectionProvider(dbms, connectionString, defaultIsolationLevel);
        }
    }
}
