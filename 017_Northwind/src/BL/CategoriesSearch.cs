using System;
using RentaRel.BusinessLayer;
using RentaRel.Core;
using Northwind.ORM;

#pragma warning disable 1591

namespace Northwind.BL {
    /// <summary>
    /// A search engine class that allows creating search interfaces for searching categories.
    /// </summary>
    [Serializable()]
    public class CategoriesSearch : SearchEngineBuilderBase<CategoriesMeta> {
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
        /// Creates a new search engine builder that specifies a list of search and display fields for searching categories.
        /// </summary>
        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData) {
            // Create the search engine
            SearchEngine searchEngine = new SearchEngine(Table);

            // Search only "not deleted" entities
            searchEngine.Filter.And(Table.Status, RecordStatus.Active);

            // Read access is filtered per actor on top of the not-deleted condition.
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

            // Users can search by name and description only. The key is never a search field.
            searchEngine.SearchFields.Add(Table.Categoryname, GetFieldCaption(Table.Categoryname));
            searchEngine.SearchFields.Add(Table.Description, GetFieldCaption(Table.Description));

            // The key column is shown only to actors holding this permission. It is added first,
            // so when present it becomes the leading display column.
            if (actorRequestingData.HasPermission("Categories_SearchByPk"))
                searchEngine.DisplayFields.Add(Table.Categoryid, GetFieldCaption(Table.Categoryid));
            searchEngine.DisplayFields.Add(Table.Categoryname, GetFieldCaption(Table.Categoryname));
            searchEngine.DisplayFields.Add(Table.Description, GetFieldCaption(Table.Description));
            searchEngine.DisplayFields.Add(Table.Status, GetFieldCaption(Table.Status));

            // subtype
            if (CategoriesDescriptor.Instance.Fields.SubtypeIdPropertyName != null)
            {
                // A subtype column is added only if the descriptor names one. The null caption and
                // the true flag mark it as a hidden helper field rather than a visible column.
                IDbColumn subtypeIdField = Table.Columns.GetByPropertyName(CategoriesDescriptor.Instance.Fields.SubtypeIdPropertyName);
                searchEngine.DisplayFields.Add(subtypeIdField, null, true);
            }

            return searchEngine;
        }
    }
}
