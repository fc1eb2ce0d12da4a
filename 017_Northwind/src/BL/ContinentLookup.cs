/*
 * Builds the lookup search engine for continents. It matches only rows with active status, and one
 * column serves as both the search field and the display field, each captioned through
 * GetFieldCaption.
 */
using System; 
using RentaRel.BusinessLayer;
using RentaRel.Core;
using Northwind.ORM; 

namespace Northwind.BL
{
	[Serializable]
	public class ContinentLookup : SearchEngineBuilderBase<ContinentMeta> 
    {
		protected override SearchEngineBuilderBase<ContinentMeta>.TextSourceInitializer EnsureMessageSource {
			get { return MessageHelper.EnsureInstance; }
		}

		public override ISearchEngine CreateSearchEngine(IActor actorRequestingData) { 
			SearchEngine se = new SearchEngine(Table);

			se.Filter.And(Table.Status, RecordStatus.Active);
            
            // Falls back to the name column when the entity descriptor gives no default property
            // name. Otherwise the column is found by that property name.
            IDbColumn col = String.IsNullOrEmpty( ContinentEntityDescriptor.Instance.Fields.DefaultPropertyName ) ? Table.Name : 
                Table.Columns.GetByPropertyName( ContinentEntityDescriptor.Instance.Fields.DefaultPropertyName );
			
			// Set search fields
			se.SearchFields.Add(col, GetFieldCaption(col));
			// Set display fields
			se.DisplayFields.Add(col, GetFieldCaption(col));
			return se;
		}

		public static readonly AccessFilterOptions RowLevelSecurityOptions = default(AccessFilterOptions);
    }
}
