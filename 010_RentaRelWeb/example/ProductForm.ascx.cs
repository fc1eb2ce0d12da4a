using System.Web.UI.WebControls;
using Northwind.BL;
using Northwind.ORM;
using RentaRel.BusinessLayer;

namespace RentaRel.Web.Example
{
    /// <summary>
    /// Entity form of a product: its name, and its category through a BoundLookup whose parent binding registers the
    /// category search (CategoriesLookup) that the lookup opens on the search page.
    /// </summary>
    public class ProductForm : BusinessObjectUserControlBase<Products>
    {
        protected Label lblHeader, lblNameCaption, lblCategoryCaption, lblError;
        protected BoundTextBox txtName;
        protected BoundLookup lkpCategory;
        protected SearchProviderBuilder spbCategory;
        protected TemplateButton btnSave, btnDeactivate, btnCancel;

        protected override void InitBindings()
        {
            HeaderControl = lblHeader;
            SaveButton = btnSave;
            DeactivateButton = btnDeactivate;
            CancelButton = btnCancel;
            ((BusinessObjectBindingContext)Bindings.FieldBindings).SetMainErrorLabel(lblError);

            ICaptionProvider captions = ProductsFactory.NewBusinessObject(UserSession.UiCulture, null);
            ProductsMeta table = ProductsMeta.Instance;
            BindField(table.Productname, captions, txtName, lblNameCaption);
            BindField(table.Categoryid, captions, lkpCategory, lblCategoryCaption, "CategoriesParent.Categoryname");
            Bindings.ParentBindings.Add(new ParentLookupBinding<CategoriesMeta, CategoriesLookup>(CategoriesDescriptor.Instance,
                table.Categoryid, lkpCategory, spbCategory, "CategoryForm.aspx", null, null));
        }
    }
}
