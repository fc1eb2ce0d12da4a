/*
 * Checks MySQL's form of an insert left without columns: the value given for ID is not rendered,
 * and empty parentheses stand for all defaults.
 */
using RentaRel.Core;
using RentaRel.Core.Tests.Metadata;
using Xunit;

namespace RentaRel.Core.Tests.Providers
{
    public class MySqlRenderTests
    {
        [Fact]
        public void AnInsertOfDefaultsOnlyIsWrittenAsMySqlReadsIt()
        {
            CategoryMeta category = new CategoryMeta();
            InsertStatement insert = new InsertStatement(category);
            insert.AddExpression(category.Id, 9);
            Assert.Equal("INSERT INTO `CATEGORY` () VALUES ()", insert.ToString(DbmsType.MySql));
        }
    }
}
