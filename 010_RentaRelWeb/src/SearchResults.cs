/*
 * Shows a search engine's rows in a paged, sortable grid with a record count, and runs commands on
 * chosen rows. Search or GetData runs Query, which builds the rows either through a SearchEngine
 * select statement or through the engine's own Search. CreateView sorts the rows in memory, and
 * BindGrid rebuilds the columns and binds them. The row table is kept in the session under
 * CacheKey, and sort field, direction and page index are kept in ViewState. Because the grid keeps
 * no view state, OnLoad binds again on every postback, so that sort, page and command events find
 * their rows before they run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RentaRel.BusinessLayer;
using RentaRel.Core;

namespace RentaRel.Web
{
    /// <summary>
    /// The results of a search (<see cref="ISearchView"/>): a grid of the rows that the engine finds, one column per
    /// visible display field formatted by <see cref="Formatter"/> in the field's type, sortable by its headers and
    /// paged, with the record count above it. Each command in <see cref="Commands"/> is a link in every row; clicking
    /// it runs the command with that row's values (and, with <see cref="MultiRowSelect"/>, the checked rows' values)
    /// as parameter sets. The rows are kept in the session between requests unless <see cref="CacheEnabled"/> is false, in which case
    /// each request searches again.
    /// </summary>
    [ToolboxData("<{0}:SearchResults runat=server></{0}:SearchResults>")]
    public class SearchResults : WebControl, INamingContainer, ISearchView
    {
        /// <summary>
        /// The grid is rebuilt and bound again on every request, because CreateChildControls turns
        /// off its view state.
        /// </summary>
        private readonly DataGrid grid = new DataGrid();
        private readonly Label lblRecordCount = new Label();
        private IList<ICommand> commands = new List<ICommand>();
        /// <summary>
        /// Maps each visible field's BindingName to its DataType. BindGrid fills it before
        /// DataBind, and grid_ItemDataBound reads it to format each cell.
        /// </summary>
        private readonly Dictionary<string, Type> columnTypes = new Dictionary<string, Type>();
        /// <summary>
        /// The view bound in this request. It is null until Search, Refresh or OnLoad sets it, and
        /// grid_ItemCommand indexes it by DataSetIndex.
        /// </summary>
        private DataView data;

        /// <summary>
        /// The control renders as a div that holds the record count label and then the grid.
        /// </summary>
        public SearchResults()
            : base(HtmlTextWriterTag.Div)
        {
        }

        /// <summary>
        /// Raised by grid_ItemCommand with the broken rules when the actor is refused or the
        /// command does not run.
        /// </summary>
        public event EventHandler<BusinessRuleEventArgs> CommandGrantExecuteFailed;

        #region Properties

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISearchEngine Engine { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IActor Actor { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IMessageFormatter Formatter { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IList<ICommand> Commands
        {
            get { return this.commands; }
            set { this.commands = value; }
        }

        /// <summary>
        /// When false, GetCachedData always returns null, so every GetData and Refresh runs the
        /// query again.
        /// </summary>
        [Category("Behavior"), DefaultValue(true)]
        public bool CacheEnabled
        {
            get { return (bool)(this.ViewState["CacheEnabled"] ?? true); }
            set { this.ViewState["CacheEnabled"] = value; }
        }

        /// <summary>
        /// Gets or sets whether the record count is the count of all rows (true) or of the rows on the page.
        /// </summary>
        [Category("Behavior"), DefaultValue(true)]
        public bool CountAllRecords
        {
            get { return (bool)(this.ViewState["CountAllRecords"] ?? true); }
            set { this.ViewState["CountAllRecords"] = value; }
        }

        /// <summary>
        /// Gets or sets the greatest number of rows fetched; 0 for no limit.
        /// </summary>
        [Category("Behavior"), DefaultValue(0)]
        public int MaxRecordCount
        {
            get { return (int)(this.ViewState["MaxRecordCount"] ?? 0); }
            set { this.ViewState["MaxRecordCount"] = value; }
        }

        [Category("Behavior"), DefaultValue(false)]
        public bool MultiRowSelect
        {
            get { return (bool)(this.ViewState["MultiRowSelect"] ?? false); }
            set { this.ViewState["MultiRowSelect"] = value; }
        }

        /// <summary>
        /// Gets or sets the format of the record count, e.g. "{0} records"; null for the text source's format.
        /// </summary>
        [Category("Appearance"), DefaultValue(null)]
        public string RecordCountFormat
        {
            get { return (string)this.ViewState["RecordCountFormat"]; }
            set { this.ViewState["RecordCountFormat"] = value; }
        }

        /// <summary>
        /// Gets or sets whether the query sorts by the sort field (ascending) before the rows are limited to
        /// <see cref="MaxRecordCount"/>; it needs a <see cref="SearchEngine"/>. The shown rows are sorted in memory
        /// either way.
        /// </summary>
        [Category("Behavior"), DefaultValue(false)]
        public bool SortInDataSource
        {
            get { return (bool)(this.ViewState["SortInDataSource"] ?? false); }
            set { this.ViewState["SortInDataSource"] = value; }
        }

        [Browsable(false)]
        public bool SupportsSorting
        {
            get { return true; }
        }

        [Category("Behavior"), DefaultValue(true)]
        public bool AllowSorting
        {
            get { return (bool)(this.ViewState["AllowSorting"] ?? true); }
            set { this.ViewState["AllowSorting"] = value; }
        }

        [Browsable(false)]
        public bool SupportsPaging
        {
            get { return true; }
        }

        [Category("Behavior"), DefaultValue(true)]
        public bool AllowPaging
        {
            get { return (bool)(this.ViewState["AllowPaging"] ?? true); }
            set { this.ViewState["AllowPaging"] = value; }
        }

        [Category("Behavior"), DefaultValue(10)]
        public int PageSize
        {
            get { return (int)(this.ViewState["PageSize"] ?? 10); }
            set { this.ViewState["PageSize"] = value; }
        }

        /// <summary>
        /// Kept in ViewState because the grid's own page index is not kept between requests;
        /// BindGrid copies it to the grid.
        /// </summary>
        [Browsable(false)]
        public int CurrentPageIndex
        {
            get { return (int)(this.ViewState["CurrentPageIndex"] ?? 0); }
            set { this.ViewState["CurrentPageIndex"] = value; }
        }

        [Browsable(false)]
        public int PageCount
        {
            get
            {
                // Uses the view bound in this request, or else the kept rows; with caching off and
                // nothing bound, this is 0.
                DataView rows = this.data ?? this.GetCachedData();
                if (rows == null || rows.Count == 0)
                    return 0;
                // Rounds up: 25 rows with PageSize 10 gives (25 + 9) / 10 = 3 pages. Without
                // paging, any rows make one page.
                return this.AllowPaging ? (rows.Count + this.PageSize - 1) / this.PageSize : 1;
            }
        }

        private string SortField
        {
            get { return (string)this.ViewState["SortField"]; }
            set { this.ViewState["SortField"] = value; }
        }

        private bool SortAscending
        {
            get { return (bool)(this.ViewState["SortAscending"] ?? true); }
            set { this.ViewState["SortAscending"] = value; }
        }

        /// <summary>
        /// Adds the page type and the control's UniqueID, so two result controls, or two pages, do
        /// not share one session entry.
        /// </summary>
        private string CacheKey
        {
            get { return "RentaRel.Web.SearchResults." + this.Page.GetType().FullName + "." + this.UniqueID; }
        }

        #endregion

        #region Data

        /// <summary>
        /// Runs the engine's query, keeps the rows and shows their first page.
        /// </summary>
        public DataView Search()
        {
            // The full table is stored, unsorted, so that later requests can sort and page it
            // without running the query again.
            DataTable rows = this.Query();
            if (this.CacheEnabled)
                HttpContext.Current.Session[this.CacheKey] = rows;
            // A new search always starts at the first page.
            this.CurrentPageIndex = 0;
            this.data = this.CreateView(rows);
            this.BindGrid();
            return this.data;
        }

        /// <summary>
        /// Returns all the rows, sorted: the kept ones, or when there are none (or caching is off) those of a new
        /// query.
        /// </summary>
        public DataView GetData()
        {
            DataView rows = this.GetCachedData();
            return rows ?? this.CreateView(this.Query());
        }

        private DataView GetCachedData()
        {
            // The entry is read with "as", so a missing entry or one of another type gives null.
            DataTable rows = this.CacheEnabled ? HttpContext.Current.Session[this.CacheKey] as DataTable : null;
            return rows != null ? this.CreateView(rows) : null;
        }

        private DataTable Query()
        {
            DataTable rows;
            SearchEngine searchEngine = this.Engine as SearchEngine;
            if (searchEngine != null)
            {
                SelectStatement select = searchEngine.BuildSelectStatement();
                // The limit goes into the statement; the MaxRecordCount rule gives 0 as no limit.
                select.Top = this.MaxRecordCount;
                // Any order from the engine is dropped, so rows come back in data-source order
                // unless the block below sets one.
                select.OrderBy = null;
                // Only a display field whose BindingName equals the sort field is used, and always
                // ascending; the in-memory view then applies the actual direction.
                if (this.SortInDataSource && this.SortField != null)
                {
                    foreach (SearchField field in searchEngine.DisplayFields)
                    {
                        if (field.BindingName == this.SortField)
                        {
                            select.OrderBy = new OrderByClause();
                            select.OrderBy.Add(field.Field);
                            break;
                        }
                    }
                }
                rows = select.Execute();
            }
            else
            {
                // Other engines are searched in full, and rows past MaxRecordCount are removed
                // from the end: with 12 rows and a limit of 10, the last two go.
                rows = this.Engine.Search(null);
                if (this.MaxRecordCount > 0)
                {
                    while (rows.Rows.Count > this.MaxRecordCount)
                        rows.Rows.RemoveAt(rows.Rows.Count - 1);
                }
            }
            return rows;
        }

        private DataView CreateView(DataTable rows)
        {
            DataView view = new DataView(rows);
            // The sort is skipped when the kept field is not a column of this table, for example
            // after the display fields change.
            if (this.AllowSorting && this.SortField != null && rows.Columns.Contains(this.SortField))
                view.Sort = "[" + this.SortField + "]" + (this.SortAscending ? " ASC" : " DESC");
            return view;
        }

        #endregion

        #region Sorting and paging

        /// <summary>
        /// The new sort keeps the current page index; BindGrid clamps it if there are now fewer
        /// pages.
        /// </summary>
        public void Sort(string field, bool ascending)
        {
            this.SortField = field;
            this.SortAscending = ascending;
            this.Refresh();
        }

        public void ReverseSort()
        {
            this.SortAscending = !this.SortAscending;
            this.Refresh();
        }

        public void RemoveSort()
        {
            this.SortField = null;
            this.SortAscending = true;
            this.Refresh();
        }

        /// <summary>
        /// Shows the rows again, in their current order and page; a query runs again only when none are kept.
        /// </summary>
        private void Refresh()
        {
            // With SortInDataSource a new query runs, so the ordering applies before the row
            // limit. Otherwise the kept rows are sorted again in memory.
            this.data = this.SortInDataSource ? this.CreateView(this.Query()) : this.GetData();
            this.BindGrid();
        }

        private void grid_SortCommand(object source, DataGridSortCommandEventArgs e)
        {
            // Clicking the header of the current sort field flips the direction; clicking any
            // other header sorts by that field ascending.
            if (e.SortExpression == this.SortField)
                this.ReverseSort();
            else
                this.Sort(e.SortExpression, true);
        }

        private void grid_PageIndexChanged(object source, DataGridPageChangedEventArgs e)
        {
            this.CurrentPageIndex = e.NewPageIndex;
            this.Refresh();
        }

        #endregion

        #region Settings

        /// <summary>
        /// Uses the same ViewState keys as the property getters, so passing this dictionary to
        /// ApplySettings restores the same values.
        /// </summary>
        public IDictionary<string, object> GetSettings()
        {
            Dictionary<string, object> settings = new Dictionary<string, object>();
            settings["CacheEnabled"] = this.CacheEnabled;
            settings["CountAllRecords"] = this.CountAllRecords;
            settings["MaxRecordCount"] = this.MaxRecordCount;
            settings["MultiRowSelect"] = this.MultiRowSelect;
            settings["RecordCountFormat"] = this.RecordCountFormat;
            settings["SortInDataSource"] = this.SortInDataSource;
            settings["AllowSorting"] = this.AllowSorting;
            settings["AllowPaging"] = this.AllowPaging;
            settings["PageSize"] = this.PageSize;
            return settings;
        }

        /// <summary>
        /// Any key is written to ViewState as given. Because the getters cast, each value must have
        /// its property's type (bool, int or string), or reading that property throws.
        /// </summary>
        public void ApplySettings(IDictionary<string, object> properties)
        {
            foreach (KeyValuePair<string, object> property in properties)
                this.ViewState[property.Key] = property.Value;
        }

        #endregion

        #region Grid

        protected override void CreateChildControls()
        {
            // Clearing first keeps the label before the grid, even if child controls are created
            // again.
            this.Controls.Clear();
            this.Controls.Add(this.lblRecordCount);
            this.grid.ID = "grid";
            this.grid.AutoGenerateColumns = false;
            this.grid.EnableViewState = false;
            this.grid.SortCommand += this.grid_SortCommand;
            this.grid.PageIndexChanged += this.grid_PageIndexChanged;
            this.grid.ItemCommand += this.grid_ItemCommand;
            this.grid.ItemDataBound += this.grid_ItemDataBound;
            this.Controls.Add(this.grid);
        }

        /// <summary>
        /// On a postback the kept rows are shown again before the postback's events run, so the clicked links of the
        /// last page exist again.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Skipped when Search already bound in this request, and when there is no engine,
            // because BindGrid reads Engine.DisplayFields.
            if (this.Page.IsPostBack && this.data == null && this.Engine != null)
            {
                this.data = this.GetData();
                this.BindGrid();
            }
        }

        private void BindGrid()
        {
            // Makes sure the label and grid exist, even when binding happens before the control
            // tree would otherwise create them.
            this.EnsureChildControls();
            this.grid.Columns.Clear();
            // An empty bound column holds the check box cell. grid_ItemDataBound writes its HTML,
            // and its empty DataField keeps it from being overwritten.
            if (this.MultiRowSelect)
                this.grid.Columns.Add(new BoundColumn());
            for (int i = 0; i < this.commands.Count; i++)
            {
                ButtonColumn commandColumn = new ButtonColumn();
                commandColumn.ButtonType = ButtonColumnType.LinkButton;
                // The text is encoded here because the column writes it into the link as given.
                commandColumn.Text = HttpUtility.HtmlEncode(this.commands[i].Text);
                commandColumn.CommandName = "Command" + i.ToString(CultureInfo.InvariantCulture);
                this.grid.Columns.Add(commandColumn);
            }
            this.columnTypes.Clear();
            foreach (SearchField field in this.Engine.DisplayFields)
            {
                // Hidden fields get no column and no entry in columnTypes, but they stay in the
                // row table and in command parameters.
                if (field.IsHidden)
                    continue;
                this.columnTypes[field.BindingName] = field.DataType;
                BoundColumn column = new BoundColumn();
                column.DataField = field.BindingName;
                column.HeaderText = HttpUtility.HtmlEncode(field.Caption);
                if (this.AllowSorting)
                    column.SortExpression = field.BindingName;
                this.grid.Columns.Add(column);
            }

            this.grid.AllowSorting = this.AllowSorting;
            this.grid.AllowPaging = this.AllowPaging;
            this.grid.PageSize = this.PageSize;
            int pageCount = this.PageCount;
            // Keeps the page index in range after fewer rows or a larger page size: index 4 with 3
            // pages becomes 2, and with no rows it becomes 0.
            if (this.CurrentPageIndex >= pageCount)
                this.CurrentPageIndex = Math.Max(pageCount - 1, 0);
            this.grid.CurrentPageIndex = this.CurrentPageIndex;
            this.grid.DataSource = this.data;
            this.grid.DataBind();

            // The format comes from this control, then from the text source, then falls back to
            // the bare number.
            string format = this.RecordCountFormat ?? SearchViewTextSourceFactory.GetTextSource().RecordCountFormat ?? "{0}";
            // When CountAllRecords is false, the count is only the rows bound on the current page.
            int count = this.CountAllRecords ? this.data.Count : this.grid.Items.Count;
            this.lblRecordCount.Text = HttpUtility.HtmlEncode(string.Format(format, count));
        }

        private void grid_ItemDataBound(object sender, DataGridItemEventArgs e)
        {
            // Headers, footers and the pager are left as the grid renders them.
            if (e.Item.ItemType != ListItemType.Item && e.Item.ItemType != ListItemType.AlternatingItem)
                return;
            if (this.MultiRowSelect)
            {
                // The value is the row's index in the whole view, not on the page. All checked
                // boxes share one name, so the postback form carries them as a list of values.
                e.Item.Cells[0].Text = string.Format("<input type=\"checkbox\" name=\"{0}$sel\" value=\"{1}\" />",
                    this.UniqueID, e.Item.DataSetIndex);
            }
            DataRowView row = (DataRowView)e.Item.DataItem;
            for (int i = 0; i < this.grid.Columns.Count; i++)
            {
                BoundColumn column = this.grid.Columns[i] as BoundColumn;
                if (column == null || string.IsNullOrEmpty(column.DataField))
                    continue;
                object value = row[column.DataField];
                // The cell is replaced with the value formatted for the field's type. Without a
                // Formatter, Convert.ToString is used.
                string text = this.Formatter != null ? this.Formatter.Format(value, this.columnTypes[column.DataField]) : Convert.ToString(value);
                e.Item.Cells[i].Text = HttpUtility.HtmlEncode(text);
            }
        }

        /// <summary>
        /// Runs the clicked command with the clicked row's values and, with <see cref="MultiRowSelect"/>, those of
        /// the checked rows; when the actor may not run it or it gets no valid parameter sets,
        /// <see cref="CommandGrantExecuteFailed"/> is raised instead.
        /// </summary>
        private void grid_ItemCommand(object source, DataGridCommandEventArgs e)
        {
            // Sort and page clicks also raise ItemCommand; only the command links carry the
            // "Command" prefix.
            if (!e.CommandName.StartsWith("Command", StringComparison.Ordinal))
                return;
            ICommand command = this.commands[int.Parse(e.CommandName.Substring("Command".Length), CultureInfo.InvariantCulture)];

            List<int> rowIndexes = new List<int>();
            // The clicked row comes first; checked rows follow in form order and without repeats.
            // Clicking row 3 with rows 1 and 3 checked gives [3, 1].
            rowIndexes.Add(e.Item.DataSetIndex);
            string[] checkedRows = this.MultiRowSelect ? this.Page.Request.Form.GetValues(this.UniqueID + "$sel") : null;
            if (checkedRows != null)
            {
                foreach (string checkedRow in checkedRows)
                {
                    int index = int.Parse(checkedRow, CultureInfo.InvariantCulture);
                    if (!rowIndexes.Contains(index))
                        rowIndexes.Add(index);
                }
            }

            // With no actor, no grant check runs and the empty rule collection lets the command go
            // ahead.
            BusinessRuleCollection brokenRules = this.Actor != null ? command.GrantExecute(this.Actor) : new BusinessRuleCollection();
            if (!brokenRules.HasBrokenRules)
            {
                command.Parameters.Clear();
                // The delegate captures the row indexes and reads this.data only when the command
                // asks for parameters. It adds one dictionary per row, holding every column of the
                // table.
                command.SetParameterProviderMethod(delegate(ICommand cmd)
                {
                    foreach (int index in rowIndexes)
                    {
                        DataRowView row = this.data[index];
                        Dictionary<string, object> parameters = new Dictionary<string, object>();
                        foreach (DataColumn column in row.Row.Table.Columns)
                            parameters[column.ColumnName] = row[column.ColumnName];
                        cmd.Parameters.Add(parameters);
                    }
                });
                if (command.TryExecute(this.Page, this.Actor))
                    return;
                // A command that was allowed but did not execute is reported as a broken rule with
                // the not-allowed message.
                brokenRules.Add(new BusinessRule(command.Key, false, UiMessages.NotAllowedToExecuteAction));
            }
            if (this.CommandGrantExecuteFailed != null)
                this.CommandGrantExecuteFailed(this, new BusinessRuleEventArgs(brokenRules));
        }

        #endregion
    }
}
