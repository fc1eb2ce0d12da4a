using System.Data;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core
{
    /// <summary>
    /// Creates connection providers through the connection provider builder of the DBMS.
    /// </summary>
    public static class ConnectionProviderFactory
    {
        /// <summary>
        /// Creates a connection provider for the DBMS.
        /// </summary>
        /// <param name="dbms">The DBMS that the connection string points to.</param>
        /// <param name="connectionString">The connection string, in the format of the DBMS's ADO.NET provider.</param>
        public static IConnectionProvider CreateConnectionProvider(DbmsType dbms, string connectionString)
        {
            return DbmsComponentFactory.GetComponent<IConnectionProviderBuilder>(dbms).BuildConnectionProvider(dbms, connectionString);
        }

        /// <summary>
        /// Creates a connection provider whose transactions use the given isolation level unless another is given.
        /// </summary>
        public static IConnectionProvider CreateConnectionProvider(DbmsType dbms, string connectionString, IsolationLevel defaultIsolationLevel)
        {
            return DbmsComponentFactory.GetComponent<IConnectionProviderBuilder>(dbms).BuildConnectionProvider(dbms, connectionString, defaultIsolationLevel);
        }
    }
}
