/*
 * Checks the Oracle SQL that SelectStatement and InsertStatement render: row limits through
 * ROWNUM, key values from a column's sequence, CONTAINS on text, and quoting of aliases. The
 * static constructor lets the provider set itself up while ContainsPredicateEnabled is on.
 */
using System.Text;
using RentaRel.Core;
using RentaRel.Core.Tests.Metadata;
using Xunit;

namespace RentaRel.Core.Tests.Providers
{
    /// <summary>
    /// Oracle has no server here: the SQL that its provider renders is checked instead.
    /// </summary>
    public class OracleRenderTests
    {
        static OracleRenderTests()
        {
            // The provider reads the setting once, when its components are first needed.
            bool enabled = Settings.ContainsPredicateEnabled;
            Settings.ContainsPredicateEnabled = true;
            try
            {
                // Rendering once for Oracle9i makes the provider read the setting now, so the
                // CONTAINS test below finds it on.
                new SelectStatement(new CategoryMeta()).ToString(DbmsType.Oracle9i);
            }
            finally
            {
                // Restoring the setting in finally gives later code the earlier value even if
                // rendering throws.
                Settings.ContainsPredicateEnabled = enabled;
            }
        }

        [Fact]
        public void RowLimitIsAConditionOnRownumAndSortedRowsAreLimitedAfterSorting()
        {
            DbmsType dbms = DbmsType.Oracle10plus;
            // Only checks that the factory maps Oracle10plus to a provider reporting that DBMS.
            using (IConnectionProvider conn = ConnectionProviderFactory.CreateConnectionProvider(dbms, "Data Source=localhost/XE"))
                Assert.Equal(dbms, conn.DBMS);

            ProductMeta product = new ProductMeta();
            SelectStatement select = new SelectStatement(product, product.Id, product.Name);
            select.Top = 5;
            select.Where.And(product.Categoryid, 2);
            // Without ORDER BY, the limit joins the WHERE clause as ROWNUM <= 5, ahead of the
            // parenthesized condition.
            Assert.Equal("SELECT PRODUCT.ID AS ID, PRODUCT.NAME AS NAME FROM PRODUCT WHERE ROWNUM <= 5 AND (PRODUCT.CATEGORYID = :PRODUCT_CATEGORYID)",
                select.ToString(dbms));

            select.OrderBy.Add(product.Name);
            // Oracle numbers rows before it sorts them, so the sorted query is wrapped in a
            // subquery and ROWNUM is applied outside it.
            Assert.Equal("SELECT * FROM (SELECT PRODUCT.ID AS ID, PRODUCT.NAME AS NAME FROM PRODUCT WHERE PRODUCT.CATEGORYID = :PRODUCT_CATEGORYID"
                + " ORDER BY PRODUCT.NAME) subquery WHERE ROWNUM <= 5", select.ToString(dbms));

            // Distinct rows, too, are limited after they are made distinct.
            SelectStatement names = new SelectStatement(product, product.Name);
            names.Distinct = true;
            names.Top = 5;
            Assert.Equal("SELECT * FROM (SELECT DISTINCT PRODUCT.NAME AS NAME FROM PRODUCT) subquery WHERE ROWNUM <= 5", names.ToString(dbms));
        }

        [Fact]
        public void InsertTakesTheKeyFromTheSequenceOfTheColumn()
        {
            EmployeeMeta employee = new EmployeeMeta();
            InsertStatement insert = new InsertStatement(employee);
            insert.AddExpression(employee.Name, "Ann");
            DbParameterCollection parameters = new DbParameterCollection();
            StringBuilder sql = new StringBuilder();
            insert.Render(DbmsType.Oracle10plus, sql, parameters);

            // No value was given for ID, yet it is rendered last from EMPLOYEE_SEQ.nextval. Only
            // NAME becomes a parameter.
            Assert.Equal("INSERT INTO EMPLOYEE (NAME, ID) VALUES (:EMPLOYEE_NAME, EMPLOYEE_SEQ.nextval)", sql.ToString());
            Assert.Equal("Ann", Assert.Single(parameters).Value);
        }

        [Fact]
        public void ContainsIsOracleTextAndAnAliasStartingWithADigitIsQuoted()
        {
            ProductMeta product = new ProductMeta();
            SelectStatement select = new SelectStatement(product, product.Id);
            select.Where = PredicateFactory.Contains(product.Name, "Syrup", ContainsTermType.PrefixTerm);
            DbParameterCollection parameters = new DbParameterCollection();
            StringBuilder sql = new StringBuilder();
            select.Render(DbmsType.Oracle9i, sql, parameters);
            Assert.Equal("SELECT PRODUCT.ID AS ID FROM PRODUCT WHERE (CONTAINS(PRODUCT.NAME, :PRODUCT_NAME))", sql.ToString());
            // The prefix term becomes the quoted text with a trailing %, sent as one parameter.
            Assert.Equal("\"Syrup%\"", Assert.Single(parameters).Value);

            // An alias starting with a digit is quoted; p2, starting with a letter, is not.
            Assert.Equal("SELECT * FROM PRODUCT \"2nd\"", new SelectStatement(new ProductMeta("2nd")).ToString(DbmsType.Oracle9i));
            Assert.Equal("SELECT * FROM PRODUCT p2", new SelectStatement(new ProductMeta("p2")).ToString(DbmsType.Oracle9i));
        }
    }
}
