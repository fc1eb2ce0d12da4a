using System.Web.UI.Design;

namespace RentaRel.Web
{
  /// <summary>
  /// Design-time rendering is delegated to the CommandToolBar control itself. The component must be a
  /// CommandToolBar, or the cast fails.
  /// </summary>
  internal class CommandToolBarDesigner : ControlDesigner
  {
    public override string GetDesignTimeHtml()
    {
      CommandToolBar control = (CommandToolBar)this.Component;
      return control.GetDesignTimeHtml();
    }
  }
}
