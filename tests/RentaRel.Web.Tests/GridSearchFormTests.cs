/*
 * Runs the grid, search and form pages of the example site over HTTP, through a `Browser` pointed
 * at the shared `HostFixture` server. Each test that needs rows creates them with `ExampleDb`,
 * checks the pages and then the database, and removes the rows in a finally block so a failed
 * assertion leaves nothing behind. The helpers at the end pull control names and postback targets
 * out of the last response's HTML. Each post can then name the generated fields and links instead
 * of fixed ids.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Web;
using Xunit;

namespace RentaRel.Web.Tests
{
    /// <summary>
    /// 010's grid, search and entity-form jobs in the example site, served by WebHost and driven over HTTP: an order's
    /// lines edited in a BoundDataGrid, the search filter and its results over categories and orders,
    /// the category form and the product form's category lookup on BusinessObjectUserControlBase.
    /// </summary>
    [Collection(ExampleSite.Name)]
    public class GridSearchFormTests
    {
        /// <summary>
        /// Shared through the xUnit collection, so every test here talks to the same server
        /// process.
        /// </summary>
        private readonly HostFixture host;

        public GridSearchFormTests(HostFixture host)
        {
            this.host = host;
        }

        private Browser SignIn()
        {
            // The culture in the query is what later checks expect: en-US dates such as 3/3/year
            // and decimals such as 4.5.
            Browser browser = new Browser(host.BaseUrl);
            browser.Get("Default.aspx?user=admin&culture=en-US");
            return browser;
        }

        [Fact]
        public void OrderLinesAreEditedInsertedRemovedAndRejectedInTheGridAndSavedWithTheOrder()
        {
            // The page's Total checks track this order: 12 at first, 27 once the first line's
            // column 2 is 20, and 20 after the second line is removed.
            int id = ExampleDb.AddOrder(new DateTime(2001, 1, 1), 1, 5, 2, 7);
            try
            {
                Browser browser = SignIn();
                string url = "OrderDetails.aspx?Orderid=" + id;
                browser.Get(url);
                Assert.Contains(">Total: 12<", browser.Html);

                // Posting the grid's field with "0" picks the first row; after Edit, its controls
                // render enabled, which is what `Editable` looks for.
                browser.Post(url, new Dictionary<string, string> { { "grdDetails", "0" }, { "btnEdit", "Edit" } });
                // "abc" in column 2 is refused: the error span follows the input of the first grid
                // row, and Total is not changed.
                browser.Post(url, new Dictionary<string, string> { { Editable(browser, 2), "abc" }, { "btnAccept", "Accept" } });
                Assert.Matches("name=\"grdDetails\\$ctl01\\$ctl02\" /><br /><span style=\"color:Red;\">Quantity - value must be a whole number.</span>", browser.Html);
                // A whole number is accepted, and Total moves from 12 to 27.
                browser.Post(url, new Dictionary<string, string> { { Editable(browser, 2), "20" }, { "btnAccept", "Accept" } });
                Assert.Contains(">Total: 27<", browser.Html);

                browser.Post(url, new Dictionary<string, string> { { "grdDetails", "0" }, { "btnEdit", "Edit" } });
                // Reject drops the pending 99: no row is in edit any more, so `Editable` finds
                // nothing, and Total stays 27.
                browser.Post(url, new Dictionary<string, string> { { Editable(browser, 2), "99" }, { "btnReject", "Reject" } });
                Assert.Null(Editable(browser, 2));
                Assert.Contains(">Total: 27<", browser.Html);

                // Removing the second row leaves only the first line's 20 in Total.
                browser.Post(url, new Dictionary<string, string> { { "grdDetails", "1" }, { "btnRemove", "Remove" } });
                Assert.Contains(">Total: 20<", browser.Html);
                // Two inserts give two new editable rows; `Editable`'s row argument picks the
                // first or second of them.
                browser.Post(url, new Dictionary<string, string> { { "btnInsert", "Insert" } });
                browser.Post(url, new Dictionary<string, string> { { "btnInsert", "Insert" } });
                // Column 0 and column 2 of the new rows become the product and quantity seen in
                // the database check: 3:3 and 4:2.
                browser.Post(url, new Dictionary<string, string>
                {
                    { Editable(browser, 0), "3" }, { Editable(browser, 1), "4.5" }, { Editable(browser, 2), "3" }, { Editable(browser, 3), "0" },
                    { Editable(browser, 0, 1), "4" }, { Editable(browser, 1, 1), "2" }, { Editable(browser, 2, 1), "2" }, { Editable(browser, 3, 1), "0" },
                    { "btnSave", "Save" }
                });
                Assert.Contains("Data successfully saved.", browser.Html);
                // Only lines with status 1 are compared; the removed line's product 2 is absent,
                // and product 1 keeps the edited 20.
                Assert.Equal(new[] { "1:20", "3:3", "4:2" }, ExampleDb.Column("SELECT \"PRODUCTID\" || ':' || \"QUANTITY\" FROM \"ORDER_DETAILS\" WHERE \"ORDERID\" = @p0 AND \"STATUS\" = 1 ORDER BY \"PRODUCTID\"", id));
            }
            finally
            {
                // Runs even when an assertion fails, so the order and its lines do not outlive the
                // test.
                ExampleDb.DeleteOrder(id);
            }
        }

        [Fact]
        public void SearchFiltersByTextAnyWordAndDateIntervalResetsAndSortsAndPagesTheRowsOfTheDatabase()
        {
            // A random prefix keeps these categories apart from every other row, so the text
            // filter matches exactly the three added here.
            string prefix = "S" + Guid.NewGuid().ToString("N").Substring(0, 10);
            int[] categories = { ExampleDb.AddCategory(prefix + "-alpha", "a"), ExampleDb.AddCategory(prefix + "-beta", "b"), ExampleDb.AddCategory(prefix + "-gamma", "c") };
            // `Next(700)` gives a year from 2200 to 2899, so the date interval is unlikely to
            // catch orders other than these two.
            int year = 2200 + new Random().Next(700);
            int[] orders = { ExampleDb.AddOrder(new DateTime(year, 3, 3)), ExampleDb.AddOrder(new DateTime(year, 9, 9)) };
            try
            {
                Browser browser = SignIn();
                browser.Get("Search.aspx");
                // The text filter matches names that begin with the prefix, as the LIKE prefix%
                // queries below show, so three records are found.
                browser.Post("Search.aspx", new Dictionary<string, string> { { "filter$Txt_CATEGORYNAME", prefix }, { Button(browser, "Search"), "Search" } });
                Assert.Contains(">3 records<", browser.Html);
                // The first click on the header sorts by name ascending; the first page then shows
                // the first two names of the database order.
                browser.Post("Search.aspx", new Dictionary<string, string> { { "__EVENTTARGET", SortLink(browser, "Category name") }, { "__EVENTARGUMENT", "" } });
                string[] byName = ExampleDb.Column("SELECT \"CATEGORYNAME\" FROM \"CATEGORIES\" WHERE \"CATEGORYNAME\" LIKE @p0 AND \"STATUS\" = 1 ORDER BY 1", prefix + "%");
                Assert.Equal(new[] { byName[0], byName[1] }, Names(browser, prefix));
                // The next page holds the remaining third name, so the results page in twos.
                browser.Post("Search.aspx", new Dictionary<string, string> { { "__EVENTTARGET", NextPageLink(browser) }, { "__EVENTARGUMENT", "" } });
                Assert.Equal(new[] { byName[2] }, Names(browser, prefix));
                // A second click reverses the order to gamma, beta, alpha while staying on page
                // two, which now holds only the first name.
                browser.Post("Search.aspx", new Dictionary<string, string> { { "__EVENTTARGET", SortLink(browser, "Category name") }, { "__EVENTARGUMENT", "" } });
                Assert.Equal(new[] { byName[0] }, Names(browser, prefix));

                // With AnyWord on, each word is matched on its own and the matches are joined with
                // OR. The expected DESC order shows that the earlier descending sort carries over
                // to the new search.
                browser.Post("Search.aspx", new Dictionary<string, string>
                {
                    { "filter$Txt_CATEGORYNAME", prefix + "-alpha " + prefix + "-gamma" }, { "filter$AnyWord_CATEGORYNAME", "on" }, { Button(browser, "Search"), "Search" }
                });
                Assert.Equal(ExampleDb.Column("SELECT \"CATEGORYNAME\" FROM \"CATEGORIES\" WHERE (\"CATEGORYNAME\" LIKE @p0 OR \"CATEGORYNAME\" LIKE @p1) AND \"STATUS\" = 1 ORDER BY 1 DESC",
                    prefix + "-alpha%", prefix + "-gamma%"), Names(browser, prefix));
                // Reset empties the filter box and searches the whole table again, so the count
                // now includes the three added rows.
                browser.Post("Search.aspx", new Dictionary<string, string> { { Button(browser, "Reset"), "Reset" } });
                Assert.DoesNotContain("value=\"" + prefix, browser.Html);
                Assert.True(int.Parse(Regex.Match(browser.Html, ">(\\d+) records<").Groups[1].Value) >= 6);

                // The Orders engine is picked by the query string. The start and end dates are
                // posted in en-US month/day form, together with the end value's check box.
                browser.Get("Search.aspx?engine=Orders");
                browser.Post("Search.aspx?engine=Orders", new Dictionary<string, string>
                {
                    { "filter$Calendar_ORDERDATE$txt", "1/1/" + year }, { "filter$Calendar_ORDERDATE_EndValue$txt", "6/30/" + year },
                    { "filter$IsValid_ORDERDATE_EndValue", "on" }, { Button(browser, "Search"), "Search" }
                });
                // The database agrees that only the March order falls in January to June; the
                // September order is left out.
                Assert.Equal(new[] { orders[0].ToString() }, ExampleDb.Column("SELECT \"ORDERID\" FROM \"ORDERS\" WHERE \"ORDERDATE\" BETWEEN @p0 AND @p1 AND \"STATUS\" = 1",
                    new DateTime(year, 1, 1), new DateTime(year, 6, 30)));
                Assert.Contains(">1 records<", browser.Html);
                // The order date renders as the en-US short date 3/3/year.
                Assert.Contains("<td>" + orders[0] + "</td><td>3/3/" + year + "</td>", browser.Html);
            }
            finally
            {
                // Deletes every created row, whatever the test reached.
                foreach (int id in categories)
                    ExampleDb.DeleteCategory(id);
                foreach (int id in orders)
                    ExampleDb.DeleteOrder(id);
            }
        }

        [Fact]
        public void CategoryFormShowsSavesRefusesAnEmptyNameAndDeactivates()
        {
            // A unique name, so the header and database checks cannot match another category.
            string name = "Cat " + Guid.NewGuid().ToString("N").Substring(0, 20);
            int id = ExampleDb.AddCategory(name, "form");
            try
            {
                // The form page as a new session's first request: the session's default user is signed in.
                Browser browser = new Browser(host.BaseUrl);
                // Both the caption with its asterisk and the id are checked as rendered in the
                // form's header and id cell.
                string url = "CategoryForm.aspx?Categoryid=" + id;
                browser.Get(url);
                Assert.Contains("<span id=\"category_lblHeader\">" + name + "</span>", browser.Html);
                Assert.Contains("<span id=\"category_lblIdCaption\">Category*</span></td><td><span>" + id + "</span>", browser.Html);

                // Save is raised as a postback event through __EVENTTARGET, with the new name in
                // the form field.
                browser.Post(url, new Dictionary<string, string> { { "category$txtName", name + " x" }, { "__EVENTTARGET", "category$btnSave" } });
                Assert.Contains("Data successfully saved.", browser.Html);
                Assert.Equal(name + " x", ExampleDb.GetCategory(id)["CATEGORYNAME"]);

                // An empty name is refused: the required message appears, no save message is
                // shown, and the database keeps the previous name.
                browser.Post(url, new Dictionary<string, string> { { "category$txtName", "" }, { "__EVENTTARGET", "category$btnSave" } });
                Assert.Contains("<br /><span style=\"color:Red;\">Category name is required. </span>", browser.Html);
                Assert.DoesNotContain("Data successfully saved.", browser.Html);
                Assert.Equal(name + " x", ExampleDb.GetCategory(id)["CATEGORYNAME"]);

                // Deactivation keeps the row but sets its status to 0, so the finally block still
                // deletes it.
                browser.Post(url, new Dictionary<string, string> { { "__EVENTTARGET", "category$btnDeactivate" } });
                Assert.Contains("Deactivated.", browser.Html);
                Assert.Equal(0m, ExampleDb.GetCategory(id)["STATUS"]);
            }
            finally
            {
                ExampleDb.DeleteCategory(id);
            }
        }

        [Fact]
        public void ProductFormOpensTheCategorySearchWhoseChosenRowIsWrittenBackIntoTheLookup()
        {
            Browser browser = SignIn();
            // Product 1's lookup shows its category Beverages as the text box value.
            browser.Get("ProductForm.aspx?Productid=1");
            Assert.Contains("value=\"Beverages\" name=\"product$lkpCategory\"", browser.Html);
            // The lookup's search URL lives in a hidden field; the leading slash is left out so
            // the path is taken against the base URL, and HTML decoding turns the attribute's
            // encoded ampersands back into a usable query.
            string searchUrl = HttpUtility.HtmlDecode(Regex.Match(browser.Html, "value=\"/(SearchPage\\.aspx\\?[^\"]*)\" name=\"product_lkpCategory__Url\"").Groups[1].Value);

            browser.Get(searchUrl);
            // Searching "Condiments" on the lookup's search page finds one category.
            browser.Post(searchUrl, new Dictionary<string, string> { { "filter$Txt_CATEGORYNAME", "Condiments" }, { Button(browser, "Search"), "Search" } });
            Assert.Contains(">1 categories<", browser.Html);
            // The postback target of the Select link in the row whose name cell is Condiments.
            string select = Regex.Match(browser.Html, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">Select</a></td><td>Condiments</td>").Groups[1].Value;
            browser.Post(searchUrl, new Dictionary<string, string> { { "__EVENTTARGET", select }, { "__EVENTARGUMENT", "" } });
            // Selecting the row answers with a script that hands its id and name to the lookup in
            // the parent page.
            Assert.Contains("parent.product_lkpCategory__SetVals('2', 'Condiments');", browser.Html);
        }

        /// <summary>The name of the grid's editable control in the column, or null when no row is being edited.</summary>
        private static string Editable(Browser browser, int column, int row = 0)
        {
            // Matches text inputs or selects named after the grid's cell controls for this column,
            // skipping those rendered disabled, so only rows in edit or newly inserted count.
            MatchCollection matches = Regex.Matches(browser.Html, "<(?:input type=\"text\" value=\"[^\"]*\"|select) name=\"(grdDetails\\$ctl\\d+\\$ctl0" + column + ")\"(?! disabled)");
            // `row` counts only among the enabled matches; with fewer, the result is null, which
            // the reject check asserts.
            return matches.Count > row ? matches[row].Groups[1].Value : null;
        }

        private static string Button(Browser browser, string text)
        {
            // The generated name of the submit button whose value is the given text, or an empty
            // string when no such button is rendered.
            return Regex.Match(browser.Html, "<input type=\"submit\" name=\"([^\"]+)\" value=\"" + text + "\"").Groups[1].Value;
        }

        private static string SortLink(Browser browser, string header)
        {
            // Header links post back through `__doPostBack` with HTML-encoded quotes; the first
            // argument is the event target to post.
            return Regex.Match(browser.Html, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">" + header + "</a>").Groups[1].Value;
        }

        private static string NextPageLink(Browser browser)
        {
            // The pager's next link renders as an encoded ">".
            return Regex.Match(browser.Html, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">&gt;</a>").Groups[1].Value;
        }

        /// <summary>The category names of the result rows that begin with the prefix, in their order.</summary>
        private static string[] Names(Browser browser, string prefix)
        {
            List<string> names = new List<string>();
            // Cells are taken in document order, so the array follows the grid's current sort and
            // page.
            foreach (Match match in Regex.Matches(browser.Html, "<td>(" + prefix + "[^<]*)</td>"))
                names.Add(match.Groups[1].Value);
            return names.ToArray();
        }
    }
}
