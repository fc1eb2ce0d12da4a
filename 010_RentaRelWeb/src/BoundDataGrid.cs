using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// A data grid whose template columns (<see cref="BoundTemplateBase"/>) bind the cells of each row to the fields
    /// of the row's business object, so that a <see cref="BusinessObjectsGridAdapter"/> can edit, insert, remove,
    /// accept and reject rows. Clicking a row selects it (one row, or several in
    /// <see cref="GridRowSelectMode.MultipleRows"/> mode); the selection is posted back in a hidden field. A row's
    /// values are written into its object by <see cref="PopulateBusinessObject"/>, and the broken rules of the
    /// objects are shown in their rows when the grid is bound after <see cref="DisplayErrors"/>.
    /// </summary>
    [ToolboxData("<{0}:BoundDataGrid runat=server></{0}:BoundDataGrid>")]
    public class BoundDataGrid : DataGrid, IPostBackDataHandler
    {
        private const string SelectRowScript = @"
function Biz_BoundDataGrid_SelectRow(e, row, boxId, index, multiple) {
  var tag = (e.target || e.srcElement).tagName;
  if (tag == 'INPUT' || tag == 'SELECT' || tag == 'TEXTAREA' || tag == 'OPTION' || tag == 'A') return;
  var box = document.getElementById(boxId);
  var selected = box.value == '' ? [] : box.value.split(',');
  var at = selected.indexOf('' + index), select = at < 0;
  if (!multiple) {
    selected = [];
    var rows = row.parentNode.rows;
    for (var i = 0; i < rows.length; i++) rows[i].removeAttribute('aria-selected');
  } else if (!select) selected.splice(at, 1);
  if (select) { selected.push('' + index); row.setAttribute('aria-selected', 'true'); }
  else row.removeAttribute('aria-selected');
  box.value = selected.join(',');
}
";

        private readonly BoundColumnAttributesCollection columnAttributes;
        private int[] selectedIndexes = new int[0];
        private BusinessRuleCollection[] displayedErrors;
        private int focusedItemIndex = -1;
        private bool scrollToFocusedItem;

        /// <summary>
        /// How the rows of a grid are selected.
        /// </summary>
        public enum GridRowSelectMode
        {
            /// <summary>Clicking a row selects it alone.</summary>
            SingleRow,

            /// <summary>Clicking a row adds it to the selection or removes it.</summary>
            MultipleRows
        }

        public BoundDataGrid()
        {
            this.columnAttributes = new BoundColumnAttributesCollection(this);
        }

        #region Properties

        /// <summary>
        /// Gets the HTML attributes that the cells of each column get.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BoundColumnAttributesCollection ColumnAttributes
        {
            get { return this.columnAttributes; }
        }

        /// <summary>
        /// Gets or sets how rows are selected.
        /// </summary>
        [Category("Behavior"), DefaultValue(GridRowSelectMode.SingleRow)]
        public GridRowSelectMode RowSelectMode
        {
            get { return (GridRowSelectMode)(this.ViewState["RowSelectMode"] ?? GridRowSelectMode.SingleRow); }
            set { this.ViewState["RowSelectMode"] = value; }
        }

        /// <summary>
        /// Gets or sets whether the rows keep their controls' state in the view state; without it the rows must be
        /// bound again on each request.
        /// </summary>
        [Category("Behavior"), DefaultValue(true)]
        public bool EnableItemViewState
        {
            get { return (bool)(this.ViewState["EnableItemViewState"] ?? true); }
            set { this.ViewState["EnableItemViewState"] = value; }
        }

        /// <summary>
        /// Gets the indexes of the selected rows on the current page.
        /// </summary>
        [Browsable(false)]
        public int[] SelectedIndexes
        {
            get { return this.selectedIndexes; }
        }

        /// <summary>
        /// Gets the keys (<see cref="BaseDataList.DataKeyField"/> values) of the selected rows.
        /// </summary>
        [Browsable(false)]
        public string[] SelectedValues
        {
            get
            {
                List<string> values = new List<string>();
                foreach (int index in this.selectedIndexes)
                {
                    if (index < this.DataKeys.Count)
                        values.Add(Convert.ToString(this.DataKeys[index], CultureInfo.InvariantCulture));
                }
                return values.ToArray();
            }
        }

        #endregion

        /// <summary>
        /// Clears the selection.
        /// </summary>
        public void ClearSelectedValues()
        {
            this.selectedIndexes = new int[0];
        }

        /// <summary>
        /// Returns the first column bound to the field (a bound column of it, or a template column whose bound
        /// template binds it), or null.
        /// </summary>
        public DataGridColumn GetColumn(string field)
        {
            foreach (DataGridColumn column in this.Columns)
            {
                BoundColumn boundColumn = column as BoundColumn;
                if (boundColumn != null && boundColumn.DataField == field)
                    return column;
                TemplateColumn templateColumn = column as TemplateColumn;
                if (templateColumn != null)
                {
                    BoundTemplateBase template = (templateColumn.ItemTemplate as BoundTemplateBase) ?? (templateColumn.EditItemTemplate as BoundTemplateBase);
                    if (template != null && template.BoundField != null && template.BoundField.BindingName == field)
                        return column;
                }
            }
            return null;
        }

        /// <summary>
        /// Moves the input focus to the first input of the row when the page has loaded.
        /// </summary>
        public void FocusItem(int itemIndex)
        {
            this.FocusItem(itemIndex, false);
        }

        /// <summary>
        /// Moves the input focus to the first input of the row when the page has loaded, and scrolls the row into view
        /// when asked.
        /// </summary>
        public void FocusItem(int itemIndex, bool scroll)
        {
            this.focusedItemIndex = itemIndex;
            this.scrollToFocusedItem = scroll;
        }

        /// <summary>
        /// Writes the values of the row's bound controls that are not read-only into the object, each parsed in its
        /// field's type by its template's formatter: all of them when all parse, none otherwise.
        /// </summary>
        /// <returns>The parse errors, each naming its field; empty when the values were written.</returns>
        public BusinessRuleCollection PopulateBusinessObject(int gridItemIndex, ISelfValidatingObject bizObject, string defaultParseError,
            string integerParseError, string numberParseError, string datetimeParseError)
        {
            DataGridItem item = this.Items[gridItemIndex];
            BusinessObjectBindingContext binding = null;
            for (int i = 0; i < this.Columns.Count; i++)
            {
                BoundTemplateBase template = GetBoundTemplate(this.Columns[i], item.ItemType);
                IBoundControl control = template != null ? FindBoundControl(item.Cells[i]) : null;
                if (control == null || control.AccessMode == FieldAccessMode.ReadOnly)
                    continue;
                if (binding == null)
                    binding = new BusinessObjectBindingContext(template.Formatter, null, defaultParseError, integerParseError,
                        numberParseError, datetimeParseError);
                binding.BindField(template.BoundField, control);
            }
            if (binding == null)
                return new BusinessRuleCollection();
            return binding.PopulateBusinessObject((IValueObject)bizObject, false);
        }

        /// <summary>
        /// Shows the rules when the grid is next bound: each in the row of its business object, under the control
        /// of its field, or at the end of the row when no control of the row binds the field.
        /// </summary>
        public void DisplayErrors(BusinessRuleCollection[] brokenRules)
        {
            this.displayedErrors = brokenRules;
        }

        private static BoundTemplateBase GetBoundTemplate(DataGridColumn column, ListItemType itemType)
        {
            TemplateColumn templateColumn = column as TemplateColumn;
            if (templateColumn == null)
                return null;
            if (itemType == ListItemType.EditItem && templateColumn.EditItemTemplate != null)
                return templateColumn.EditItemTemplate as BoundTemplateBase;
            return templateColumn.ItemTemplate as BoundTemplateBase;
        }

        private static IBoundControl FindBoundControl(Control container)
        {
            foreach (Control child in container.Controls)
            {
                IBoundControl control = child as IBoundControl;
                if (control != null)
                    return control;
            }
            return null;
        }

        #region Item events

        protected override void OnItemCreated(DataGridItemEventArgs e)
        {
            if (!this.EnableItemViewState)
                e.Item.EnableViewState = false;
            if (e.Item.ItemIndex >= 0)
            {
                e.Item.Attributes["onclick"] = string.Format(CultureInfo.InvariantCulture,
                    "Biz_BoundDataGrid_SelectRow(event, this, '{0}', {1}, {2});", this.SelectionBoxId, e.Item.ItemIndex,
                    this.RowSelectMode == GridRowSelectMode.MultipleRows ? "true" : "false");
            }
            base.OnItemCreated(e);
        }

        protected override void OnItemDataBound(DataGridItemEventArgs e)
        {
            if (this.displayedErrors != null && e.Item.DataItem != null)
                this.DisplayRowErrors(e.Item);
            base.OnItemDataBound(e);
        }

        private void DisplayRowErrors(DataGridItem item)
        {
            BusinessRuleCollection rowRules = new BusinessRuleCollection();
            foreach (BusinessRuleCollection rules in this.displayedErrors)
            {
                foreach (BusinessRule rule in rules)
                {
                    if (rule.IsBroken && rule.BusinessObject == item.DataItem)
                        rowRules.Add(rule);
                }
            }
            if (rowRules.Count == 0)
                return;

            List<string> shownFields = new List<string>();
            IMessageFormatter formatter = null;
            for (int i = 0; i < this.Columns.Count; i++)
            {
                BoundTemplateBase template = GetBoundTemplate(this.Columns[i], item.ItemType);
                IBoundControl control = template != null ? FindBoundControl(item.Cells[i]) : null;
                if (control == null || control.ErrorLabel == null)
                    continue;
                formatter = template.Formatter;
                shownFields.Add(template.BoundField.BindingName);
                control.ErrorLabel.Text = rowRules.GetRulesForField(template.BoundField.BindingName, true).ToString(formatter);
            }

            BusinessRuleCollection otherRules = rowRules.GetUnhandledRules(shownFields.ToArray(), true);
            if (otherRules.Count > 0 && item.Cells.Count > 0)
            {
                Label label = new Label();
                label.ForeColor = System.Drawing.Color.Red;
                label.Text = otherRules.ToString(formatter);
                item.Cells[item.Cells.Count - 1].Controls.Add(label);
            }
        }

        #endregion

        #region Selection and rendering

        private string SelectionBoxId
        {
            get { return this.ClientID + "__Selection"; }
        }

        bool IPostBackDataHandler.LoadPostData(string postDataKey, NameValueCollection postCollection)
        {
            List<int> indexes = new List<int>();
            foreach (string value in (postCollection[postDataKey] ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                indexes.Add(int.Parse(value, CultureInfo.InvariantCulture));
            this.selectedIndexes = indexes.ToArray();
            return false;
        }

        void IPostBackDataHandler.RaisePostDataChangedEvent()
        {
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            JScript.RegisterClientScriptBlock(SelectRowScript, true);
            if (this.focusedItemIndex >= 0)
            {
                int rowIndex = this.focusedItemIndex + (this.ShowHeader ? 1 : 0)
                    + (this.AllowPaging && this.PagerStyle.Visible && this.PagerStyle.Position != PagerPosition.Bottom ? 1 : 0);
                JScript.RegisterStartupScript(string.Format(CultureInfo.InvariantCulture,
                    "(function() {{ var table = document.getElementById('{0}'); var row = table ? table.rows[{1}] : null; if (!row) return; " +
                    "var input = row.querySelector('input:not([type=hidden]), select, textarea'); if (input) input.focus(); {2}}})();",
                    this.ClientID, rowIndex, this.scrollToFocusedItem ? "row.scrollIntoView(); " : ""), true);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            foreach (int index in this.selectedIndexes)
            {
                if (index < this.Items.Count)
                {
                    this.Items[index].Attributes["aria-selected"] = "true";
                    this.Items[index].ApplyStyle(this.SelectedItemStyle);
                }
            }
            base.Render(writer);

            StringBuilder selection = new StringBuilder();
            foreach (int index in this.selectedIndexes)
            {
                if (selection.Length > 0)
                    selection.Append(',');
                selection.Append(index.ToString(CultureInfo.InvariantCulture));
            }
            writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
            writer.AddAttribute(HtmlTextWriterAttribute.Name, this.UniqueID);
            writer.AddAttribute(HtmlTextWriterAttribute.Id, this.SelectionBoxId);
            writer.AddAttribute(HtmlTextWriterAttribute.Value, selection.ToString());
            writer.RenderBeginTag(HtmlTextWriterTag.Input);
            writer.RenderEndTag();
        }

        #endregion
    }
}
