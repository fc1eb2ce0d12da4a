/*
 * Builds a search engine over the customer-demographic link table that keeps only active rows,
 * applies read access filtering for the requesting actor, and then uses one column for both
 * searching and display.
 */
using System;
using RentaRel.BusinessLayer;
using RentaRel.Core;
using Northwind.ORM;

namespace Northwind.BL
{
	[Serializable]
	public class CustomercustomerdemoLookup : SearchEngineBuilderBase<CustomercustomerdemoMeta>
	{
		protected override TextSourceInitializer EnsureMessageSource
		{
			get { return MessageHelper.EnsureInstance; }
		}

		public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

		public override ISearchEngine CreateSearchEngine(IActor actorRequestingData)
		{
			SearchEngine searchEngine = new SearchEngine(Table);
			searchEngine.Filter.And(Table.Status, RecordStatus.Active);

			// The access filter is applied after the active-status condition, and it uses
			// RowLevelSecurityOptions, which is None.
			SecurityUtil.ApplyAccessFilterToSearchEngine(
				CustomercustomerdemoDescriptor.Instance, 
				Table,
				actorRequestingData, 
				searchEngine, 
				AccessMode.Read,
				RowLevelSecurityOptions);

			// If the descriptor names no default property (null or empty), the Status column is
			// used; otherwise the column mapped to that property name is used.
			IDbColumn lookupColumn = string.IsNullOrEmpty(CustomercustomerdemoEntityDescriptor.Instance.Fields.DefaultPropertyName)? Table.Status : Table.Columns.GetByPropertyName(CustomercustomerdemoEntityDescriptor.Instance.Fields.DefaultPropertyName);

			searchEngine.SearchFields.Add(lookupColumn, GetFieldCaption(lookupColumn));
			searchEngine.DisplayFields.Add(lookupColumn, GetFieldCaption(lookupColumn));
			return searchEngine;
		}
	}
}
