using System;
using System.Web.UI.WebControls;
using Northwind.BL;
using RentaRel.BusinessLayer;

namespace RentaRel.Web.Example
{
    /// <summary>
    /// Hosts the category form user control for the category named by the query ("Categoryid") and tells what the
    /// form did: saved, deactivated or canceled.
    /// </summary>
    public class CategoryFormPage : ExamplePage
    {
        protected CategoryForm category;
        protected Label lblInfo;

        protected void Page_Load(object sender, EventArgs e)
        {
            Categories bizObject = CategoriesFactory.NewBusinessObject(UserSession.UiCulture, null);
            bizObject.Categoryid = int.Parse(Request.QueryString["Categoryid"]);
            bizObject.Fetch(UserSession.Actor, DataAccessScope.EntityOnly, true);
            category.BizObject = bizObject;
            category.Saved += delegate { lblInfo.Text = UiMessages.DataSuccessfullySaved; };
            category.Deactivated += delegate { lblInfo.Text = "Deactivated."; };
            category.Canceled += delegate { Response.Redirect("Default.aspx"); };
        }
    }
}
