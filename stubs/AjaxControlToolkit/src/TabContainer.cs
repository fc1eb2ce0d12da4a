// Stand-in for AjaxControlToolkit's TabContainer: the entity form user control only holds one as a property, so this
// is a plain container that renders its child controls inside a div.
using System.Web.UI;
using System.Web.UI.WebControls;

namespace AjaxControlToolkit
{
    [ParseChildren(false)]
    [PersistChildren(true)]
    public class TabContainer : WebControl
    {
        public TabContainer()
            : base(HtmlTextWriterTag.Div)
        {
        }
    }
}
