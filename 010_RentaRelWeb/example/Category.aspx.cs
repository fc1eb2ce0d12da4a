using System;
using System.Web.UI.WebControls;
using Northwind.BL;
using RentaRel.BusinessLayer;

namespace RentaRel.Web.Example
{
    /// <summary>
    /// Field binding: the fields of the Categories record named by the query ("Categoryid"), or of a new one without
    /// it, bound to BoundTextBox and BoundCheckBox controls. A GET shows the saved values, Save writes the edited ones
    /// (nothing when a value does not parse, its error is shown instead), and "readonly=1" shows the fields as labels.
    /// </summary>
    public class CategoryPage : ExamplePage
    {
        protected BoundTextBox txtId, txtName, txtDescription;
        protected BoundCheckBox chkActive;
        protected Label lblError, lblInfo;
        protected Button btnSave;

        private Categories category;
        private BusinessObjectBindingContext binding;

        protected void Page_Load(object sender, EventArgs e)
        {
            category = CategoriesFactory.NewBusinessObject(UserSession.UiCulture, null);
            if (Request.QueryString["Categoryid"] != null)
            {
                category.Categoryid = int.Parse(Request.QueryString["Categoryid"]);
                category.Fetch(UserSession.Actor, DataAccessScope.EntityOnly, true);
            }

            binding = new BusinessObjectBindingContext(UserSession.Formatter, lblError, UiMessages.DefaultParseError,
                UiMessages.IntegerParseError, UiMessages.NumberParseError, UiMessages.DateTimeParseError);
            binding.BindField("Categoryid", typeof(int), category, txtId);
            binding.BindField("Categoryname", typeof(string), category, txtName);
            binding.BindField("Description", typeof(string), category, txtDescription);
            chkActive.TrueValue = (short)1;
            chkActive.FalseValue = (short)0;
            binding.BindField("Status", typeof(short), category, chkActive);

            btnSave.Text = UiMessages.SaveText;
            btnSave.ToolTip = UiMessages.SaveToolTip;
            if (Request.QueryString["readonly"] == "1")
            {
                binding.PropagateAccessMode(FieldAccessMode.ReadOnly);
                btnSave.Visible = false;
            }

            if (!IsPostBack)
                binding.DisplayBusinessObject(category);
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            binding.ClearAllErrors();
            BusinessRuleCollection errors = binding.PopulateBusinessObject(category, true);
            if (errors.Count == 0)
            {
                category.Save(UserSession.Actor, true);
                lblInfo.Text = UiMessages.DataSuccessfullySaved;
            }
        }
    }
}
