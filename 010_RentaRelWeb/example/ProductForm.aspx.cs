using System;
using System.Web.UI.WebControls;
using Northwind.BL;
using RentaRel.BusinessLayer;

namespace RentaRel.Web.Example
{
    /// <summary>
    /// Hosts the product form user control for the product named by the query ("Productid"), with its parents.
    /// </summary>
    public class ProductFormPage : ExamplePage
    {
        protected ProductForm product;
        protected Label lblInfo;

        protected void Page_Load(object sender, EventArgs e)
        {
            Products bizObject = ProductsFactory.NewBusinessObject(UserSession.UiCulture, null);
            bizObject.Productid = int.Parse(Request.QueryString["Productid"]);
            bizObject.Fetch(UserSession.Actor, DataAccessScope.Parents, true);
            product.BizObject = bizObject;
            product.Saved += delegate { lblInfo.Text = UiMessages.DataSuccessfullySaved; };
        }
    }
}
