/*
 * Runs each query test against PostgreSQL, SQLite, MySQL and Firebird, building SelectStatements
 * over ProductMeta and checking the rows against the sample data that TestSchema inserts. Each
 * test opens its own TestSchema, fills it, points every statement's ConnectionProvider at its
 * connection and executes, and the schema is disposed when the using block ends. The expected
 * values in the asserts are the same for every DBMS, so a provider that renders SQL or returns
 * types differently shows up as a failure.
 */
using System;
using System.Data;
using System.Linq;
using RentaRel.Core;
using RentaRel.Core.Tests.Metadata;
using RentaRel.Core.Tests.Statements;
using Xunit;

namespace RentaRel.Core.Tests.Queries
{
    /// <summary>
    /// The query job on each database: the same test bodies run on every DBMS of the theories.
    /// </summary>
    public class SelectTests
    {
        /// <summary>
        /// An AND-ed BETWEEN combined with an OR group: of ids 2 to 6, the test expects only Chang
        /// (id 2) and Aniseed Syrup (id 3), and ordering by name puts Aniseed Syrup first.
        /// </summary>
        [Theory]
        [InlineData(DbmsType.PostgreSql)]
        [InlineData(DbmsType.SQLite)]
        [InlineData(DbmsType.MySql)]
        [InlineData(DbmsType.Firebird)]
        public void WhereOrderByAndTopSelectTheRowsTheDataHolds(DbmsType dbms)
        {
            using (TestSchema db = new TestSchema(dbms))
            {
                db.InsertSampleData();
                ProductMeta product = new ProductMeta();
                SelectStatement select = new SelectStatement(product, product.Id, product.Name);
                select.ConnectionProvider = db.Conn;
                // ID BETWEEN 2 AND 6 AND (CATEGORYID IN (1, 3) OR NAME = 'Aniseed Syrup')
                select.Where.And(PredicateFactory.Between(product.Id, 2, 6));
                // The OR is built as a condition of its own and then AND-ed in as one unit, so the
                // test expects it to stay grouped under the BETWEEN.
                SearchCondition categoryOrName = PredicateFactory.In(product.Categoryid, new[] { 1, 3 });
                categoryOrName.Or(PredicateFactory.Compare(product.Name, "=", "Aniseed Syrup"));
                select.Where.And(categoryOrName);
                select.OrderBy.Add(product.Name);

                DataTable rows = select.Execute();
                // The result table takes the name of the queried table.
                Assert.Equal("PRODUCT", rows.TableName);
                Assert.Equal(new[] { "Aniseed Syrup", "Chang" }, rows.Rows.Cast<DataRow>().Select(r => (string)r["NAME"]));
                // Convert.ToInt64 lets one expected array match whatever integer type each
                // provider returns for ID.
                Assert.Equal(new[] { 3L, 2L }, rows.Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r["ID"])));
                // The string compared with NAME must not appear in the command text, so the value
                // has to reach the database as a parameter.
                Assert.DoesNotContain("Aniseed", select.LastExecutedCommandInfo.CommandText);

