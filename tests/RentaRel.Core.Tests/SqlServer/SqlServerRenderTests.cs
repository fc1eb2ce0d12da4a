/*
 * Checks, without any SQL Server, the exact SQL text and parameter values that the SQL Server
 * renderers produce for statements built over the test metadata. Parameters collect in render
 * order, named from table and column and suffixed on repeats. The tree tests build the SQL Server
 * executor's private recursive statement through reflection and render it the same way.
 */
using System;
using System.Reflection;
using System.Text;
using RentaRel.Core;
using RentaRel.Core.Tests.Metadata;
using RentaRel.Core.Tests.Trees;
using Xunit;

namespace RentaRel.Core.Tests.SqlServer
{
    /// <summary>
    /// SQL Server has no server here: the SQL that its component set renders is checked instead.
    /// </summary>
    public class SqlServerRenderTests
    {
        [Fact]
        public void RowLimitIsTop()
        {
            DbmsType dbms = DbmsType.SqlServer2008;
            // Creating the provider does not open it, so the connection string never reaches a
            // server.
            using (IConnectionProvider conn = ConnectionProviderFactory.CreateConnectionProvider(dbms, "Server=localhost;Database=rentarel;Integrated Security=true"))
            {
                Assert.Equal(dbms, conn.DBMS);
                Assert.False(conn.IsOpen);
            }

            ProductMeta product = new ProductMeta();
            SelectStatement select = new SelectStatement(product, product.Id, product.Name);
            select.Top = 5;
            // The value 2 is not written into the SQL; it becomes the parameter
            // @PRODUCT_CATEGORYID, named from table and column.
            select.Where.And(product.Categoryid, 2);
            select.OrderBy.Add(product.Name);
            Assert.Equal("SELECT TOP 5 [PRODUCT].[ID] AS [ID], [PRODUCT].[NAME] AS [NAME] FROM [PRODUCT]"
                + " WHERE [PRODUCT].[CATEGORYID] = @PRODUCT_CATEGORYID ORDER BY [PRODUCT].[NAME]", select.ToString(dbms));
        }

        [Fact]
        public void InsertReadsTheIdentityBackOnlyWhenTheTableHasOne()
        {
            CategoryMeta category = new CategoryMeta();
            InsertStatement insert = new InsertStatement(category);
            // The value 9 set for ID does not appear: with no other column set, the insert renders
            // as DEFAULT VALUES followed by SCOPE_IDENTITY() to read the new key.
            insert.AddExpression(category.Id, 9);
            Assert.Equal("INSERT INTO [CATEGORY] DEFAULT VALUES; SELECT SCOPE_IDENTITY()", insert.ToString(DbmsType.SqlServer2008));

            insert.AddExpression(category.Name, "Beverages");
            DbParameterCollection parameters = new DbParameterCollection();
            StringBuilder sql = new StringBuilder();
            insert.Render(DbmsType.SqlServer2008, sql, parameters);
            Assert.Equal("INSERT INTO [CATEGORY] ([NAME]) VALUES (@CATEGORY_NAME); SELECT SCOPE_IDENTITY()", sql.ToString());
            Assert.Equal("Beverages", Assert.Single(parameters).Value);

            // NodeMeta's ID is configured without the auto-increment flag, so its given value 1 is
            // inserted and no SCOPE_IDENTITY() follows.
            NodeMeta node = new NodeMeta();
            InsertStatement keyGiven = new InsertStatement(node);
            keyGiven.AddExpression(node.Id, 1);
            Assert.Equal("INSERT INTO [" + NodeMeta.TestTableName + "] ([ID]) VALUES (@" + NodeMeta.TestTableName + "_ID)", keyGiven.ToString(DbmsType.SqlServer2005));
        }

        [Fact]
        public void ContainsIsAFullTextPredicate()
        {
            ProductMeta product = new ProductMeta();
            SelectStatement select = new SelectStatement(product, product.Id);
            // PrefixTerm turns klima into a quoted term with a trailing asterisk, and Phrase
            // quotes air con as is; the second parameter on NAME gets the suffix _1.
            select.Where.And(PredicateFactory.Contains(product.Name, "klima", ContainsTermType.PrefixTerm));
            select.Where.Or(PredicateFactory.Contains(product.Name, "air con", ContainsTermType.Phrase));

            DbParameterCollection parameters = new DbParameterCollection();
            StringBuilder sql = new StringBuilder();
            select.Render(DbmsType.SqlServer2008, sql, parameters);
            Assert.Equal("SELECT [PRODUCT].[ID] AS [ID] FROM [PRODUCT] WHERE ((CONTAINS([PRODUCT].[NAME], @PRODUCT_NAME)))"
                + " OR ((CONTAINS([PRODUCT].[NAME], @PRODUCT_NAME_1)))", sql.ToString());
            Assert.Equal(new object[] { "\"klima*\"", "\"air con\"" }, new object[] { parameters[0].Value, parameters[1].Value });
        }

