using System;
using RentaRel.BusinessLayer;
using RentaRel.Core;
using Northwind.ORM;

#pragma warning disable 1591

namespace Northwind.BL {
    /// <summary>
    /// A search engine class that allows creating search interfaces for searching customers.
    /// </summary>
    [Serializable()]
    public class CustomersSearch : SearchEngineBuilderBase<CustomersMeta> {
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
        /// Creates a new search engine builder that specifies a list of search and display fields for searching customers.
        /// </summary>
        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData) {
            // Create the search engine
            SearchEngine searchEngine = new SearchEngine(Table);

            // Search only "not deleted" entities
            searchEngine.Filter.And(Table.Status, RecordStatus.Active);

            // Adds the actor's read restrictions with no extra deleted-row handling. The status
            // filter above already limits results to OK rows.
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

            // All address and contact text fields can be searched. Id and Status are not search
            // fields.
            searchEngine.SearchFields.Add(Table.Companyname, GetFieldCaption(Table.Companyname));
            searchEngine.SearchFields.Add(Table.Contactname, GetFieldCaption(Table.Contactname));
            searchEngine.SearchFields.Add(Table.Contacttitle, GetFieldCaption(Table.Contacttitle));
            searchEngine.SearchFields.Add(Table.Address, GetFieldCaption(Table.Address));
            searchEngine.SearchFields.Add(Table.City, GetFieldCaption(Table.City));
            searchEngine.SearchFields.Add(Table.Region, GetFieldCaption(Table.Region));
            searchEngine.SearchFields.Add(Table.Postalcode, GetFieldCaption(Table.Postalcode));
            searchEngine.SearchFields.Add(Table.Country, GetFieldCaption(Table.Country));
            searchEngine.SearchFields.Add(Table.Phone, GetFieldCaption(Table.Phone));
            searchEngine.SearchFields.Add(Table.Fax, GetFieldCaption(Table.Fax));

            // The display order follows the order of these calls. Status is shown even though the
            // filter only returns OK rows.
            searchEngine.DisplayFields.Add(Table.Companyname, GetFieldCaption(Table.Companyname));
            searchEngine.DisplayFields.Add(Table.Contactname, GetFieldCaption(Table.Contactname));
            searchEngine.DisplayFields.Add(Table.Contacttitle, GetFieldCaption(Table.Contacttitle));
            searchEngine.DisplayFields.Add(Table.Address, GetFieldCaption(Table.Address));
            searchEngine.DisplayFields.Add(Table.City, GetFieldCaption(Table.City));
            searchEngine.DisplayFields.Add(Table.Region, GetFieldCaption(Table.Region));
            searchEngine.DisplayFields.Add(Table.Postalcode, GetFieldCaption(Table.Postalcode));
            searchEngine.DisplayFields.Add(Table.Country, GetFieldCaption(Table.Country));
            searchEngine.DisplayFields.Add(Table.Phone, GetFieldCaption(Table.Phone));
            searchEngine.DisplayFields.Add(Table.Fax, GetFieldCaption(Table.Fax));
            searchEngine.DisplayFields.Add(Table.Status, GetFieldCaption(Table.Status));

            // The key is shown only to actors holding this permission. Unlike the category search,
            // it is appended last.
            if (actorRequestingData.HasPermission("Customers_SearchByPk"))
                searchEngine.DisplayFields.Add(Table.Id, GetFieldCaption(Table.Id));

            // subtype
            if (CustomersDescriptor.Instance.Fields.SubtypeIdPropertyName != null)
            {
                // A subtype column is added only if the descriptor names one. The null caption and
                // the true flag mark it as a hidden helper field rather than a visible column.
                IDbColumn subtypeIdField = Table.Columns.GetByPropertyName(CustomersDescriptor.Instance.Fields.SubtypeIdPropertyName);
                searchEngine.DisplayFields.Add(subtypeIdField, null, true);
            }

            return searchEngine;
        }
    }
}
