using System;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using Northwind.ORM;

namespace Northwind.BL
{
    /// <summary>
    /// Data Access Logic Component of a search engine supporting free text search functions for the SubcontractorMeta table.
    /// </summary>
	[Serializable]
    public class SubcontractorSearch : SearchEngineBuilderBase<SubcontractorMeta>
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
			// This alias must match the one given to the cloned relation below, or the Lastname
			// columns would not join.
			EmployeesMeta employees1 = new EmployeesMeta("parentEmployeeid", true);

			SearchEngine search = new SearchEngine(Table);
			search.Relations.Add(Table.FK_Employeeid.Clone(null, false, "parentEmployeeid", true));
            // The access filter is applied after the parent relation has been added to the engine.
            SecurityUtil.ApplyAccessFilterToSearchEngine(SubcontractorDescriptor.Instance, Table, actorRequestingData, search, AccessMode.Read, RowLevelSecurityOptions);

            search.SearchFields.Add(Table.Externalconsultantdata, GetFieldCaption(Table.Externalconsultantdata));
			// Searching goes by the employee's Lastname through EmployeesLookup, shown under the
			// Employeeid caption.
			search.SearchFields.Add(new SearchField(employees1.Lastname, GetFieldCaption(Table.Employeeid), new EmployeesLookup()));

            search.DisplayFields.Add(Table.Externalconsultantdata, GetFieldCaption(Table.Externalconsultantdata));
			// When the Employees descriptor names a default property, that column is displayed. A
			// null or empty name falls back to Lastname.
			IDbColumn fk1 = string.IsNullOrEmpty(((IDataObjectDescriptor)EmployeesDescriptor.Instance).Fields.DefaultPropertyName) ? employees1.Lastname : employees1.Columns.GetByPropertyName(((IDataObjectDescriptor)EmployeesDescriptor.Instance).Fields.DefaultPropertyName);
			search.DisplayFields.Add(fk1, GetFieldCaption(Table.Employeeid));
            // The subtype column is added with no caption, and only when the descriptor names a
            // subtype property.
            if (((IDataObjectDescriptor)SubcontractorDescriptor.Instance).Fields.SubtypeIdPropertyName != null)
            {
                IDbColumn subtypeIdColumn = Table.Columns.GetByPropertyName(((IDataObjectDescriptor)SubcontractorDescriptor.Instance).Fields.SubtypeIdPropertyName);
                search.DisplayFields.Add(subtypeIdColumn, null, true);
            }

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