                // With the same ordering, Top = 1 keeps only the first row by name.
                select.Top = 1;
                Assert.Equal("Aniseed Syrup", Assert.Single(select.Execute().Rows.Cast<DataRow>())["NAME"]);
            }
        }

        [Theory]
        [InlineData(DbmsType.PostgreSql)]
        [InlineData(DbmsType.SQLite)]
        [InlineData(DbmsType.MySql)]
        [InlineData(DbmsType.Firebird)]
        public void DistinctGroupByHavingAndAggregatesSummarizeTheRows(DbmsType dbms)
        {
            using (TestSchema db = new TestSchema(dbms))
            {
                db.InsertSampleData();
                ProductMeta product = new ProductMeta();

                // Distinct over CATEGORYID, with the <> null comparison expected to drop null
                // categories, gives 1 and 2, and only 1 once Top limits it.
                SelectStatement distinct = new SelectStatement(product, product.Categoryid) { Distinct = true };
                distinct.ConnectionProvider = db.Conn;
                distinct.Where = PredicateFactory.Compare(product.Categoryid, "<>", null);
                distinct.OrderBy.Add(product.Categoryid);
                Assert.Equal(new[] { 1L, 2L }, distinct.Execute().Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r[0])));
                distinct.Top = 1;
                Assert.Equal(new[] { 1L }, distinct.Execute().Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r[0])));

                // Groups by category and keeps groups of more than two rows, so only category 2,
                // with three products, qualifies.
                SelectStatement groups = new SelectStatement(product, product.Categoryid, AggregateFunctionFactory.Count("N"));
                groups.ConnectionProvider = db.Conn;
                groups.GroupBy.Fields.Add(product.Categoryid);
                groups.Having = PredicateFactory.Compare(AggregateFunctionFactory.Count(null), ">", 2);
                DataRow group = Assert.Single(groups.Execute().Rows.Cast<DataRow>());
                Assert.Equal(2L, Convert.ToInt64(group["CATEGORYID"]));
                Assert.Equal(3L, Convert.ToInt64(group["N"]));

                // Aggregates over category 2 only: count 3, sum 12, min 3 and max 5, which
                // together mean the ids 3, 4 and 5.
                SelectStatement totals = new SelectStatement(product, AggregateFunctionFactory.Count("N"),
                    AggregateFunctionFactory.Sum(product.Id, false, "S"), AggregateFunctionFactory.Min(product.Id, "LO"), AggregateFunctionFactory.Max(product.Id, "HI"));
                totals.ConnectionProvider = db.Conn;
                totals.Where.And(product.Categoryid, 2);
                DataRow total = Assert.Single(totals.Execute().Rows.Cast<DataRow>());
                Assert.Equal(new[] { 3L, 12L, 3L, 5L }, new[] { "N", "S", "LO", "HI" }.Select(alias => Convert.ToInt64(total[alias])));
            }
        }

        [Theory]
        [InlineData(DbmsType.PostgreSql)]
        [InlineData(DbmsType.SQLite)]
        [InlineData(DbmsType.MySql)]
        [InlineData(DbmsType.Firebird)]
        public void RelationBucketJoinsTheParentTable(DbmsType dbms)
        {
            using (TestSchema db = new TestSchema(dbms))
            {
                db.InsertSampleData();
                // The parent under the alias "cat", with its column aliases prefixed by it.
                DbRelation productToCategory = new ProductMeta().FK_Categoryid.Clone(null, false, "cat", true);
                // The child of the cloned relation is the product table, which serves as the FROM
                // table so that the relation joins the parent onto it.
                IDbTable product = productToCategory.Child;
                IDbColumn categoryName = productToCategory.Parent.Columns.GetByColumnName("NAME");
                Assert.Equal("cat_NAME", categoryName.Alias);

                SelectStatement inner = new SelectStatement(product, product.Columns.GetByColumnName("NAME"), categoryName);
                inner.ConnectionProvider = db.Conn;
                // With the flag false, and with the NAME filter, the test expects only the three
                // Condiments products.
                inner.Relations.Add(productToCategory, false);
                inner.Where.And(categoryName, "Condiments");
                inner.OrderBy.Add(product.Columns.GetByColumnName("NAME"));
                Assert.Equal(new[] { "Aniseed Syrup", "Chef Anton's Cajun Seasoning", "Grandma's Boysenberry Spread" },
                    inner.Execute().Rows.Cast<DataRow>().Select(r => (string)r["NAME"]));

                SelectStatement outer = new SelectStatement(product, product.Columns.GetByColumnName("NAME"), categoryName);
                outer.ConnectionProvider = db.Conn;
                // With the flag true the test expects all six products, and the one named Orphan
                // has no category, so its cat_NAME is DBNull.
                outer.Relations.Add(productToCategory, true);
                DataTable all = outer.Execute();
                Assert.Equal(6, all.Rows.Count);
                Assert.Equal(DBNull.Value, all.Select("NAME = 'Orphan'").Single()["cat_NAME"]);
            }
        }
    }
}
