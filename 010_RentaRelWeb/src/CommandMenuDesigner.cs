using System.Web.UI.Design;

namespace RentaRel.Web
{
  /// <summary>
  /// Design-time rendering is delegated to the CommandMenu control itself. The component must be a
  /// CommandMenu, or the cast fails.
  /// </summary>
  internal class CommandMenuDesigner : ControlDesigner
  {
    public override string GetDesignTimeHtml()
    {
      CommandMenu control = (CommandMenu)this.Component;
      return control.GetDesignTimeHtml();
    }
  }
}
