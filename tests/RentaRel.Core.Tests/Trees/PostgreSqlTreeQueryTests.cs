/*
 * Runs the TreeQueryTests tests on the PostgreSQL server that TestDatabases names, in NodeMeta's
 * per-process table.
 */
using RentaRel.Core;

namespace RentaRel.Core.Tests.Trees
{
    public class PostgreSqlTreeQueryTests : TreeQueryTests
    {
        protected override DbmsType Dbms
        {
            get { return DbmsType.PostgreSql; }
        }

        protected override string ConnectionString
        {
            get { return TestDatabases.PostgreSqlConnectionString; }
        }
    }
}
