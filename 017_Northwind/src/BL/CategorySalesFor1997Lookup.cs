using System;
using RentaRel.BusinessLayer;
using RentaRel.Core;
using Northwind.ORM;

#pragma warning disable 1591

namespace Northwind.BL {
    /// <summary>
    /// A lookup engine for searching category sales for 1997 by name.
    /// </summary>
    [Serializable()]
    public class CategorySalesFor1997Lookup : SearchEngineBuilderBase<CategorySalesFor1997Meta> {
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

            // There is no status filter and no access filter here, so every row is visible to any
            // actor. With no default property, this falls back to Categoryname.
            IDbColumn sortByField = (string.IsNullOrEmpty(CategorySalesFor1997EntityDescriptor.Instance.Fields.DefaultPropertyName) ? Table.Categoryname : Table.Columns.GetByPropertyName(CategorySalesFor1997EntityDescriptor.Instance.Fields.DefaultPropertyName));
            searchEngine.SearchFields.Add(sortByField, GetFieldCaption(sortByField));
            searchEngine.DisplayFields.Add(sortByField, GetFieldCaption(sortByField));

            // Return the search engine instance
            return searchEngine;
        }
    }
}
