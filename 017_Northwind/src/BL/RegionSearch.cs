/*
 * Builds the region search engine. It keeps only active rows and applies read access filtering for
 * the requesting actor. Description and country are the search fields, and description, status and
 * country are displayed. Extra display columns depend on the actor's permission and on the
 * descriptor's settings.
 */
using System;
using RentaRel.BusinessLayer;
using RentaRel.Core;
using Northwind.ORM;

namespace Northwind.BL
{
	[Serializable]
	public class RegionSearch : SearchEngineBuilderBase<RegionMeta>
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

			SecurityUtil.ApplyAccessFilterToSearchEngine(
				RegionDescriptor.Instance, 
				Table,
				actorRequestingData, 
				searchEngine, 
				AccessMode.Read,
				RowLevelSecurityOptions);

			searchEngine.SearchFields.Add(Table.Regiondescription, GetFieldCaption(Table.Regiondescription));
			searchEngine.SearchFields.Add(Table.CountryId, GetFieldCaption(Table.CountryId));
			searchEngine.DisplayFields.Add(Table.Regiondescription, GetFieldCaption(Table.Regiondescription));
			searchEngine.DisplayFields.Add(Table.Status, GetFieldCaption(Table.Status));
			searchEngine.DisplayFields.Add(Table.CountryId, GetFieldCaption(Table.CountryId));
			// The primary key column is displayed only to actors holding the Region_SearchByPk
			// permission.
			if(actorRequestingData.HasPermission("Region_SearchByPk"))
			{
			    searchEngine.DisplayFields.Add(Table.Regionid, GetFieldCaption(Table.Regionid));
			}
			// When the descriptor defines a subtype property, that property's column is added to
			// the display fields with a null caption and the flag true.
			if(RegionDescriptor.Instance.Fields.SubtypeIdPropertyName != null)
			{
			    IDbColumn column = Table.Columns.GetByPropertyName(RegionDescriptor.Instance.Fields.SubtypeIdPropertyName);
			    searchEngine.DisplayFields.Add(column, null, true);
			}
			return searchEngine;
		}
	}
}
