/*
 * Runs the search engines of three read-only views and two stored procedures against Northwind's
 * sample data, checking figures for order 1 and for Chai's 1997 sales.
 */
using System.Data;
using System.Linq;
using Northwind.BL;
using Northwind.ORM;
using RentaRel.BusinessLayer;
using Xunit;

namespace Northwind.Tests
{
    /// <summary>
    /// Job 8: the searches over the read-only views, and the stored procedures of SP, which reach PostgreSQL's
    /// set-returning functions without the result cursor argument that only Oracle takes.
    /// </summary>
    public class ViewAndProcedureTests
    {
        /// <summary>
        /// This actor holds no permissions at all, yet the view searches are expected to return
        /// rows.
        /// </summary>
        private readonly TestActor actor = new TestActor();

        [Fact]
        public void ViewSearchesReturnTheirRows()
        {
            DataTable subtotals = new OrderSubtotalsSearch().CreateSearchEngine(actor).Search(null);
            // ORDERID comes back as a decimal, hence the 1m in the comparison and the decimal
            // SUBTOTAL.
            Assert.Equal(306m, subtotals.AsEnumerable().Single(row => (decimal)row["ORDERID"] == 1m)["SUBTOTAL"]);

            SearchEngine sales = (SearchEngine)new ProductSalesFor1997Search().CreateSearchEngine(actor);
            sales.SearchFields["PRODUCTNAME"].BeginValue = "Chai";
            DataRow chai = Assert.Single(sales.Search(null).AsEnumerable());
            Assert.Equal("Beverages", chai["CATEGORYNAME"]);
            Assert.Equal(216m, chai["PRODUCTSALES"]);

            DataTable categorySales = new CategorySalesFor1997Search().CreateSearchEngine(actor).Search(null);
            Assert.Equal(216m, categorySales.AsEnumerable().Single(row => (string)row["CATEGORYNAME"] == "Beverages")["CATEGORYSALES"]);
        }

        [Fact]
        public void StoredProceduresReturnTheirRows()
        {
            DataTable expensive = SP.TenMostExpensiveProducts().ResultSets.Tables[0];
            Assert.Equal("Chef Anton's Cajun Seasoning", expensive.Rows[0][0]);

            // The procedure's columns come back in lower case, unlike the views' upper-case column
            // names.
            DataTable lines = SP.Custordersdetail(1).ResultSets.Tables[0];
            Assert.Equal(new object[] { "Chai", "Aniseed Syrup" }, lines.AsEnumerable().Select(row => row["productname"]));
            Assert.Equal(90m, lines.Rows[1]["extendedprice"]);
        }
    }
}
