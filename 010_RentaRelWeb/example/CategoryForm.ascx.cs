/*
 * Defines the category entity form. InitBindings hands the header, the three buttons and the error
 * label to the base class, and binds three Categories fields, each to a text box and its caption
 * label.
 */
using System.Web.UI.WebControls;
using Northwind.BL;
using Northwind.ORM;
using RentaRel.BusinessLayer;

namespace RentaRel.Web.Example
{
    /// <summary>
    /// Entity form of a category: its id (read-only, the database sets it), name (required) and description, with
    /// Save, Deactivate and Cancel, on BusinessObjectUserControlBase.
    /// </summary>
    public class CategoryForm : BusinessObjectUserControlBase<Categories>
    {
        protected Label lblHeader, lblIdCaption, lblNameCaption, lblDescriptionCaption, lblError;
        protected BoundTextBox txtId, txtName, txtDescription;
        protected TemplateButton btnSave, btnDeactivate, btnCancel;

        protected override void InitBindings()
        {
            HeaderControl = lblHeader;
            SaveButton = btnSave;
            DeactivateButton = btnDeactivate;
            CancelButton = btnCancel;
            // A click on Cancel goes to the base class's cancel handling as a "Cancel" command
            // with no argument.
            CancelButton.Click += delegate { HandleCancelCommand(CancelButton, new CommandEventArgs("Cancel", null)); };
            ((BusinessObjectBindingContext)Bindings.FieldBindings).SetMainErrorLabel(lblError);

            // This new object serves only as the caption source for the labels; the edited object
            // comes from BizObject, which the host page sets.
            ICaptionProvider captions = CategoriesFactory.NewBusinessObject(UserSession.UiCulture, null);
            CategoriesMeta table = CategoriesMeta.Instance;
            BindField(table.Categoryid, captions, txtId, lblIdCaption);
            BindField(table.Categoryname, captions, txtName, lblNameCaption);
            BindField(table.Description, captions, txtDescription, lblDescriptionCaption);
        }
    }
}
