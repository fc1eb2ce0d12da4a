/*
 * Checks the grid-editing and search-result controls without a page or server. A list of `Line`
 * objects is bound to a `BoundDataGrid` built from `BoundTextBox` templates, then
 * `PopulateBusinessObject` and `DisplayErrors` are driven on its rows. `TableEngine` hands an
 * in-memory `DataTable` to `SearchResults`, whose record limit, sort, paging, count label and cell
 * formatting are then read back from its child controls and `GetData`.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web.UI.WebControls;
using Northwind.ORM;
using RentaRel.BusinessLayer;
using RentaRel.Core;
using Xunit;

namespace RentaRel.Web.Tests
{
    /// <summary>
    /// The rules that grid editing and search results rest on, on controls bound outside a page: a grid row is
    /// editable only when its object (or the template) allows it, its values are written all or none, and errors land
    /// in the row of their object; the results limit, sort and page the rows and format them in their fields' types.
    /// </summary>
    public class GridAndResultsRuleTests
    {
        /// <summary>
        /// Row object for the grid: `SetPropertyValue` writes by reflection after converting to the
        /// property's type, and `Validate` returns an empty collection, so every error seen in the
        /// test comes from parsing the text alone.
        /// </summary>
        private sealed class Line : IValueObject, ISelfValidatingObject
        {
            public int Quantity { get; set; }
            public decimal Price { get; set; }
            public bool IsReadOnly { get; set; }
            public ITextSource MessageSource { get; set; }

            public void SetPropertyValue(string propertyName, object value)
            {
                System.Reflection.PropertyInfo property = GetType().GetProperty(propertyName);
                // `Convert.ChangeType` with the invariant culture turns the parsed value into the
                // property's own type, for example the int for Quantity or the decimal 7.5 for
                // Price.
                property.SetValue(this, Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture), null);
            }

            public BusinessRuleCollection Validate(ValidationLevel level)
            {
                return new BusinessRuleCollection();
            }
        }

        /// <summary>
        /// Search engine with no search fields and no filter, whose result is whatever table `Rows`
        /// holds, so the test fixes the exact rows that `SearchResults` limits, sorts and pages.
        /// </summary>
        private sealed class TableEngine : ISearchEngine
        {
            private readonly DisplayFieldCollection displayFields = new DisplayFieldCollection();

            public DataTable Rows { get; set; }
            public ISearchEngineFieldCollection SearchFields { get { return new SearchFieldCollection(); } }
            public DisplayFieldCollection DisplayFields { get { return displayFields; } }
            public SearchCondition Filter { get { return null; } }

            public DataTable Search(IConnectionProvider conn)
            {
                // A copy, so whatever the results do to the table they get leaves `Rows` as it was
                // for any later search.
                return Rows.Copy();
            }
        }

        /// <summary>
        /// Relies on each template cell holding the template's `BoundTextBox` as its first control;
        /// any other control there makes the cast throw.
        /// </summary>
        private static BoundTextBox Cell(BoundDataGrid grid, int row, int column)
        {
            return (BoundTextBox)grid.Items[row].Cells[column].Controls[0];
        }

        [Fact]
        public void RowsAreEditableAsTheirObjectsAllowAndAreWrittenWhollyOrNotAtAllWithErrorsInTheirOwnRow()
        {
            MessageFormatter formatter = new MessageFormatter(CultureInfo.InvariantCulture);
            // With no generated columns the grid has only the two template columns, so column 0 is
            // Quantity and column 1 is Price in every `Cell` call.
            BoundDataGrid grid = new BoundDataGrid { AutoGenerateColumns = false };
            grid.Columns.Add(new TemplateColumn { ItemTemplate = new BoundTextBoxTemplate(new BindableField("Quantity", "Quantity", typeof(int)), formatter) });
            // Price's template forces Edit, so that cell stays editable even in a read-only row,
            // while Quantity's access follows the row object.
            grid.Columns.Add(new TemplateColumn { ItemTemplate = new BoundTextBoxTemplate(new BindableField("Price", "Price", typeof(decimal)), formatter) { AccessMode = FieldAccessMode.Edit } });
            Line saved = new Line { Quantity = 1, Price = 1m, IsReadOnly = true };
            Line edited = new Line { Quantity = 2, Price = 2m };
            grid.DataSource = new List<Line> { saved, edited };
            grid.DataBind();
            // `saved` has `IsReadOnly` set, so its Quantity cell is read-only; the unflagged
            // `edited` row gets Edit in the same column.
            Assert.Equal(FieldAccessMode.ReadOnly, Cell(grid, 0, 0).AccessMode);
            Assert.Equal(FieldAccessMode.Edit, Cell(grid, 0, 1).AccessMode);
            Assert.Equal(FieldAccessMode.Edit, Cell(grid, 1, 0).AccessMode);

            Cell(grid, 1, 0).Text = "abc";
            Cell(grid, 1, 1).Text = "7.5";
            // "abc" fails the integer parse, so the one error reads caption, " - ", the integer
            // message and a period; Price's valid "7.5" is not written either, and both values
            // stay 2.
            BusinessRuleCollection errors = grid.PopulateBusinessObject(1, edited, "bad value", "not an integer", "not a number", "not a date");
            Assert.Equal("Quantity - not an integer.", errors.Single().Description);
            Assert.Equal(new object[] { 2, 2m }, new object[] { edited.Quantity, edited.Price });
            Cell(grid, 1, 0).Text = "9";
            // With every cell parsing, no message is needed (nulls pass) and both values are
            // written together: Quantity 9 and Price 7.5.
            Assert.Equal(0, grid.PopulateBusinessObject(1, edited, "bad value", null, null, null).Count);
            Assert.Equal(new object[] { 9, 7.5m }, new object[] { edited.Quantity, edited.Price });

            // The rule is tied to `edited`, the object of row 1, which is what lets
            // `DisplayErrors` place it in that row and leave row 0's label empty.
            errors[0].BusinessObject = edited;
            grid.DisplayErrors(new[] { errors });
            // The labels are read after a rebind, so the errors handed to `DisplayErrors` show in
            // the binding that follows.
            grid.DataBind();
            Assert.Equal("", Cell(grid, 0, 0).ErrorLabel.Text);
            Assert.Equal("Quantity - not an integer.", Cell(grid, 1, 0).ErrorLabel.Text);
        }

        [Fact]
        public void ResultsAreLimitedThenSortedPagedAndFormattedInTheTypesOfTheirFields()
        {
            // Decimal ids and string names, with the same column names as the `CategoriesMeta`
            // fields that are added as display fields below.
            TableEngine engine = new TableEngine { Rows = new DataTable() };
            engine.Rows.Columns.Add("CATEGORYID", typeof(decimal));
            engine.Rows.Columns.Add("CATEGORYNAME", typeof(string));
            foreach (string name in new[] { "e", "d", "c", "b", "a" })
                engine.Rows.Rows.Add(engine.Rows.Rows.Count + 1, name);
            engine.DisplayFields.Add(CategoriesMeta.Instance.Categoryid, "Id");
            engine.DisplayFields.Add(CategoriesMeta.Instance.Categoryname, "Name");

            // The limit of 4 keeps rows 1 to 4 and drops 5 a; with a page size of 3 that makes two
            // pages, and the count label reads "4 rows".
            SearchResults results = new SearchResults
            {
                Engine = engine, Formatter = new MessageFormatter(CultureInfo.InvariantCulture), CacheEnabled = false,
                MaxRecordCount = 4, PageSize = 3, RecordCountFormat = "{0} rows"
            };
            results.Search();
            // Index 5 is past the end; the assertion shows it ends as 1, the last of the two
            // pages.
            results.CurrentPageIndex = 5;
            // Ascending by name over the four kept rows gives b, c, d, e; "a" never returns, so
            // the limit was applied before the sort.
            results.Sort("CATEGORYNAME", true);

            Assert.Equal(2, results.PageCount);
            Assert.Equal(1, results.CurrentPageIndex);
            Assert.Equal("4 rows", ((Label)results.Controls[0]).Text);
            DataGrid grid = (DataGrid)results.Controls[1];
            // Page 1 holds only the fourth sorted row, "e" with id 1; the decimal id renders as
            // "1".
            Assert.Equal(new[] { "1|e" }, grid.Items.Cast<DataGridItem>().Select(item => item.Cells[0].Text + "|" + item.Cells[1].Text));
            // `GetData` gives all four kept rows in sorted order, not only the current page.
            Assert.Equal(new[] { "b", "c", "d", "e" }, results.GetData().Cast<DataRowView>().Select(row => (string)row["CATEGORYNAME"]));
        }
    }
}
