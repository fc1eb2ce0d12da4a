using System;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using Northwind.ORM;

namespace Northwind.BL
{
    /// <summary>
    /// Data Access Logic Component of a lookup engine supporting free text search functions for the ProductSalesFor1997Meta table.
    /// </summary>
	[Serializable]
    public class ProductSalesFor1997Lookup : SearchEngineBuilderBase<ProductSalesFor1997Meta>
    {
        /// <summary>
        /// Initializes the logic class to manage error messages.
        /// </summary>
        protected override SearchEngineBuilderBase<ProductSalesFor1997Meta>.TextSourceInitializer EnsureMessageSource
        {
            get { return new SearchEngineBuilderBase<ProductSalesFor1997Meta>.TextSourceInitializer(MessageHelper.EnsureInstance); }
        }

        /// <summary>
        /// Creates a search engine object needed by the search helper class.
        /// </summary>
        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData)
		{
			// The engine searches this table alone, with no relations, status condition or access
			// filter added.
			SearchEngine search = new SearchEngine(Table);
            // The descriptor's default property selects the single search and display column. A
            // null or empty name falls back to Categoryname.
            IDbColumn categorynameColumn = string.IsNullOrEmpty(ProductSalesFor1997EntityDescriptor.Instance.Fields.DefaultPropertyName) ? Table.Categoryname : Table.Columns.GetByPropertyName(ProductSalesFor1997EntityDescriptor.Instance.Fields.DefaultPropertyName);
			search.SearchFields.Add(categorynameColumn, GetFieldCaption(categorynameColumn));
			// The same column is displayed, captioned from itself, so both fields follow the
			// default property.
			search.DisplayFields.Add(categorynameColumn, GetFieldCaption(categorynameColumn));
            return search;
		}

        /// <summary>
        /// The row level security options that are applied to assess the current user's access rights for the elements of the ProductSalesFor1997Meta entity.
        /// </summary>
        public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

        #region Extensibility Method Definitions

        #endregion
	}
}
