using System;
using System.Web.UI.WebControls;

namespace RentaRel.Web.Example
{
    /// <summary>
    /// A BoundLookup whose popup is LookupPopup.aspx. Its client functions carry fixed names, which the popup page's
    /// accept command calls in this page; a postback shows the key and text that were written back.
    /// </summary>
    public class LookupPage : ExamplePage
    {
        protected BoundLookup lkpCategory;
        protected Label lblChosen;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (IsPostBack)
                lblChosen.Text = lkpCategory.SelectedValue + " " + lkpCategory.Text;
        }
    }
}
