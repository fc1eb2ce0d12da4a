using System.Web.UI;
using System.Web.UI.WebControls;

namespace RentaRel.Web
{
    /// <summary>
    /// The label that <see cref="BoundLabelTemplate"/> puts into a grid cell when the cell needs an element for its
    /// CSS class, width or styles; its own type lets skins address it apart from other labels.
    /// </summary>
    [ToolboxData("<{0}:BoundLabel runat=server></{0}:BoundLabel>")]
    public class BoundLabel : Label
    {
    }
}
