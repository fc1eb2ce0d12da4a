using System;

using Northwind.ORM;
using RentaRel.BusinessLayer;
using RentaRel.Core;

namespace Northwind.BL {
    [Serializable]
    // Used as a filter box and a search page to search the Country entity.
    public class CountrySearch : SearchEngineBuilderBase<CountryMeta> {
        public static readonly AccessFilterOptions RowLevelSecurityOptions = default(AccessFilterOptions);
        
        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData) {
            // The alias "parentContinentid" must match the relation added below for the joined
            // column to resolve.
            ContinentMeta joinedContinent = new ContinentMeta( "parentContinentid", true );

            // Defined by Business Layer Blueprint's Catalog (pseudo):
            SearchEngine se = new SearchEngine( Table );
            se.Relations.Add( Table.FK_Continentid.Clone( null, false, "parentContinentid", true ) );
            // Status is filtered to 1 before row-level security is applied.
            se.Filter.And( Table.Status, RecordStatus.Active );
            SecurityUtil.ApplyAccessFilterToSearchEngine( CountryDescriptor.Instance, Table, actorRequestingData, se, AccessMode.Read, RowLevelSecurityOptions );
            // End of Business Layer Blueprint's Catalog
            
            // Use module specific application permission ("Country_SearchByPk") to add field "Id" to search fields
            if( actorRequestingData.HasPermission( "Country_SearchByPk" ) )
                se.SearchFields.Add( Table.Id, GetFieldCaption( Table.Id ) );
            se.SearchFields.Add( Table.Name, GetFieldCaption( Table.Name ) );
            se.SearchFields.Add( Table.Status, GetFieldCaption( Table.Status ) );
            // The search on continent uses the joined Id column and is picked through
            // ContinentLookup. The caption is taken from the country's own Continentid field.
            se.SearchFields.Add( new SearchField( joinedContinent.Id, GetFieldCaption( Table.Continentid ), new ContinentLookup() ) );

            // Use module specific application permission ("Country_SearchByPk") to add field "Id" to display fields
            if( actorRequestingData.HasPermission( "Country_SearchByPk" ) )
                se.DisplayFields.Add( Table.Id, GetFieldCaption( Table.Id ) );
            se.DisplayFields.Add( Table.Name, GetFieldCaption( Table.Name ) );
            se.DisplayFields.Add( Table.Status, GetFieldCaption( Table.Status ) );
            // The display column is Continent's default property, or the joined Id when that
            // property is null or empty. Because of this, the display column can differ from the
            // search column.
            IDbColumn column1 = string.IsNullOrEmpty( ContinentDescriptor.Instance.Fields.DefaultPropertyName ) ? joinedContinent.Id : joinedContinent.Columns.GetByPropertyName( ContinentDescriptor.Instance.Fields.DefaultPropertyName );
            se.DisplayFields.Add( column1, GetFieldCaption( Table.Continentid ) );

            // The subtype column is added only when the descriptor names one, and it goes last,
            // after the visible fields.
            if( CountryDescriptor.Instance.Fields.SubtypeIdPropertyName != null ) {
                IDbColumn subtypeField = Table.Columns.GetByPropertyName( CountryDescriptor.Instance.Fields.SubtypeIdPropertyName );
                se.DisplayFields.Add( subtypeField, null, true );
            }

            return se;
        }

        /// <summary>
        /// Provides localized strings.
        /// </summary>
        protected override TextSourceInitializer EnsureMessageSource {
            get { return MessageHelper.EnsureInstance; }
        }
    }
} // namespace
