using System;
using System.Collections.Generic;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Northwind.BL;
using RentaRel.BusinessLayer;

namespace RentaRel.Web.Example
{
    /// <summary>
    /// The popup of Lookup.aspx: lists the active categories through Northwind's CategoriesLookup search engine.
    /// Choosing one runs the accept command of a BoundLookup that carries the host page's function names, which writes
    /// the key and the name back into the host page; Cancel runs its cancel command, which hides the popup.
    /// </summary>
    public class LookupPopupPage : ExamplePage
    {
        protected Repeater rptCategories;
        protected HtmlAnchor lnkCancel;

        private readonly BoundLookup client = new BoundLookup();

        protected void Page_Load(object sender, EventArgs e)
        {
            client.DisplayValuesJScript = "CategoryLookup_SetVals";
            client.HideLookupJScript = "CategoryLookup_Hide";

            if (!IsPostBack)
            {
                rptCategories.DataSource = ((SearchEngine)new CategoriesLookup().CreateSearchEngine(UserSession.Actor)).Search(null);
                rptCategories.DataBind();
            }
            lnkCancel.InnerText = UiMessages.CancelText;
            lnkCancel.Attributes["onclick"] = client.CreateCancelCommand(true, UiMessages.CancelText).ExecuteOnClient + "; return false;";
        }

        protected void rptCategories_ItemCommand(object source, RepeaterCommandEventArgs e)
        {
            object id = e.CommandArgument;
            string name = ((LinkButton)e.CommandSource).Text;
            IWebCommand accept = client.CreateAcceptCommand(true, "Select", new string[] { "Id", "Name" });
            accept.SetParameterProviderMethod(delegate(ICommand cmd)
            {
                cmd.Parameters.Add(new Dictionary<string, object> { { "Id", id }, { "Name", name } });
            });
            accept.Execute(this, UserSession.Actor);
        }
    }
}
