using System;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using Northwind.ORM;

namespace Northwind.BL
{
    /// <summary>
    /// Data Access Logic Component of a lookup engine supporting free text search functions for the SubcontractorMeta table.
    /// </summary>
	[Serializable]
    public class SubcontractorLookup : SearchEngineBuilderBase<SubcontractorMeta>
    {
        /// <summary>
        /// Initializes the logic class to manage error messages.
        /// </summary>
        protected override SearchEngineBuilderBase<SubcontractorMeta>.TextSourceInitializer EnsureMessageSource
        {
            get { return new SearchEngineBuilderBase<SubcontractorMeta>.TextSourceInitializer(MessageHelper.EnsureInstance); }
        }

        /// <summary>
        /// Creates a search engine object needed by the search helper class.
        /// </summary>
        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData)
		{
			SearchEngine search = new SearchEngine(Table);
            // Row-level access rules are applied before any field is added.
            // RowLevelSecurityOptions is None for this table.
            SecurityUtil.ApplyAccessFilterToSearchEngine(SubcontractorDescriptor.Instance, Table, actorRequestingData, search, AccessMode.Read, RowLevelSecurityOptions);

            // The descriptor's default property selects the single column that is both searched
            // and displayed. A null or empty name falls back to Externalconsultantdata.
            IDbColumn externalconsultantdataColumn = string.IsNullOrEmpty(SubcontractorEntityDescriptor.Instance.Fields.DefaultPropertyName) ? Table.Externalconsultantdata : Table.Columns.GetByPropertyName(SubcontractorEntityDescriptor.Instance.Fields.DefaultPropertyName);
			search.SearchFields.Add(externalconsultantdataColumn, GetFieldCaption(externalconsultantdataColumn));
			// The caption comes from the chosen column, so it follows the default property.
			search.DisplayFields.Add(externalconsultantdataColumn, GetFieldCaption(externalconsultantdataColumn));
            return search;
		}

        /// <summary>
        /// The row level security options that are applied to assess the current user's access rights for the elements of the SubcontractorMeta entity.
        /// </summary>
        public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

        #region Extensibility Method Definitions

        #endregion
	}
}
