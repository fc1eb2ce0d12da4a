using System;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using Northwind.ORM;

namespace Northwind.BL
{
    /// <summary>
    /// ProductsMeta lookup.
    /// </summary>
    [Serializable]
    public class ProductsLookup: SearchEngineBuilderBase<ProductsMeta>
    {
        /// <summary>
        /// AccessFilterOptions used to control access to this lookup's data.
        /// </summary>
        public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

        #region MessageSource
        /// <summary>
        /// Specifies a method of getting a text source.
        /// </summary>
        protected override TextSourceInitializer EnsureMessageSource
        {
            // A new initializer is returned on each get; it points at MessageHelper.EnsureInstance
            // to load captions.
            get { return new TextSourceInitializer(MessageHelper.EnsureInstance); }
        }
        #endregion

        /// <summary>
        /// Initializes the search engine.
        /// </summary>
        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData)
        {
            #region Search definition
            // A pick list searches and shows just one column, the product's default property, or
            // Productname when none is set.
            SearchEngine searchEngine = new SearchEngine(Table);
            //Base table must meet the following criterium:
            searchEngine.Filter.And(Table.Status, RecordStatus.Active);

            // With AccessFilterOptions.None this still applies the actor's read rights for
            // products on top of the Active status filter.
            SecurityUtil.ApplyAccessFilterToSearchEngine(ProductsDescriptor.Instance, Table, actorRequestingData, searchEngine, AccessMode.Read, RowLevelSecurityOptions);

            
            //Mark searchEngine's search fields (they can be used in filtering).
            IDbColumn searchColumn = (string.IsNullOrEmpty(ProductsEntityDescriptor.Instance.Fields.DefaultPropertyName) ? Table.Productname : Table.Columns.GetByPropertyName(ProductsEntityDescriptor.Instance.Fields.DefaultPropertyName));
            // The same column is used as the only search field and the only display field.
            searchEngine.SearchFields.Add(searchColumn, GetFieldCaption(searchColumn));
            

            //Mark searchEngine's display fields (they can be shown in results, and are always included in query).
            searchEngine.DisplayFields.Add(searchColumn, GetFieldCaption(searchColumn));
            
            #endregion

            return searchEngine;


        }

    }
}