        [Fact]
        public void TreeSelectIsARecursiveCommonTableExpression()
        {
            NodeMeta node = new NodeMeta();
            DbParameterCollection parameters = new DbParameterCollection();
            string sql = RenderTreeSelect(node, PredicateFactory.Compare(node.Amount, ">", 5), parameters);

            string t = "[" + NodeMeta.TestTableName + "]";
            // The anchor selects node 1 at level 0, and the recursive part adds 1 per step by
            // joining children whose PARENTID equals a hierarchy row's ID. The outer select keeps
            // rows whose ID is in the hierarchy between the two level parameters, ANDed with the
            // leaf filter.
            Assert.Equal("WITH [hierarchy]([level], [ID]) AS ( SELECT 0 AS level, " + t + ".[ID] AS [ID] FROM " + t + " WHERE " + t + ".[ID] = @" + NodeMeta.TestTableName + "_ID"
                + " UNION ALL SELECT (level + 1) AS level, " + t + ".[ID] AS [ID] FROM " + t + " INNER JOIN [hierarchy] [superriors] ON [superriors].[ID] = " + t + ".[PARENTID] ) "
                + "SELECT " + t + ".[ID] AS [ID], " + t + ".[NAME] AS [NAME] FROM " + t + " WHERE EXISTS (SELECT [hierarchy].[ID] AS [ID] FROM [hierarchy]"
                + " WHERE ([hierarchy].[ID] = " + t + ".[ID]) AND ([hierarchy].[level] BETWEEN @hierarchy_level AND @hierarchy_level_2))"
                + " AND (" + t + ".[AMOUNT] > @" + NodeMeta.TestTableName + "_AMOUNT)", sql);
            // Parameters in render order: root key 1, begin level 1, end level 3, and the filter's
            // 5.
            Assert.Equal(new object[] { 1, 1, 3, 5 }, new object[] { parameters[0].Value, parameters[1].Value, parameters[2].Value, parameters[3].Value });
        }

        [Fact]
        public void ATableAliasedLikeTheSuperiorsGetsAnotherSuperiorsAlias()
        {
            // An alias equal to the join alias superriors would make the join ambiguous, so the
            // join alias gets a fixed suffix.
            string sql = RenderTreeSelect(new NodeMeta("superriors"), null, new DbParameterCollection());

            Assert.Contains(" INNER JOIN [hierarchy] [superriors_D8CE1568EF4D439091DB4F188EB169A9] ON [superriors_D8CE1568EF4D439091DB4F188EB169A9].[ID] = [superriors].[PARENTID]", sql);
        }

        /// <summary>
        /// The executor's statement is private: it is built here as SelectTree builds it, for levels 1 to 3 below
        /// node 1, and rendered without a server.
        /// </summary>
        private static string RenderTreeSelect(NodeMeta node, SearchCondition leafFilter, DbParameterCollection parameters)
        {
            NodeEntity root = new NodeEntity(node, 1);
            // The true argument makes GetType throw if the executor type is not found, instead of
            // returning null.
            Type executor = typeof(DbmsType).Assembly.GetType("RentaRel.Core.SqlServer.SqlServerRecursiveCteExecutor", true);
            Type statementType = executor.GetNestedType("RecursiveStatement", BindingFlags.NonPublic);
            SqlStatementBase cte = (SqlStatementBase)Activator.CreateInstance(statementType, root, node.FK_Parentid);
            SelectStatement select = new SelectStatement(node, node.Id, node.Name);
            // CreateWhere is given root, the CTE, the leaf filter and levels 1 to 3; its result
            // references the CTE, which is why the CTE is built before the select it will hold.
            select.Where = (SearchCondition)executor.GetMethod("CreateWhere", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { root, cte, leafFilter, 1, 3 });
            statementType.GetProperty("Select").SetValue(cte, select);

            StringBuilder sql = new StringBuilder();
            cte.Render(DbmsType.SqlServer2008, sql, parameters);
            return sql.ToString();
        }

        [Fact]
        public void ConnectionStringIsRequired()
        {
            // StartsWith is used because ArgumentNullException adds the parameter name to the
            // message.
            ArgumentNullException e = Assert.Throws<ArgumentNullException>(() => ConnectionProviderFactory.CreateConnectionProvider(DbmsType.SqlServer2008, null));
            Assert.StartsWith("Connection string may not be null.", e.Message);
        }
    }
}
