/*
 * Builds designer preview HTML by casting the designed component to SearchFilter and asking it for
 * the markup.
 */
using System.Web.UI.Design;

namespace RentaRel.Web
{
  internal class SearchFilterDesigner : ControlDesigner
  {
    public override string GetDesignTimeHtml()
    {
      SearchFilter control = (SearchFilter)this.Component;
      return control.GetDesignTimeHtml();
    }
  }
}
