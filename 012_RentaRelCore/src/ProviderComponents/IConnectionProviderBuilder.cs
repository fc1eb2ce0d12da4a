using System.Data;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Builds the connection provider of a DBMS.
    /// </summary>
    public interface IConnectionProviderBuilder
    {
        /// <summary>Builds a connection provider.</summary>
        IConnectionProvider BuildConnectionProvider(DbmsType dbms, string connectionString);

        /// <summary>Builds a connection provider whose transactions use the given isolation level by default.</summary>
        IConnectionProvider BuildConnectionProvider(DbmsType dbms, string connectionString, IsolationLevel defaultIsolationLevel);
    }
}
