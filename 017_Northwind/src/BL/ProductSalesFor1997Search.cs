/*
 * Builds the search engine for the product sales view. Category and product names can be searched,
 * and those two plus the sales amount are displayed. No filter is added and the actor argument is
 * not used, so every row is searchable.
 */
using System;
using RentaRel.BusinessLayer;
using Northwind.ORM;
using RentaRel.Core;

namespace Northwind.BL
{
	[Serializable]
	public class ProductSalesFor1997Search : SearchEngineBuilderBase<ProductSalesFor1997Meta> 
    {
		protected override SearchEngineBuilderBase<ProductSalesFor1997Meta>.TextSourceInitializer EnsureMessageSource {
			get { return MessageHelper.EnsureInstance; }
		}

		public override ISearchEngine CreateSearchEngine(IActor actorRequestingData) 
		{
			SearchEngine se = new SearchEngine(Table);

			// Set search fields
			se.SearchFields.Add(Table.Categoryname, GetFieldCaption(Table.Categoryname));
			se.SearchFields.Add(Table.Productname, GetFieldCaption(Table.Productname));

			// Set display fields
			se.DisplayFields.Add(Table.Categoryname, GetFieldCaption(Table.Categoryname));
			se.DisplayFields.Add(Table.Productname, GetFieldCaption(Table.Productname));
			// The sales column is display-only and is not offered as a search field.
			se.DisplayFields.Add(Table.Productsales, GetFieldCaption(Table.Productsales));
			return se;
		}

		public static readonly AccessFilterOptions RowLevelSecurityOptions = default(AccessFilterOptions);
    }
}
