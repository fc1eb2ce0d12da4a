using System;
using RentaRel.BusinessLayer;
using RentaRel.Core;
using Northwind.ORM;

#pragma warning disable 1591

namespace Northwind.BL {
    /// <summary>
    /// A lookup engine for searching categories by name.
    /// </summary>
    [Serializable()]
    public class CategoriesLookup : SearchEngineBuilderBase<CategoriesMeta> {
        /// <summary>
        /// Controls how are rows marked for deletion and also which database rows are visible
        /// depending on the identity of the access requestor.
        /// </summary>
        public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

        /// <summary>
        /// Ensures the shared message texts are loaded before field captions are looked up.
        /// </summary>
        protected override TextSourceInitializer EnsureMessageSource {
            get { return MessageHelper.EnsureInstance; }
        }

        /// <summary>
        /// Creates a new search engine that was constructed from search parameters set by the user and that is ready
        /// to execute the search and and return a collection of matching database rows.
        /// </summary>
        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData) {
            // Create the search engine
            SearchEngine searchEngine = new SearchEngine(Table);

            // Search only the "Not deleted" rows by default
            searchEngine.Filter.And(Table.Status, RecordStatus.Active);

            // Runs after the status filter, so security restrictions are added on top of the
            // not-deleted condition.
            SecurityUtil.ApplyAccessFilterToSearchEngine(
                // Data object descriptor that specifies security restrictions for entity type CategoriesEntity
                CategoriesDescriptor.Instance,

                // Data table metadata object
                Table,
                    
                // User information 
                actorRequestingData, 

                // Search engine that links the data source to the query
                searchEngine,

                // Required access mode for the data source row
                AccessMode.Read,
                    
                // Optional flags to control handling of deleted rows
                RowLevelSecurityOptions);

            // This reads CategoriesEntityDescriptor, while the security filter above uses
            // CategoriesDescriptor. A default property set on only one of them will not be seen by
            // the other. With no default property, the lookup searches and shows Categoryname.
            IDbColumn sortByField = (string.IsNullOrEmpty(CategoriesEntityDescriptor.Instance.Fields.DefaultPropertyName) ? Table.Categoryname : Table.Columns.GetByPropertyName(CategoriesEntityDescriptor.Instance.Fields.DefaultPropertyName));
            // The lookup exposes a single field, used both for searching and for display.
            searchEngine.SearchFields.Add(sortByField, GetFieldCaption(sortByField));
            searchEngine.DisplayFields.Add(sortByField, GetFieldCaption(sortByField));

            // Return the search engine instance
            return searchEngine;
        }
    }
}
