using System;
using RentaRel.BusinessLayer;
using RentaRel.Core;
using Northwind.ORM;

#pragma warning disable 1591

namespace Northwind.BL {
    /// <summary>
    /// A lookup engine for searching customers by name.
    /// </summary>
    [Serializable()]
    public class CustomersLookup : SearchEngineBuilderBase<CustomersMeta> {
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

            // With AccessFilterOptions.None, this adds only the actor's read restrictions and no
            // special handling for deleted rows. The status filter above still hides rows that are
            // not OK.
            SecurityUtil.ApplyAccessFilterToSearchEngine(
                // Data object descriptor that specifies security restrictions for entity type CustomersEntity
                CustomersDescriptor.Instance,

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

            // With no default property, this falls back to Companyname. A default property name
            // that matches no column gives a null column here.
            IDbColumn sortByField = (string.IsNullOrEmpty(CustomersEntityDescriptor.Instance.Fields.DefaultPropertyName) ? Table.Companyname : Table.Columns.GetByPropertyName(CustomersEntityDescriptor.Instance.Fields.DefaultPropertyName));
            searchEngine.SearchFields.Add(sortByField, GetFieldCaption(sortByField));
            searchEngine.DisplayFields.Add(sortByField, GetFieldCaption(sortByField));

            // Return the search engine instance
            return searchEngine;
        }
    }
}
