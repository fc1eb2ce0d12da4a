using System.Web.UI.Design;

namespace RentaRel.Web
{
  /// <summary>
  /// Design-time rendering is delegated to the BoundLookup control itself. The component must be a
  /// BoundLookup, or the cast fails.
  /// </summary>
  internal class BoundLookupDesigner : ControlDesigner
  {
    public override string GetDesignTimeHtml()
    {
      BoundLookup control = (BoundLookup)this.Component;
      return control.GetDesignTimeHtml();
    }
  }
}
