using System;
using RentaRel.Core;

namespace RentaRel.Core.Tests.Metadata
{
    /// <summary>
    /// Test data: the catalog of the test tables, a PostgreSQL database read from RENTAREL_PG.
    /// </summary>
    [Serializable]
    public sealed class TestCatalog : ICatalog
    {
        public DbmsType DbmsType
        {
            get { return DbmsType.PostgreSql; }
        }

        public string ConnectionString
        {
            get { return Environment.GetEnvironmentVariable("RENTAREL_PG") ?? "Host=localhost;Username=rentarel;Password=rentarel;Database=rentarel"; }
        }

        public IConnectionProvider CreateConnectionProvider()
        {
            return ConnectionProviderFactory.CreateConnectionProvider(this.DbmsType, this.ConnectionString);
        }
    }
}
