/*
 * Runs the shared entity job tests of EntityJobTests against SQLite. Each instance uses its own
 * database file in the temp folder, and Dispose removes it afterwards.
 */
using System;
using System.IO;
using RentaRel.Core;

namespace RentaRel.Core.Tests.Entities
{
    public class SQLiteEntityJobTests : EntityJobTests
    {
        /// <summary>
        /// A new GUID per instance keeps two instances from ever sharing a database file.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "rentarel_entities_" + Guid.NewGuid().ToString("N") + ".db");

        protected override DbmsType Dbms
        {
            get { return DbmsType.SQLite; }
        }

        protected override string ConnectionString
        {
            get { return "Data Source=" + this.file; }
        }

        protected override string AutoIncrementKey
        {
            get { return "INTEGER PRIMARY KEY AUTOINCREMENT"; }
        }

        public override void Dispose()
        {
            base.Dispose();
            // File.Delete does not throw when no test created the file.
            File.Delete(this.file);
        }
    }
}
