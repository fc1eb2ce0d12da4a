/*
 * Builds the search engine used to look up Country records. It keeps only active rows, applies the
 * read access filter for the requesting actor, and exposes one column as both the search field and
 * the displayed value. That column is named by the entity descriptor's default property name, with
 * Name as the fallback.
 */
using System;

using Northwind.ORM;
using RentaRel.BusinessLayer;
using RentaRel.Core;

namespace Northwind.BL {
    [Serializable]
    // Used to lookup the Country DataObject.
    public class CountryLookup : SearchEngineBuilderBase<CountryMeta> {
        public static readonly AccessFilterOptions RowLevelSecurityOptions = default(AccessFilterOptions);
        
        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData) {
            // Defined by Business Layer Blueprint's Catalog (pseudo):
            SearchEngine se = new SearchEngine( Table );
            se.Filter.And( Table.Status, RecordStatus.Active );
            SecurityUtil.ApplyAccessFilterToSearchEngine( CountryDescriptor.Instance, Table, actorRequestingData, se, AccessMode.Read, RowLevelSecurityOptions );
            // End of Business Layer Blueprint's Catalog
            
            IDbColumn column = string.IsNullOrEmpty( CountryEntityDescriptor.Instance.Fields.DefaultPropertyName ) ? Table.Name : Table.Columns.GetByPropertyName( CountryEntityDescriptor.Instance.Fields.DefaultPropertyName );
            // Search and display use the same column, so what a user types is matched against the
            // value shown. For example, with an empty default property name both use Table.Name.
            se.SearchFields.Add( column, GetFieldCaption( column ) );
            se.DisplayFields.Add( column, GetFieldCaption( column ) );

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
