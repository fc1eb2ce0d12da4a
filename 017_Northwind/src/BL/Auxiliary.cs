using System;
using RentaRel.BusinessLayer;
using RentaRel.Core;

namespace Northwind.BL
{
	/// <summary>
	/// This generated class implements search engine builder for the Territories table and entity.
  /// You can use this class to create lookup controls for the Territories entity.
  /// This is a default implementation of a search engine builder. It allows to create
  /// search engine objects tailored for Territories viewer forms.
	/// </summary>
	[Serializable]
	public class TerritoriesLookup : SearchEngineBuilderBase<Northwind.ORM.TerritoriesMeta>
	{
        /// <summary>
        /// Shared by every instance; changing it alters row filtering for all lookups of this type.
        /// </summary>
        public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

        protected override TextSourceInitializer EnsureMessageSource
        {
            get { return MessageHelper.EnsureInstance; }
        }

        /// <summary>
        /// This function will create search engine object tailored to specific actor instance. 
        /// The search engine will add the filtering criteria that specific tells which dataset 
        /// rows actors with declared role can SELECT.
        /// </summary>
        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData)
        {
			SearchEngine SE = new SearchEngine(this.Table);
			// Only rows with Actual status are offered, before access rules narrow them further.
			SE.Filter.And(this.Table.Status, RecordStatus.Active);

			// The access filter is applied after the status filter so both conditions combine into
			// one filter for the actor.
			SecurityUtil.ApplyAccessFilterToSearchEngine(
				Northwind.BL.TerritoriesDescriptor.Instance,
				this.Table,
				actorRequestingData,
				SE,
				AccessMode.Read,
				RowLevelSecurityOptions
			);


			// Falls back to Territorydescription when the descriptor names no default property;
			// otherwise that property's column is both searched and shown.
			IDbColumn displayColUnderActor = String.IsNullOrEmpty(Northwind.ORM.TerritoriesEntityDescriptor.Instance.Fields.DefaultPropertyName) ? this.Table.Territorydescription : this.Table.Columns.GetByPropertyName(Northwind.ORM.TerritoriesEntityDescriptor.Instance.Fields.DefaultPropertyName);
			SE.SearchFields.Add(displayColUnderActor, GetFieldCaption(displayColUnderActor));
			SE.DisplayFields.Add(displayColUnderActor, GetFieldCaption(displayColUnderActor));
            return SE;
        }
	}
}

namespace Northwind.BL
{
	/// <summary>
	/// This generated class implements search engine builder for the Territories table and entity.
  /// This is a default implementation of a search engine builder. It allows to create
  /// search engine objects tailored for Territories viewer forms.
	/// </summary>
	[Serializable]
	public class TerritoriesSearch : SearchEngineBuilderBase<Northwind.ORM.TerritoriesMeta>
	{
        public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

        protected override TextSourceInitializer EnsureMessageSource
        {
            get { return MessageHelper.EnsureInstance; }
        }

