using System.Web.UI.Design;

namespace RentaRel.Web
{
    /// <summary>
    /// Design-time renderer that shows the popup button even when its Visible property is false.
    /// </summary>
    public class TemplatePopupButtonDesigner : ControlDesigner
    {
        // Make the control always visible at design time even if it is hidden at runtime.
        public override string GetDesignTimeHtml()
        {
            TemplatePopupButton canvas = (TemplatePopupButton)Component;
            bool oldValue = canvas.Visible;

            canvas.Visible = true;
            string result = canvas.GetDesignTimeHtml();
            // Restore the runtime value so design-time rendering does not persist a changed
            // Visible setting.
            canvas.Visible = oldValue;

            return result;
        }
    }
}
