/*
 * Supplies a DataGrid cell template that renders a drop-down list bound to a field's code list.
 * InstantiateIn only creates the control, attaches two handlers and applies an optional skin, so
 * the data work waits until the grid binds. BindCodeList runs on DataBinding: it points the list
 * at the code list's source, value member and display member, then styles the list by access mode.
 * SetSelectedValue runs on DataBound, once items exist, adds the optional null item at index 0 and
 * selects the row's value.
 */
using System;
using System.Web.UI;
using System.Drawing;
using RentaRel.BusinessLayer;
using System.Web.UI.WebControls;
using System.Web;

namespace RentaRel.Web
{
  public class BoundDropDownListTemplate : BoundTemplateBase
  {
    /// <summary>
    /// By default the null item is enabled with an empty value and empty text; only the constructor
    /// taking nullItemEnabled and the setters change this.
    /// </summary>
    private bool nullItemEnabled = true;
    private string nullItemValue = string.Empty;
    private string nullItemText = string.Empty;

    #region Constructors #########################################################################

    public BoundDropDownListTemplate() { }

    public BoundDropDownListTemplate(IBindableField field, IMessageFormatter formatter) : base(field, formatter) { }

    public BoundDropDownListTemplate(IBindableField field, IMessageFormatter formatter, string skinID) : base(field, formatter, skinID) { }

    public BoundDropDownListTemplate(IBindableField field, IMessageFormatter formatter, int width, string cssClass, string readOnlyCss) :
      base(field, formatter, width, cssClass, readOnlyCss) { }

    public BoundDropDownListTemplate(
      IBindableField field,
      IMessageFormatter formatter,
      string skinID,
      bool nullItemEnabled) :
      base(field, formatter, skinID)
    {
      this.nullItemEnabled = nullItemEnabled;
    }

    #endregion Constructors ######################################################################

    #region ITemplate Members ####################################################################

    /// <summary>
    /// Create control using data from <see cref="BoundField"/>
    /// </summary>
    public override void InstantiateIn(Control container)
    {
      BoundDropDownList ddl = new BoundDropDownList();

      // DataBinding fires before items are built from DataSource, so the source must be set there;
      // DataBound fires afterwards, when there are items to select.
      ddl.DataBinding += BindCodeList;
      ddl.DataBound += SetSelectedValue;

      if (SkinID != null)
      {
        ddl.SkinID = SkinID;
        // The skin is applied right away only when the current handler is a Page; otherwise only
        // SkinID is recorded.
        Page page = HttpContext.Current.Handler as Page;

        if (page != null)
        {
          ddl.ApplyStyleSheetSkin(page);
        }
      }

      container.Controls.Add(ddl);
    }

    #endregion ITemplate Members #################################################################

    private void BindCodeList(object sender, EventArgs e)
    {
      BoundDropDownList ddl = (BoundDropDownList)sender;

      ApplyStyle(ddl);

      ddl.DataSource = BoundField.CodeList.DataSource;
      ddl.DataValueField = BoundField.CodeList.ValueMember;
      ddl.DataTextField = BoundField.CodeList.DisplayMember;

      bool forReadOnly = ConfigureAccessMode(ddl);

      if (forReadOnly)
      {
        ddl.BackColor = Color.Transparent; // Hide cell border
        ddl.Style["cursor"] = "pointer";
      }
    }

    private void SetSelectedValue(object sender, EventArgs e)
    {
      BoundDropDownList ddl = (BoundDropDownList)sender;
      // The list must sit directly in a DataGrid row, whose DataItem supplies the value under the
      // field's binding name.
      DataGridItem container = (DataGridItem)ddl.NamingContainer;
      object cellValue = DataBinder.Eval(container.DataItem, BoundField.BindingName);
      EnsureNullItem(ddl);

      if (cellValue != null && !Convert.IsDBNull(cellValue))
      {
        // The string form must match an item value, e.g. a cell holding 5 selects the item whose
        // value is "5".
        ddl.SelectedValue = cellValue.ToString();
      }
      else
      {
        // With the null item disabled, index 0 is the first code list entry instead.
        ddl.SelectedIndex = 0; // NULL is selected when cell is null
      }
    }

    private void EnsureNullItem(BoundDropDownList ddl)
    {
      if (!NullItemEnabled) { return; }

      // If the code list already has an item whose value equals NullItemValue, nothing is
      // inserted, so index 0 may be some other entry.
      bool found = !(ddl.Items.FindByValue(NullItemValue) == null);

      if (found) { return; }

      ddl.Items.Insert(0, new ListItem(NullItemText, NullItemValue));
    }

    public virtual bool NullItemEnabled
    {
      get { return nullItemEnabled; }
      set { nullItemEnabled = value; }
    }

    public virtual string NullItemValue
    {
      get { return nullItemValue; }
      set { nullItemValue = value; }
    }

    public virtual string NullItemText
    {
      get { return nullItemText; }
      set { nullItemText = value; }
    }
  }
}
