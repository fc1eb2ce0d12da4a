/*
 * Runs the shared entity job tests on MySQL, with backticks for quoting and AUTO_INCREMENT keys.
 * The base constructor reads these overrides, and they return constants.
 */
using RentaRel.Core;

namespace RentaRel.Core.Tests.Entities
{
    public class MySqlEntityJobTests : EntityJobTests
    {
        protected override DbmsType Dbms
        {
            get { return DbmsType.MySql; }
        }

        protected override string ConnectionString
        {
            get { return TestDatabases.MySqlConnectionString; }
        }

        protected override string AutoIncrementKey
        {
            get { return "integer AUTO_INCREMENT PRIMARY KEY"; }
        }

        protected override string Quote(string name)
        {
            return "`" + name + "`";
        }
    }
}
