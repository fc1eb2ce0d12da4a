/*
 * Runs the TreeQueryTests tests on SQLite in a temporary file that Dispose deletes after the base
 * closes the connection.
 */
using System;
using System.IO;
using RentaRel.Core;

namespace RentaRel.Core.Tests.Trees
{
    public class SQLiteTreeQueryTests : TreeQueryTests
    {
        /// <summary>
        /// Derived field initializers run before the base constructor, which already reads
        /// ConnectionString.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "rentarel_trees_" + Guid.NewGuid().ToString("N") + ".db");

        protected override DbmsType Dbms
        {
            get { return DbmsType.SQLite; }
        }

        protected override string ConnectionString
        {
            get { return "Data Source=" + this.file; }
        }

        public override void Dispose()
        {
            base.Dispose();
            File.Delete(this.file);
        }
    }
}
