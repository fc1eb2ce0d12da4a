/*
 * Builds the search engine used to look up supplier rows for a given actor. CreateSearchEngine
 * starts from the table held by the base class and keeps only active records. It then passes the
 * engine to SecurityUtil along with the actor, read mode and this class's options. Finally it
 * registers which columns can be searched and which are displayed, each with a caption from
 * GetFieldCaption. A new engine is built on every call, so the permission check reflects the actor
 * passed in each time.
 */
namespace Northwind.BL
{
	using System;		
	using RentaRel.BusinessLayer;
	using RentaRel.Core;
	using Northwind.ORM;
	
	[Serializable]
	public class SuppliersSearch : SearchEngineBuilderBase<SuppliersMeta>
	{
        /// <summary>
        /// Handed unchanged to the access filter call in CreateSearchEngine, so changing it affects
        /// every engine this class builds.
        /// </summary>
        public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;
		
        /// <summary>
        /// Gives the base class MessageHelper.EnsureInstance as the initializer for its text
        /// source.
        /// </summary>
        protected override TextSourceInitializer EnsureMessageSource { get { return MessageHelper.EnsureInstance; } }		
		public override ISearchEngine CreateSearchEngine(IActor actorRequestingData)
		{
			SearchEngine engine = new SearchEngine(this.Table);
			// Only rows whose Status equals RecordStatus.Active are kept, and this condition is
			// set before the engine is handed to SecurityUtil.
			engine.Filter.And(this.Table.Status, RecordStatus.Active);			
			SecurityUtil.ApplyAccessFilterToSearchEngine(SuppliersDescriptor.Instance, this.Table, actorRequestingData, engine, AccessMode.Read, RowLevelSecurityOptions);
			// Every text column is searchable; Supplierid and Status are not, although Status is
			// still displayed at the end.
			engine.SearchFields.Add(this.Table.Companyname, GetFieldCaption(this.Table.Companyname));  
			engine.SearchFields.Add(this.Table.Contactname, GetFieldCaption(this.Table.Contactname));  
			engine.SearchFields.Add(this.Table.Contacttitle, GetFieldCaption(this.Table.Contacttitle));  
			engine.SearchFields.Add(this.Table.Address, GetFieldCaption(this.Table.Address));  
			engine.SearchFields.Add(this.Table.City, GetFieldCaption(this.Table.City));  
			engine.SearchFields.Add(this.Table.Region, GetFieldCaption(this.Table.Region));  
			engine.SearchFields.Add(this.Table.Postalcode, GetFieldCaption(this.Table.Postalcode));  
			engine.SearchFields.Add(this.Table.Country, GetFieldCaption(this.Table.Country));  
			engine.SearchFields.Add(this.Table.Phone, GetFieldCaption(this.Table.Phone));  
			engine.SearchFields.Add(this.Table.Fax, GetFieldCaption(this.Table.Fax));  
			engine.SearchFields.Add(this.Table.Homepage, GetFieldCaption(this.Table.Homepage));  
			// Supplierid is displayed only to actors holding the Suppliers_SearchByPk permission,
			// and when present it is the first display column; other actors get the same list
			// without it.
			if(actorRequestingData.HasPermission("Suppliers_SearchByPk")) engine.DisplayFields.Add(this.Table.Supplierid, GetFieldCaption(this.Table.Supplierid));  
			engine.DisplayFields.Add(this.Table.Companyname, GetFieldCaption(this.Table.Companyname));  
			engine.DisplayFields.Add(this.Table.Contactname, GetFieldCaption(this.Table.Contactname));  
			engine.DisplayFields.Add(this.Table.Contacttitle, GetFieldCaption(this.Table.Contacttitle));  
			engine.DisplayFields.Add(this.Table.Address, GetFieldCaption(this.Table.Address));  
			engine.DisplayFields.Add(this.Table.City, GetFieldCaption(this.Table.City));  
			engine.DisplayFields.Add(this.Table.Region, GetFieldCaption(this.Table.Region));  
			engine.DisplayFields.Add(this.Table.Postalcode, GetFieldCaption(this.Table.Postalcode));  
			engine.DisplayFields.Add(this.Table.Country, GetFieldCaption(this.Table.Country));  
			engine.DisplayFields.Add(this.Table.Phone, GetFieldCaption(this.Table.Phone));  
			engine.DisplayFields.Add(this.Table.Fax, GetFieldCaption(this.Table.Fax));  
			engine.DisplayFields.Add(this.Table.Homepage, GetFieldCaption(this.Table.Homepage));  
			engine.DisplayFields.Add(this.Table.Status, GetFieldCaption(this.Table.Status));  
            
            // When the descriptor names a subtype id property, that column is added last with a
            // null caption and the flag true; when the name is null, nothing is added.
            if(SuppliersDescriptor.Instance.Fields.SubtypeIdPropertyName != null)
            {
                var subtypeIdProperty = Table.Columns.GetByPropertyName(SuppliersDescriptor.Instance.Fields.SubtypeIdPropertyName);
                engine.DisplayFields.Add(subtypeIdProperty, null, true);
            } 
			return engine;
		}						
	}
}
