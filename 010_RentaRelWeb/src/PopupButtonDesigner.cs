using System.Web.UI.Design;

namespace RentaRel.Web
{
  /// <summary>
  /// Design-time rendering is delegated to the PopupButton control itself. The component must be a
  /// PopupButton, or the cast fails.
  /// </summary>
  internal class PopupButtonDesigner : ControlDesigner
  {
    public override string GetDesignTimeHtml()
    {
      PopupButton control = (PopupButton)this.Component;
      return control.GetDesignTimeHtml();
    }
  }
}
