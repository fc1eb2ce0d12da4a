using System.Data;
using System.Data.OleDb;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.OleDb
{
    /// <summary>
    /// Builds the core's connection provider on an OLE DB connection. Any DBMS type is accepted: it only tells
    /// which SQL dialect the data source behind the OLE DB provider speaks.
    /// </summary>
    sealed class OleDbConnectionProviderBuilder : IConnectionProviderBuilder
    {
        #region IConnectionProviderBuilder members

        public IConnectionProvider BuildConnectionProvider(DbmsType dbms, string connectionString)
        {
            return new ConnectionProvider(dbms, connectionString, null, cs => new OleDbConnection(cs));
        }

        public IConnectionProvider BuildConnectionProvider(DbmsType dbms, string connectionString, IsolationLevel defaultIsolationLevel)
        {
            return new ConnectionProvider(dbms, connectionString, defaultIsolationLevel, cs => new OleDbConnection(cs));
        }

        #endregion
    }
}
