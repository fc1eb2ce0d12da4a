using System.Data;
using System.Linq;
using Northwind.BL;
using RentaRel.BusinessLayer;
using Xunit;

namespace Northwind.Tests
{
    /// <summary>
    /// Job 6: the search screens and lookups as a page builds them: a search field's value filters the active rows the
    /// actor may read, the display fields become the columns (with the parent's name joined in), a lookup shows one
    /// column, and the key column is shown only with the search-by-key permission.
    /// </summary>
    public class SearchTests
    {
        private readonly TestActor actor = TestActor.Editor("Categories", "Orders");

        [Fact]
        public void CategoriesAndOrdersSearchesReturnTheMatchingRows()
        {
            SearchEngine categories = (SearchEngine)new CategoriesSearch().CreateSearchEngine(actor);
            categories.SearchFields["CATEGORYNAME"].BeginValue = "Bev";
            DataTable found = categories.Search(null);
            Assert.Equal(new object[] { "Beverages" }, found.AsEnumerable().Select(row => row["CATEGORYNAME"]));

            SearchEngine orders = (SearchEngine)new OrdersSearch().CreateSearchEngine(actor);
            orders.SearchFields["SHIPNAME"].BeginValue = "Alfreds";
            found = orders.Search(null);
            DataRow order = Assert.Single(found.AsEnumerable());
            Assert.Equal("Berlin", order["SHIPCITY"]);
            Assert.Contains("Alfreds Futterkiste", order.ItemArray);
        }

        [Fact]
        public void ALookupShowsItsOneColumn()
        {
            ISearchEngine lookup = new CategoriesLookup().CreateSearchEngine(actor);
            Assert.Equal(new[] { "CATEGORYNAME" }, Shown(lookup));
            // The key comes along after the shown columns, to identify the row picked.
            DataTable found = lookup.Search(null);
            Assert.Equal(new[] { "CATEGORYNAME", "CATEGORYID" }, found.Columns.Cast<DataColumn>().Select(column => column.ColumnName));
            Assert.Contains("Condiments", found.AsEnumerable().Select(row => row[0]));
        }

        [Fact]
        public void TheKeyColumnIsShownOnlyWithTheSearchByKeyPermission()
        {
            TestActor keyViewer = new TestActor("Categories_Read", "Categories_ReadAll", "Categories_SearchByPk");
            Assert.Equal(new[] { "CATEGORYID", "CATEGORYNAME", "DESCRIPTION", "STATUS" }, Shown(new CategoriesSearch().CreateSearchEngine(keyViewer)));
            Assert.Equal(new[] { "CATEGORYNAME", "DESCRIPTION", "STATUS" }, Shown(new CategoriesSearch().CreateSearchEngine(actor)));
        }

        [Fact]
        public void AnActorWithoutTheReadPermissionFindsNothing()
        {
            SearchEngine categories = (SearchEngine)new CategoriesSearch().CreateSearchEngine(new TestActor());
            Assert.Empty(categories.Search(null).Rows);
        }

        private static string[] Shown(ISearchEngine engine)
        {
            return engine.DisplayFields.Cast<SearchField>().Select(field => field.BindingName).ToArray();
        }
    }
}