        /// <summary>
        /// This function will create search engine object tailored to specific actor instance. 
        /// The search engine will add the filtering criteria that specific tells which dataset 
        /// rows actors with declared role can SELECT.
        /// </summary>
        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData)
        {
            // The alias "parentRegionid" must match the alias passed to the relation clone below,
            // or the region columns cannot be joined.
            Northwind.ORM.RegionMeta parentRegion = new Northwind.ORM.RegionMeta("parentRegionid", true);
	
			SearchEngine SE = new SearchEngine(this.Table);
			// Joins the parent region under the alias used by parentRegion so its description can
			// be searched and shown.
			SE.Relations.Add(this.Table.FK_Regionid.Clone(null, false, "parentRegionid", true));
			SE.Filter.And(this.Table.Status, RecordStatus.Active);

			SecurityUtil.ApplyAccessFilterToSearchEngine(
				Northwind.BL.TerritoriesDescriptor.Instance,
				this.Table,
				actorRequestingData,
				SE,
				AccessMode.Read,
				RowLevelSecurityOptions
			);

			SE.SearchFields.Add(this.Table.Territorydescription, GetFieldCaption(this.Table.Territorydescription));
			SE.SearchFields.Add(this.Table.Status, GetFieldCaption(this.Table.Status));
			
			// The primary key is exposed only to actors holding this permission; the same check
			// guards the display field below.
			if (actorRequestingData.HasPermission("Territories_SearchByPk"))
				SE.SearchFields.Add(this.Table.Id, GetFieldCaption(this.Table.Id));
			// Searching on the region description uses RegionLookup to pick values, captioned with
			// the Regionid field name.
			SE.SearchFields.Add(new SearchField(parentRegion.Regiondescription, GetFieldCaption(this.Table.Regionid), new RegionLookup()));
			// IntegratedTableColumn: Northwind.ORM.Region parentRegion
			SE.DisplayFields.Add(this.Table.Territorydescription, GetFieldCaption(this.Table.Territorydescription));
			SE.DisplayFields.Add(this.Table.Status, GetFieldCaption(this.Table.Status));
			
			if (actorRequestingData.HasPermission("Territories_SearchByPk"))
				SE.DisplayFields.Add(this.Table.Id, GetFieldCaption(this.Table.Id));
			// Uses the region's default property when one is defined, else its description,
			// through the aliased parent table.
			IDbColumn parentRegionColDisplayed = String.IsNullOrEmpty(((IDataObjectDescriptor)Northwind.BL.RegionDescriptor.Instance).Fields.DefaultPropertyName) ? parentRegion.Regiondescription : parentRegion.Columns.GetByPropertyName(((IDataObjectDescriptor)Northwind.BL.RegionDescriptor.Instance).Fields.DefaultPropertyName);
			SE.DisplayFields.Add(parentRegionColDisplayed, GetFieldCaption(this.Table.Regionid));
			
			// A subtype column is added only when the descriptor defines one.
			if (((IDataObjectDescriptor)Northwind.BL.TerritoriesDescriptor.Instance).Fields.SubtypeIdPropertyName != null)
			{
				IDbColumn subtypeCol = this.Table.Columns.GetByPropertyName(((IDataObjectDescriptor)Northwind.BL.TerritoriesDescriptor.Instance).Fields.SubtypeIdPropertyName);
				// Passing a null caption and true adds the column to the display fields; the code
				// gives no visible caption for it.
				SE.DisplayFields.Add(subtypeCol, null, true);
			}
            return SE;
        }
	}
	
}

namespace Northwind.BL
{
	/// <summary>
	/// This generated class implements search engine builder for the Region table and entity.
  /// You can use this class to create lookup controls for the Region entity.
  /// This is a default implementation of a search engine builder. It allows to create
  /// search engine objects tailored for Region viewer forms.
	/// </summary>
	[Serializable]
	public class RegionLookup : SearchEngineBuilderBase<Northwind.ORM.RegionMeta>
	{
        public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

        protected override TextSourceInitializer EnsureMessageSource
        {
            get { return MessageHelper.EnsureInstance; }
        }

        /// <summary>
        /// This function will create search engine object tailored to specific actor instance. 
        /// The search engine will add the filtering criteria that specific tells which dataset 
        /// rows actors with declared role can SELECT.
        /// </summary>
        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData)
        {
			// Same pattern as TerritoriesLookup: status filter first, then row-level access filter
			// for Select.
			SearchEngine SE = new SearchEngine(this.Table);
			SE.Filter.And(this.Table.Status, RecordStatus.Active);

			SecurityUtil.ApplyAccessFilterToSearchEngine(
				Northwind.BL.RegionDescriptor.Instance,
				this.Table,
				actorRequestingData,
				SE,
				AccessMode.Read,
				RowLevelSecurityOptions
			);


			// Falls back to Regiondescription when the descriptor names no default property.
			IDbColumn displayColUnderActor = String.IsNullOrEmpty(Northwind.ORM.RegionEntityDescriptor.Instance.Fields.DefaultPropertyName) ? this.Table.Regiondescription : this.Table.Columns.GetByPropertyName(Northwind.ORM.RegionEntityDescriptor.Instance.Fields.DefaultPropertyName);
			SE.SearchFields.Add(displayColUnderActor, GetFieldCaption(displayColUnderActor));
			SE.DisplayFields.Add(displayColUnderActor, GetFieldCaption(displayColUnderActor));
            return SE;
        }
	}
}
