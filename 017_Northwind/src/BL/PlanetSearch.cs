using System;
using RentaRel.BusinessLayer;
using RentaRel.Core;
using Northwind.ORM;

namespace Northwind.BL
{
  /// <summary>
  /// This class defines search engine and relevant field lists used to build the search engine
  /// that users may use to search and look up  <see cref="PlanetEntity"/>  entities.
  /// </summary>
  [Serializable]
  public class PlanetSearch : SearchEngineBuilderBase<PlanetMeta>
  {
    /// <summary>
    /// Configures localizable text in this builder to use a default message source (provided via MessageHelper). Implements SearchEngineBuilderBase.EnsureMessageSource abstract property.
    /// </summary>
    protected override TextSourceInitializer EnsureMessageSource
    {
      get { return new TextSourceInitializer(MessageHelper.EnsureInstance);  }
    }

    /// <summary>
    /// Configures a predefined search engine that is ready for search operations against  <see cref="PlanetEntity"/> entity.
    /// </summary>
    public override ISearchEngine CreateSearchEngine(IActor actorRequestingData)
    {
      SearchEngine se = new SearchEngine(Table);

      // Without the permission, Name is neither searchable nor displayed, and the engine may end
      // up with no fields.
      if (actorRequestingData.HasPermission("Planet_SearchByPk"))
        se.SearchFields.Add(Table.Name, GetFieldCaption(Table.Name));
      if (actorRequestingData.HasPermission("Planet_SearchByPk"))
        se.DisplayFields.Add(Table.Name, GetFieldCaption(Table.Name));

      // A subtype column is added to the display fields only when the descriptor names one.
      if (((IDataObjectDescriptor)PlanetDescriptor.Instance).Fields.SubtypeIdPropertyName != null)
      {
        IDbColumn subTypeColumn = Table.Columns.GetByPropertyName((((IDataObjectDescriptor)PlanetDescriptor.Instance).Fields.SubtypeIdPropertyName));
        se.DisplayFields.Add(subTypeColumn, null, true);
      }

      return se;
    }

    public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

  }
}
