/*
 * Drives the example site's pages over HTTP through the shared host and checks the rendered HTML
 * and the database. Each test signs in with its own Browser, which keeps its own session, and adds
 * the category rows it needs with names that are unique. It removes those rows in finally blocks
 * so the site's data is left as it was. Browser.Post resends the fields of the last page fetched,
 * so a Get or Post always comes before the Post that acts on that page. Client-side scripts are
 * not run: where a page would run one, the test posts the fields that script would set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Xunit;

namespace RentaRel.Web.Tests
{
    /// <summary>
    /// 010's jobs in the example site, served by WebHost and driven over HTTP as a browser would: field binding on the
    /// Category page, the lookup and its popup, the toolbar and menu built from Commands.xml with a redirect
    /// to the selected row, the user session and its texts in two cultures; then the permission styles
    /// those displays rest on.
    /// </summary>
    [Collection(ExampleSite.Name)]
    public class ExampleSiteTests
    {
        /// <summary>
        /// The collection fixture that xUnit injects, shared by every test class in the collection.
        /// </summary>
        private readonly HostFixture host;

        public ExampleSiteTests(HostFixture host)
        {
            this.host = host;
        }

        /// <summary>
        /// Each Browser has its own cookies, so each call starts a separate session. The user and
        /// culture in the query string set up that session.
        /// </summary>
        private Browser SignIn(string user, string culture)
        {
            Browser browser = new Browser(host.BaseUrl);
            browser.Get("Default.aspx?user=" + user + "&culture=" + culture);
            return browser;
        }

        private static string NewName()
        {
            // 20 hex characters of a GUID, so the regexes and queries below match this test's row
            // only.
            return "Cat " + Guid.NewGuid().ToString("N").Substring(0, 20);
        }

        [Fact]
        public void CategoryPageShowsSavesRejectsTextInANumberAndShowsLabelsWhenReadOnly()
        {
            string name = NewName();
            int id = ExampleDb.AddCategory(name, "first");
            try
            {
                Browser browser = SignIn("admin", "en-US");
                string url = "Category.aspx?Categoryid=" + id;
                browser.Get(url);
                Assert.Contains("value=\"" + name + "\" name=\"txtName\"", browser.Html);
                // The category was added with status 1, so the box is checked.
                Assert.Matches("<input id=\"chkActive\"[^>]*checked=\"checked\"", browser.Html);

                // "abc" in the number field fails validation, so nothing is saved and the name is
                // still the old one.
                browser.Post(url, new Dictionary<string, string> { { "txtId", "abc" }, { "txtName", name + " x" }, { "btnSave", "Save" } });
                Assert.Contains("value must be a whole number.", browser.Html);
                Assert.Equal(name, ExampleDb.GetCategory(id)["CATEGORYNAME"]);

                // This post resends the page that came back from the failed post, which still
                // holds name + " x" in txtName. A null value drops chkActive from the body, as an
                // unchecked box does, and STATUS becomes 0.
                browser.Post(url, new Dictionary<string, string> { { "txtId", id.ToString() }, { "chkActive", null }, { "btnSave", "Save" } });
                Assert.Contains("Data successfully saved.", browser.Html);
                DataRow row = ExampleDb.GetCategory(id);
                Assert.Equal(name + " x", row["CATEGORYNAME"]);
                // The column comes back as a decimal, so the expected value is 0m.
                Assert.Equal(0m, row["STATUS"]);

                // In read-only mode the name is shown as a label and no text box is rendered.
                browser.Get(url + "&readonly=1");
                Assert.Contains("<span>" + name + " x</span>", browser.Html);
                Assert.DoesNotContain("name=\"txtName\"", browser.Html);
            }
            finally
            {
                ExampleDb.DeleteCategory(id);
            }
        }

        [Fact]
        public void LookupPopupListsRowsAndItsAcceptCommandWritesKeyAndTextBack()
        {
            string name = NewName();
            int id = ExampleDb.AddCategory(name, "lookup");
            try
            {
                Browser browser = SignIn("admin", "en-US");
                browser.Get("Lookup.aspx");
                // Captures the id of the key box that the lookup's setter script fills.
                Match setValues = Regex.Match(browser.Html,
                    @"function CategoryLookup_SetVals\(sKeyVal[^)]*\)\{document\.getElementById\('(\w+)'\)\.value = sKeyVal; document\.getElementById\('lkpCategory'\)\.value");
                Assert.True(setValues.Success);
                Assert.Contains("function Biz_BoundLookup_Display(", Scripts(browser));

                browser.Get("LookupPopup.aspx");
                // Finds the postback target of the link whose text is this test's category.
                // Apostrophes are HTML-encoded as &#39; in the attribute.
                string selectTarget = Regex.Match(browser.Html, @"__doPostBack\(&#39;([^&]+)&#39;,&#39;&#39;\)"">" + name + "<").Groups[1].Value;
                browser.Post("LookupPopup.aspx", new Dictionary<string, string> { { "__EVENTTARGET", selectTarget }, { "__EVENTARGUMENT", "" } });
                // The selection answers with a script that calls the opener's setter with the key
                // and the text.
                Assert.Contains("parent.CategoryLookup_SetVals('" + id + "', '" + name + "');", browser.Html);

                // What the accept script does in the browser: the key and the text land in the lookup's boxes.
                browser.Get("Lookup.aspx");
                // The Get just before this gives Post the form to resend.
                browser.Post("Lookup.aspx", new Dictionary<string, string> { { setValues.Groups[1].Value, id.ToString() }, { "lkpCategory", name }, { "btnShow", "OK" } });
                // The chosen key and text come back as one label: id, a space, then the name.
                Assert.Contains("<span id=\"lblChosen\">" + id + " " + name + "</span>", browser.Html);
            }
            finally
            {
                ExampleDb.DeleteCategory(id);
            }
        }

        [Fact]
        public void ToolbarAndMenuFromTheXmlFileRenderTheCommandsAndOpenGoesToTheSelectedRow()
        {
            string name = NewName();
            int id = ExampleDb.AddCategory(name, "commands");
            try
            {
                Browser browser = SignIn("admin", "en-US");
                browser.Get("Commands.aspx");
                // The toolbar's submit buttons are named toolbar$n0 to toolbar$n3 in command
                // order. The menu below lists the same commands in a different order.
                Assert.Equal(new[] { "Open", "New", "Delete", "Close" }, Captures(browser.Html, "<input type=\"submit\" name=\"toolbar\\$n\\d\" value=\"([^\"]*)\""));
                Assert.Equal(new[] { "Open", "New", "More", "Close", "Delete" }, Captures(browser.Html, "<a [^>]*id=\"menu_ctl00_[0-9_]+l\"[^>]*>([^<]*)</a>"));
                // Open is wired to post back to the commands control with Accept as its argument.
                Assert.Contains("value=\"Open\" onclick=\"__doPostBack(&#39;commands&#39;, &#39;Accept&#39;); return false;", browser.Html);
                string scripts = Scripts(browser);
                Assert.Contains("function Biz_CommandToolBar_MonitorInIntervals(", scripts);
                Assert.Contains("function Biz_CommandMenu_Show(", scripts);

                // Sends the selected row with the Accept event. Redirects are not followed, so the
                // Location header is checked instead.
                browser.Post("Commands.aspx", new Dictionary<string, string> { { "lstCategories", id.ToString() }, { "__EVENTTARGET", "commands" }, { "__EVENTARGUMENT", "Accept" } });
                // The return URL "/Commands.aspx" is URL-encoded as %2f in onCloseUrl.
                Assert.EndsWith("/Category.aspx?Categoryid=" + id + "&onCloseUrl=%2fCommands.aspx", browser.Location);

                // New opens the Category page without an id: a new category, which Save inserts.
                browser.Get("Commands.aspx");
                // New navigates in the browser. The capture leaves out the leading slash because
                // Get adds the base URL.
                string newUrl = Regex.Match(browser.Html, "value=\"New\" onclick=\"window\\.location\\.href = &#39;/([^&]*)&#39;").Groups[1].Value;
                Assert.Equal("Category.aspx?onCloseUrl=%2fCommands.aspx", newUrl);
                // The Get gives Post the new page's form to resend.
                browser.Get(newUrl);
                browser.Post(newUrl, new Dictionary<string, string> { { "txtName", name + " new" }, { "btnSave", "Save" } });
                Assert.Contains("Data successfully saved.", browser.Html);
                // Exactly one row has the new name, so Save inserted just once.
                Assert.Single(ExampleDb.Column("SELECT \"CATEGORYID\" FROM \"CATEGORIES\" WHERE \"CATEGORYNAME\" = @p0", name + " new"));
            }
            finally
            {
                ExampleDb.DeleteCategory(id);
                // Removes the inserted category, if the test got far enough to create it. With no
                // such row the loop does nothing.
                foreach (string newId in ExampleDb.Column("SELECT \"CATEGORYID\" FROM \"CATEGORIES\" WHERE \"CATEGORYNAME\" = @p0", name + " new"))
                    ExampleDb.DeleteCategory(int.Parse(newId));
            }
        }

        [Fact]
        public void SessionKeepsActorFormatterAndCultureAndTheTextsFollowTheCulture()
        {
            // Two separate sessions, one per Browser, with different users and cultures.
            Browser german = SignIn("guest", "de-DE");
            Browser english = SignIn("admin", "en-US");

            german.Get("Default.aspx");
            // The guest's actor name is its user name. Admin is shown as SuperUser below.
            Assert.Contains("<span id=\"lblActor\">guest</span>, culture <span id=\"lblCulture\">de-DE</span>", german.Html);
            // The same date rendered in German format and, below, in US format.
            Assert.Contains("<span id=\"lblDate\">31.12.2024</span>", german.Html);
            Assert.Contains("<span id=\"lblSave\">Speichern</span> | <span id=\"lblCancel\">Abbrechen</span>", german.Html);

            english.Get("Default.aspx");
            Assert.Contains("<span id=\"lblActor\">SuperUser</span>, culture <span id=\"lblCulture\">en-US</span>", english.Html);
            Assert.Contains("<span id=\"lblDate\">12/31/2024</span>", english.Html);
            Assert.Contains("<span id=\"lblSave\">Save</span> | <span id=\"lblCancel\">Cancel</span>", english.Html);

            // The command texts follow the session's culture too: the XML file's and the resources'.
            german.Get("Commands.aspx");
            // Guest may not run Open or New, so only Delete and Close remain, both in German.
            Assert.Equal(new[] { "Löschen", "Schließen" }, Captures(german.Html, "<input type=\"submit\" name=\"toolbar\\$n\\d\" value=\"([^\"]*)\""));
        }

        [Fact]
        public void CommandsTheActorMayNotRunAreHiddenOrDisabledAsTheirStylesSay()
        {
            // Not permitted: Open (Automatic) and New (Hide) are left out, Delete (Disable) is shown disabled.
            Browser guest = SignIn("guest", "en-US");
            guest.Get("Commands.aspx");
            // Hidden buttons keep their index numbers: Delete is still n2 and Close is n3.
            Assert.Equal(new[] { "Delete", "Close" }, Captures(guest.Html, "<input type=\"submit\" name=\"toolbar\\$n\\d\" value=\"([^\"]*)\""));
            Assert.Matches("name=\"toolbar\\$n2\" value=\"Delete\"[^>]* disabled=\"disabled\"", guest.Html);
            Assert.DoesNotMatch("name=\"toolbar\\$n3\" value=\"Close\"[^>]* disabled=", guest.Html);
            // Menu items hidden for guest are left out, while the disabled Delete is still
            // rendered.
            Assert.Equal(new[] { "More", "Close", "Delete" }, Captures(guest.Html, "<a [^>]*id=\"menu_ctl00_[0-9_]+l\"[^>]*>([^<]*)</a>"));
            Assert.Contains("<a disabled=\"true\" class=\"menu_ctl00_1\" id=\"menu_ctl00_0_0l\">Delete</a>", guest.Html);

            // Not granted for the selection: with no row selected Open (Automatic) is listed for disabling and Delete
            // (Hide) for hiding in the browser; with a row selected neither is.
            int id = ExampleDb.AddCategory(NewName(), "styles");
            try
            {
                Browser admin = SignIn("admin", "en-US");
                admin.Get("Commands.aspx");
                // Hidden fields hold semicolon-separated lists of client ids for scripts to act on
                // when nothing is selected: toolbar n0 and n2, and menu n0 and n4.
                Assert.Contains("value=\";toolbar_n0;\" name=\"toolbar$ctl01\"", admin.Html);
                Assert.Contains("value=\";toolbar_n2;\" name=\"toolbar$ctl03\"", admin.Html);
                Assert.Contains("value=\";menu_ctl00n0;\" name=\"menu$ctl01\"", admin.Html);
                Assert.Contains("value=\";menu_ctl00n4;\" name=\"menu$ctl03\"", admin.Html);
                // Picking a row posts back, as the radio button's script does.
                string pick = Regex.Match(admin.Html, "value=\"" + id + "\" onclick=\"setTimeout\\(&#39;__doPostBack\\(\\\\&#39;([^\\\\]+)\\\\&#39;").Groups[1].Value;
                Assert.NotEmpty(pick);
                admin.Post("Commands.aspx", new Dictionary<string, string> { { "lstCategories", id.ToString() }, { "__EVENTTARGET", pick }, { "__EVENTARGUMENT", "" } });
                // With a row selected, both lists hold only ";".
                Assert.Contains("value=\";\" name=\"toolbar$ctl01\"", admin.Html);
                Assert.Contains("value=\";\" name=\"toolbar$ctl03\"", admin.Html);
            }
            finally
            {
                ExampleDb.DeleteCategory(id);
            }
        }

        /// <summary>
        /// Group 1 of each match in document order. Empty when nothing matches.
        /// </summary>
        private static string[] Captures(string html, string pattern)
        {
            List<string> values = new List<string>();
            foreach (Match match in Regex.Matches(html, pattern))
                values.Add(match.Groups[1].Value);
            return values.ToArray();
        }

        /// <summary>The scripts that the browser's last page loads from WebResource.axd.</summary>
        private string Scripts(Browser browser)
        {
            // The page is read first: each script is fetched with a new Browser, so the test
            // browser's Html and Location stay on the page.
            string page = browser.Html;
            string scripts = "";
            foreach (string url in Captures(page, "<script src=\"/(WebResource\\.axd\\?[^\"]*)\""))
                scripts += new Browser(host.BaseUrl).Get(url.Replace("&amp;", "&"));
            return scripts;
        }
    }
}
