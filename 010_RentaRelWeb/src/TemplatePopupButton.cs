using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;

namespace RentaRel.Web
{
    /// <summary>
    /// A <see cref="PopupButton"/> that the designer shows even while it is hidden at run time.
    /// </summary>
    [ToolboxData("<{0}:TemplatePopupButton runat=server></{0}:TemplatePopupButton>")]
    [Designer(typeof(TemplatePopupButtonDesigner), typeof(IDesigner))]
    public class TemplatePopupButton : PopupButton
    {
    }
}
