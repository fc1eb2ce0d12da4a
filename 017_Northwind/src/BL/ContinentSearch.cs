/*
 * Builds the full continent search engine. It joins the parent planet table under the alias
 * parentPlanetid, keeps only active rows, and adds search and display fields. The id column is
 * shown only to actors holding Continent_SearchByPk. The planet is searched through a PlanetLookup
 * and displayed by its default property column.
 */
using System;
using RentaRel.BusinessLayer;
using Northwind.ORM;
using RentaRel.Core;

namespace Northwind.BL
{
	[Serializable]
	public class ContinentSearch : SearchEngineBuilderBase<ContinentMeta> 
    {
		protected override SearchEngineBuilderBase<ContinentMeta>.TextSourceInitializer EnsureMessageSource {
			get { return MessageHelper.EnsureInstance; }
		}

        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData) 
		{
			// Uses the same alias, parentPlanetid, as the cloned foreign key relation added next,
			// so fields taken from this table refer to the joined parent rows.
			PlanetMeta parentPlanetTable = new PlanetMeta("parentPlanetid", true);
			SearchEngine se = new SearchEngine(Table);

            // Fetch parent column(s)
			se.Relations.Add(Table.FK_Planetid.Clone(null, false, "parentPlanetid", true));

			se.Filter.And(Table.Status, RecordStatus.Active);

			// Search fields
			if (actorRequestingData.HasPermission("Continent_SearchByPk"))
				se.SearchFields.Add(Table.Id, GetFieldCaption(Table.Id));
			se.SearchFields.Add(Table.Name, GetFieldCaption(Table.Name));
			se.SearchFields.Add(Table.Status, GetFieldCaption(Table.Status));
			// Searching by planet uses the parent table's name column with a PlanetLookup
			// attached, but takes its caption from this table's Planetid column.
			se.SearchFields.Add(new SearchField(parentPlanetTable.Name, GetFieldCaption(Table.Planetid), new PlanetLookup()));

			// Display fields
			if (actorRequestingData.HasPermission("Continent_SearchByPk"))
				se.DisplayFields.Add(Table.Id, GetFieldCaption(Table.Id));
			se.DisplayFields.Add(Table.Name, GetFieldCaption(Table.Name));
            se.DisplayFields.Add(Table.Status, GetFieldCaption(Table.Status));
			// Parent column displayed
            IDbColumn parentNameColumn = String.IsNullOrEmpty( PlanetDescriptor.Instance.Fields.DefaultPropertyName ) ?
                parentPlanetTable.Name : parentPlanetTable.Columns.GetByPropertyName(PlanetDescriptor.Instance.Fields.DefaultPropertyName);
            se.DisplayFields.Add(parentNameColumn, GetFieldCaption(Table.Planetid));
			// Fetch Subtype Id column for use in supplementary class
			if(ContinentDescriptor.Instance.Fields.SubtypeIdPropertyName != null) {
				IDbColumn subtypeIdColumn = Table.Columns.GetByPropertyName(ContinentDescriptor.Instance.Fields.SubtypeIdPropertyName);
                se.DisplayFields.Add(subtypeIdColumn, null, true);
			}
			return se;
		}

		public static readonly AccessFilterOptions RowLevelSecurityOptions = default(AccessFilterOptions);
    }
}
