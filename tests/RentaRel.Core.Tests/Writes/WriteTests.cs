/*
 * Runs the insert, update and delete statements against PostgreSQL, SQLite, MySQL and Firebird,
 * and checks the key or row count that Execute returns. Each theory case opens a fresh TestSchema
 * in a using block, so rows written by one case never reach another. After each write the test
 * reads the table back through the private Select helper, which orders by a chosen column so the
 * compared sequences are stable. One fact checks that an update with no SET assignments is refused
 * while its SQL is built, so it needs no database.
 */
using System;
using System.Data;
using System.Linq;
using RentaRel.Core;
using RentaRel.Core.Tests.Metadata;
using RentaRel.Core.Tests.Statements;
using Xunit;

namespace RentaRel.Core.Tests.Writes
{
    /// <summary>
    /// The write job on each database: the same test bodies run on every DBMS of the theories.
    /// </summary>
    public class WriteTests
    {
        [Theory]
        [InlineData(DbmsType.PostgreSql)]
        [InlineData(DbmsType.SQLite)]
        [InlineData(DbmsType.MySql)]
        [InlineData(DbmsType.Firebird)]
        public void InsertReturnsTheNewKeyOfAnAutoIncrementTable(DbmsType dbms)
        {
            using (TestSchema db = new TestSchema(dbms))
            {
                CategoryMeta category = new CategoryMeta();
                // Two inserts into an empty table let the test check consecutive generated keys, 1
                // and then 2.
                object[] keys = new object[2];
                for (int i = 0; i < keys.Length; i++)
                {
                    InsertStatement insert = new InsertStatement(category);
                    // The key column is left out: the database generates it.
                    insert.AddExpression(category.Id, 99);
                    insert.AddExpression(category.Name, "Category " + i);
                    // Execute returns the generated key as an object, and the test keeps it for
                    // the assertion below.
                    keys[i] = insert.Execute(db.Conn);
                }
                // Convert.ToInt64 makes the comparison independent of the boxed integer type each
                // provider returns. The keys are 1 and 2, not the 99 that was supplied.
                Assert.Equal(new[] { 1L, 2L }, keys.Select(key => Convert.ToInt64(key)));
                // Ordering by Id gives insertion order, so name i belongs to the i-th insert.
                Assert.Equal(new[] { "Category 0", "Category 1" }, Select(db, category, category.Name, category.Id).Select(r => r[0]));

                // Two columns of the list have generated values: both are left out.
                TestTable counter = new TestTable(TestTable.Counter, null);
                InsertStatement counted = new InsertStatement(counter);
                // Every column gets a value, "first" for string columns and 99 for the rest, so
                // the statement itself must drop the generated ones.
                foreach (IDbColumn column in counter.Columns)
                    counted.AddExpression(column, column.DataType == typeof(string) ? (object)"first" : 99);
                // A returned key of 1 rather than 99 shows that the supplied value for the
                // generated column was ignored.
                Assert.Equal(1L, Convert.ToInt64(counted.Execute(db.Conn)));
                // Single also asserts that exactly one row was written. Columns[2] is read back
                // and must hold the string value.
                Assert.Equal("first", Select(db, counter, counter.Columns[2], counter.Columns[0]).Single()[0]);
            }
        }

        [Theory]
        [InlineData(DbmsType.PostgreSql)]
        [InlineData(DbmsType.SQLite)]
        [InlineData(DbmsType.MySql)]
        [InlineData(DbmsType.Firebird)]
        public void InsertIntoATableWithoutAutoIncrementKeyReturnsNull(DbmsType dbms)
        {
            using (TestSchema db = new TestSchema(dbms))
            {
                TestTable tag = new TestTable(TestTable.Tag, null);
                InsertStatement insert = new InsertStatement(tag);
                // Both columns are given explicitly, because the Tag table has no generated key to
                // leave out.
                insert.AddExpression(tag.Columns[0], "new");
                insert.AddExpression(tag.Columns[1], null);
                // With no auto-increment column there is no key to report, so Execute returns
                // null.
                Assert.Null(insert.Execute(db.Conn));
                // The C# null written to Columns[1] reads back as DBNull.Value.
                Assert.Equal(DBNull.Value, Select(db, tag, tag.Columns[1], tag.Columns[0]).Single()[0]);
            }
        }

        [Theory]
        [InlineData(DbmsType.PostgreSql)]
        [InlineData(DbmsType.SQLite)]
        [InlineData(DbmsType.MySql)]
        [InlineData(DbmsType.Firebird)]
        public void UpdateAndDeleteChangeJustTheRowsOfTheirCondition(DbmsType dbms)
        {
            using (TestSchema db = new TestSchema(dbms))
            {
                // The expected names and ids below depend on this sample data: six products with
                // ids 1 to 6.
                db.InsertSampleData();
                ProductMeta product = new ProductMeta();

                UpdateStatement update = new UpdateStatement(product);
                update.UpdateList.Add(product.Name, "Discontinued");
                // The cast picks the overload that assigns a column value, here SQL NULL to
                // Categoryid.
                update.UpdateList.Add(product.Categoryid, (IDbColumn)null);
                update.Where.And(product.Categoryid, 2);
                // Both conditions are joined with AND, so only the ids 3, 5 and 6 that are also in
                // category 2 match. That is 2 rows, because id 6 ("Orphan") is not in category 2.
                update.Where.And(PredicateFactory.In(product.Id, new[] { 3, 5, 6 }));
                Assert.Equal(2, update.Execute(db.Conn));
                Assert.Equal(new object[] { "Chai", "Chang", "Discontinued", "Chef Anton's Cajun Seasoning", "Discontinued", "Orphan" },
                    Select(db, product, product.Name, product.Id).Select(r => r[0]));
                // There are three null categories: the two rows just cleared plus one that was
                // already null before the update.
                Assert.Equal(3, Select(db, product, product.Categoryid, product.Id).Count(r => r[0] == DBNull.Value));

                DeleteStatement delete = new DeleteStatement(product);
                delete.Where.And(product.Categoryid, 1);
                // Category 1 held ids 1 and 2. After the delete, ids 3 to 6 remain.
                Assert.Equal(2, delete.Execute(db.Conn));
                Assert.Equal(new[] { 3L, 4L, 5L, 6L }, Select(db, product, product.Id, product.Id).Select(r => Convert.ToInt64(r[0])));
            }
        }

        [Fact]
        public void AnUpdateWithoutAssignmentsIsRejected()
        {
            UpdateStatement update = new UpdateStatement(new CategoryMeta());
            update.Where.And(new CategoryMeta().Id, 1);
            // The where clause is set but the SET list is empty. Rendering SQL with ToString
            // raises the InvalidOperationException before any connection is touched.
            Assert.Equal("Set list is empty.", Assert.Throws<InvalidOperationException>(() => update.ToString(DbmsType.SQLite)).Message);
        }

        /// <summary>Selects one column of all rows, ordered by another.</summary>
        private static DataRow[] Select(TestSchema db, IDbTable table, IDbColumn column, IDbColumn orderBy)
        {
            SelectStatement select = new SelectStatement(table, column);
            // The statement runs on the theory's own connection, so it sees the rows written
            // above.
            select.ConnectionProvider = db.Conn;
            select.OrderBy.Add(orderBy);
            // Execute returns a table whose rows are copied into an array, so callers can index
            // and count them.
            return select.Execute().Rows.Cast<DataRow>().ToArray();
        }
    }
}
