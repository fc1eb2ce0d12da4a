using System;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
using Northwind.ORM;

namespace Northwind.BL
{
  /// <summary>
  /// Used when preparing code lists from the table Planet.
  /// </summary>
  [Serializable]
  public class PlanetCodeList : ICodeListProvider
  {
    /// <summary>
    /// This method is invoked by system when a code list needs to be generated for the
    /// Planet entity. It provides list of data that user may select using
    /// predefined selection dialog.
    /// </summary>
    /// <remarks>
    /// The code list uses the Name column as the key and the descriptor's default property
    /// (or Name if none is set) as the display text, sorted by the display text.
    /// </remarks>
    /// <param name="actorRequestingData">
    /// An instance of actor that should be provided when you want to apply security filters.
    /// Otherwise, you may provide null reference, but this does not guarantee that
    /// data seen by the requesting user will be properly filtered. For filters to take effect, data has to be provided within the user's actor context.
    /// </param>
    [Remoteable]
    public virtual ICodeList FetchCodeList(IActor actorRequestingData)
    {
      PlanetMeta x = new PlanetMeta();
      SearchCondition condition = new SearchCondition();
      IDbColumn nameColumn;
      // Without a default property, Name serves as both key and display text; otherwise the
      // display column is looked up by that property name.
      if (string.IsNullOrEmpty(((IDataObjectDescriptor)PlanetDescriptor.Instance).Fields.DefaultPropertyName))
        nameColumn = x.Name;
      else
        nameColumn = x.Columns.GetByPropertyName(((IDataObjectDescriptor)PlanetDescriptor.Instance).Fields.DefaultPropertyName);

      // The key is always Name, and the list is sorted by the display column; the actor is not
      // passed on to the fetch.
      return OrmUtil.FetchCodeList(null, x.Name, nameColumn, condition, nameColumn);
    }
  }
}
