/*
 * Checks query rules through the SQL rendered for SQLite: empty search conditions add no WHERE,
 * relations must connect the tables of a select, and invalid operands fail with set messages.
 */
using System;
using RentaRel.Core;
using RentaRel.Core.Tests.Metadata;
using RentaRel.Core.Tests.Statements;
using Xunit;

namespace RentaRel.Core.Tests.Queries
{
    /// <summary>
    /// The rules that queries rest on, checked on the SQL that they render.
    /// </summary>
    public class QueryRuleTests
    {
        [Fact]
        public void EmptyConditionsRenderNothing()
        {
            CategoryMeta category = new CategoryMeta();
            SelectStatement select = new SelectStatement(category);
            // An empty condition added with And is dropped, and a null Having is allowed, so the
            // select renders with no WHERE.
            select.Where.And(new SearchCondition());
            select.Having = null;
            Assert.True(select.Where.IsEmpty);
            Assert.True(SearchCondition.IsNullOrEmpty(null));
            Assert.Equal("SELECT * FROM [CATEGORY]", select.ToString(DbmsType.SQLite));

            // Comparing with null renders IS NULL rather than = NULL, and the empty condition
            // added after it still adds nothing.
            select.Where.Or(category.Name, null);
            select.Where.And(new SearchCondition());
            Assert.Equal("SELECT * FROM [CATEGORY] WHERE [CATEGORY].[NAME] IS NULL", select.ToString(DbmsType.SQLite));
        }

        [Fact]
        public void TablesThatDoNotConnectAreRejected()
        {
            ProductMeta product = new ProductMeta();
            SelectStatement select = new SelectStatement(new TestTable(TestTable.Tag, null));
            select.Relations.Add(product.FK_Categoryid, true);
            // The connection check runs when the SQL is rendered, not when the relation is added;
            // here no table counts as connected.
            InvalidOperationException notConnected = Assert.Throws<InvalidOperationException>(() => select.ToString(DbmsType.SQLite));
            Assert.Equal("Not all tables are connected. These are connected: none", notConnected.Message);

            // Adding the same relation again throws at once, naming both of its tables.
            InvalidOperationException twice = Assert.Throws<InvalidOperationException>(() => select.Relations.Add(product.FK_Categoryid, false));
            Assert.Contains("CATEGORY and PRODUCT tables", twice.Message);
        }

        [Fact]
        public void InvalidOperandsAreRejectedWithTheirMessages()
        {
            ProductMeta product = new ProductMeta();
            // In needs at least one value, and none of them may be null.
            Assert.StartsWith("At least one value is required in the array.",
                Assert.Throws<ArgumentException>(() => PredicateFactory.In(product.Id, new int[0])).Message);
            Assert.StartsWith("Nulls are not allowed in values array.",
                Assert.Throws<ArgumentException>(() => PredicateFactory.In(product.Categoryid, new object[] { 1, null })).Message);
            Assert.StartsWith("ExistsPredicate accepts only subqueries.",
                Assert.Throws<ArgumentException>(() => PredicateFactory.Exists(null)).Message);
            // An int is not an accepted select item.
            Assert.StartsWith("Unsuported select item type.",
                Assert.Throws<ArgumentException>(() => new SelectStatement(product, 42)).Message);
            // An operator text outside the accepted set throws before any SQL is built.
            Assert.Throws<ArgumentOutOfRangeException>(() => PredicateFactory.Compare(product.Id, "= 1 OR 1 =", 2));
            // A phrase holding double quotes is refused as a term.
            Assert.StartsWith("Term is not valid.",
                Assert.Throws<ArgumentException>(() => PredicateFactory.Contains(product.Name, "say \"hi\"", ContainsTermType.Phrase)).Message);
        }
    }
}
