using System;
using System.Web.UI.WebControls;
using Northwind.BL;
using RentaRel.BusinessLayer;

namespace RentaRel.Web.Example
{
    /// <summary>
    /// Grid editing: the lines of the order named by the query ("Orderid") in a BoundDataGrid, through a
    /// BusinessObjectsGridAdapter. A clicked row is selected; Edit, Insert and Remove act on the selected rows, Accept
    /// writes the edited rows into their objects (a row whose values do not parse or break a rule keeps its errors and
    /// stays in edit mode), Reject drops the edits, Save accepts and saves the order with its lines. The footer sums
    /// the quantities. The order stays in the session while it is edited.
    /// </summary>
    public class OrderDetailsPage : ExamplePage
    {
        protected BoundDataGrid grdDetails;
        protected Label lblOrder, lblInfo;
        protected Button btnSave;

        private Orders order;
        private BusinessObjectsGridAdapter adapter;

        private string OrderKey
        {
            get { return "OrderDetailsPage.Order." + Request.QueryString["Orderid"]; }
        }

        protected void Page_Init(object sender, EventArgs e)
        {
            IMessageFormatter formatter = UserSession.Formatter;
            BindableField product = new BindableField("Productid", "Product", typeof(int));
            product.CodeList = new CodeList(new ProductsLookup().CreateSearchEngine(UserSession.Actor).Search(null), "PRODUCTID", "PRODUCTNAME");
            AddColumn(new BoundDropDownListTemplate(product, formatter) { NullItemEnabled = false });
            AddColumn(new BoundTextBoxTemplate(new BindableField("Unitprice", "Unit price", typeof(decimal)), formatter));
            AddColumn(new BoundTextBoxTemplate(new BindableField("Quantity", "Quantity", typeof(int)), formatter));
            AddColumn(new BoundTextBoxTemplate(new BindableField("Discount", "Discount", typeof(float)), formatter));
            new GridFoooterSum("Quantity", typeof(int), "Total: {0}").AssignToGrid(grdDetails);
        }

        private void AddColumn(BoundTemplateBase template)
        {
            TemplateColumn column = new TemplateColumn();
            column.HeaderText = template.BoundField.Caption;
            column.ItemTemplate = template;
            grdDetails.Columns.Add(column);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            order = Session[OrderKey] as Orders;
            if (!IsPostBack || order == null)
            {
                order = OrdersFactory.NewBusinessObject(UserSession.UiCulture, null);
                order.Orderid = int.Parse(Request.QueryString["Orderid"]);
                order.Fetch(UserSession.Actor, DataAccessScope.Children, true);
                Session[OrderKey] = order;
            }
            lblOrder.Text = order.Orderid.ToString();
            btnSave.Text = UiMessages.SaveText;

            adapter = new BusinessObjectsGridAdapter(grdDetails, order.OrderDetailsChildren);
            adapter.DefaultParseError = UiMessages.DefaultParseError;
            adapter.IntegerParseError = UiMessages.IntegerParseError;
            adapter.NumberParseError = UiMessages.NumberParseError;
            adapter.DatetimeParseError = UiMessages.DateTimeParseError;
            if (!IsPostBack)
            {
                adapter.Reset();
                adapter.DataBind();
            }
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            adapter.EditSelected();
        }

        protected void btnInsert_Click(object sender, EventArgs e)
        {
            OrderDetails line = OrderDetailsFactory.NewBusinessObject(UserSession.UiCulture, null);
            line.Orderid = order.Orderid;
            adapter.Insert(line);
        }

        protected void btnRemove_Click(object sender, EventArgs e)
        {
            adapter.RemoveSelected();
        }

        protected void btnAccept_Click(object sender, EventArgs e)
        {
            adapter.AcceptChanges(ValidationLevel.RulesThatDontRequireDatabaseAccess);
        }

        protected void btnReject_Click(object sender, EventArgs e)
        {
            adapter.RejectChanges();
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            if (adapter.AcceptChanges(ValidationLevel.RulesThatDontRequireDatabaseAccess).HasBrokenRules)
                return;
            order.Save(UserSession.Actor, true);
            Session.Remove(OrderKey);
            lblInfo.Text = UiMessages.DataSuccessfullySaved;
        }
    }
}
