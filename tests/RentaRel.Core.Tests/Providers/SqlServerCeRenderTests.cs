/*
 * Checks the SQL Server Compact SQL of a limited, sorted select and of inserts into CATEGORY,
 * whose ID the database fills.
 */
using System.Text;
using RentaRel.Core;
using RentaRel.Core.Tests.Metadata;
using Xunit;

namespace RentaRel.Core.Tests.Providers
{
    /// <summary>
    /// SQL Server Compact has no engine here: the SQL that its provider renders is checked instead.
    /// </summary>
    public class SqlServerCeRenderTests
    {
        [Fact]
        public void RowLimitIsTop()
        {
            DbmsType dbms = DbmsType.SqlServerCe;
            // The connection string names a file, but the test only asks the provider for its
            // DBMS.
            using (IConnectionProvider conn = ConnectionProviderFactory.CreateConnectionProvider(dbms, "Data Source=rentarel.sdf"))
                Assert.Equal(dbms, conn.DBMS);

            ProductMeta product = new ProductMeta();
            SelectStatement select = new SelectStatement(product, product.Id, product.Name);
            select.Top = 5;
            select.Where.And(product.Categoryid, 2);
            select.OrderBy.Add(product.Name);
            // TOP 5 sits in the SELECT list and limits the sorted result, so, unlike Oracle, no
            // subquery is needed.
            Assert.Equal("SELECT TOP 5 [PRODUCT].[ID] AS [ID], [PRODUCT].[NAME] AS [NAME] FROM [PRODUCT]"
                + " WHERE [PRODUCT].[CATEGORYID] = @PRODUCT_CATEGORYID ORDER BY [PRODUCT].[NAME]", select.ToString(dbms));
        }

        [Fact]
        public void InsertLeavesTheIdentityColumnToTheDatabase()
        {
            CategoryMeta category = new CategoryMeta();
            InsertStatement insert = new InsertStatement(category);
            insert.AddExpression(category.Id, 9);
            // The value 9 for ID is dropped; with no column left, the insert becomes DEFAULT
            // VALUES.
            Assert.Equal("INSERT INTO [CATEGORY] DEFAULT VALUES", insert.ToString(DbmsType.SqlServerCe35));

            insert.AddExpression(category.Name, "Beverages");
            DbParameterCollection parameters = new DbParameterCollection();
            StringBuilder sql = new StringBuilder();
            insert.Render(DbmsType.SqlServerCe35, sql, parameters);
            // Once NAME has a value, only NAME is listed, and its single parameter carries
            // Beverages.
            Assert.Equal("INSERT INTO [CATEGORY] ([NAME]) VALUES (@CATEGORY_NAME)", sql.ToString());
            Assert.Equal("Beverages", Assert.Single(parameters).Value);
        }
    }
}
