using System;
using RentaRel.BusinessLayer;
using RentaRel.Core;
using Northwind.ORM;

#pragma warning disable 1591

namespace Northwind.BL {
    /// <summary>
    /// A search engine class that allows creating search interfaces for searching category sales for 1997.
    /// </summary>
    [Serializable()]
    public class CategorySalesFor1997Search : SearchEngineBuilderBase<CategorySalesFor1997Meta> {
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
        /// Creates a new search engine builder that specifies a list of search and display fields for searching category sales for 1997.
        /// </summary>
        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData) {
            // Create the search engine
            SearchEngine searchEngine = new SearchEngine(Table);

            // Only the name is searchable, and the sales value is displayed only. Rows are not
            // filtered by status or by actor.
            searchEngine.SearchFields.Add(Table.Categoryname, GetFieldCaption(Table.Categoryname));

            searchEngine.DisplayFields.Add(Table.Categoryname, GetFieldCaption(Table.Categoryname));
            searchEngine.DisplayFields.Add(Table.Categorysales, GetFieldCaption(Table.Categorysales));

            return searchEngine;
        }
    }
}
