/*
 * Runs the shared entity job tests on PostgreSQL with a serial key column. It keeps the base
 * Quote's double quotes, so the created names keep their exact case.
 */
using RentaRel.Core;

namespace RentaRel.Core.Tests.Entities
{
    public class PostgreSqlEntityJobTests : EntityJobTests
    {
        protected override DbmsType Dbms
        {
            get { return DbmsType.PostgreSql; }
        }

        protected override string ConnectionString
        {
            get { return TestDatabases.PostgreSqlConnectionString; }
        }

        protected override string AutoIncrementKey
        {
            get { return "serial PRIMARY KEY"; }
        }
    }
}
