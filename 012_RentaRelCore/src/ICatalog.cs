namespace RentaRel.Core
{
    /// <summary>
    /// A database catalog: the DBMS and the connection string of the database that holds the tables.
    /// </summary>
    public interface ICatalog
    {
        /// <summary>The DBMS of the catalog.</summary>
        DbmsType DbmsType { get; }

        /// <summary>The connection string of the catalog.</summary>
        string ConnectionString { get; }

        /// <summary>Creates a new connection provider for the catalog.</summary>
        IConnectionProvider CreateConnectionProvider();
    }
}
