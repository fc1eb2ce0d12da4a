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
  public class PlanetLookup : SearchEngineBuilderBase<PlanetMeta>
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

      // Without a default property, the table's Name is used as the column; otherwise the default
      // property's column is looked up, and a name that matches no column gives that lookup's
      // result.
      IDbColumn defaultColumn = string.IsNullOrEmpty(PlanetEntityDescriptor.Instance.Fields.DefaultPropertyName)
        ? base.Table.Name
        : base.Table.Columns.GetByPropertyName(PlanetEntityDescriptor.Instance.Fields.DefaultPropertyName);

      // The same column serves for both searching and display, so the lookup shows one field only.
      se.SearchFields.Add(defaultColumn, GetFieldCaption(defaultColumn));
      se.DisplayFields.Add(defaultColumn, GetFieldCaption(defaultColumn));

      return se;
    }

    public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

  }
}
