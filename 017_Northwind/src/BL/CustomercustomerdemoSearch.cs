/*
 * Builds the search engine for the Customercustomerdemo table, joined to its customer demographics
 * and customers parent tables, for one requesting actor. CreateSearchEngine creates aliased parent
 * metadata and adds each foreign-key relation under the same alias. It then limits rows to active
 * records, applies the actor's read access filter, and registers the fields to search and to
 * display. The primary key column is included only for actors holding the search-by-key
 * permission.
 */
using System;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using Northwind.ORM;

namespace Northwind.BL
{
    /// <summary>
    /// Data Access Logic Component of a search engine supporting free text search functions for the CustomercustomerdemoMeta table.
    /// </summary>
	[Serializable]
    public class CustomercustomerdemoSearch : SearchEngineBuilderBase<CustomercustomerdemoMeta>
    {
        /// <summary>
        /// Initializes the logic class to manage error messages.
        /// </summary>
        protected override SearchEngineBuilderBase<CustomercustomerdemoMeta>.TextSourceInitializer EnsureMessageSource
        {
            // Each read returns a new initializer that wraps MessageHelper.EnsureInstance.
            get { return new SearchEngineBuilderBase<CustomercustomerdemoMeta>.TextSourceInitializer(MessageHelper.EnsureInstance); }
        }

        /// <summary>
        /// Creates a search engine object needed by the search helper class.
        /// </summary>
        public override ISearchEngine CreateSearchEngine(IActor actorRequestingData)
		{
			// This alias string is reused for the relation clone below, which ties the columns of
			// customerdemographics1 to that join.
			CustomerdemographicsMeta customerdemographics1 = new CustomerdemographicsMeta("parentCustomerdemographicsid", true);
			CustomersMeta customers2 = new CustomersMeta("parentCustomersid", true);

			SearchEngine search = new SearchEngine(Table);
			// The alias passed here matches the parent metadata created above.
			search.Relations.Add(Table.FK_Customerdemographicsid.Clone(null, false, "parentCustomerdemographicsid", true));
			search.Relations.Add(Table.FK_Customersid.Clone(null, false, "parentCustomersid", true));

			// Only active-status rows match, and the access filter adds its conditions on top of
			// this.
			search.Filter.And(Table.Status, RecordStatus.Active);
            SecurityUtil.ApplyAccessFilterToSearchEngine(CustomercustomerdemoDescriptor.Instance, Table, actorRequestingData, search, AccessMode.Read, RowLevelSecurityOptions);

            search.SearchFields.Add(Table.Status, GetFieldCaption(Table.Status));

            // The same permission check gates the display field below, so searching and showing
            // the key go together.
            if (actorRequestingData.HasPermission("Customercustomerdemo_SearchByPk")) search.SearchFields.Add(Table.Id, GetFieldCaption(Table.Id));
			// Users search by the parent's description text through a lookup, captioned as this
			// table's foreign key column.
			search.SearchFields.Add(new SearchField(customerdemographics1.Customerdesc, GetFieldCaption(Table.Customerdemographicsid), new CustomerdemographicsLookup()));
			search.SearchFields.Add(new SearchField(customers2.Companyname, GetFieldCaption(Table.Customersid), new CustomersLookup()));

			search.DisplayFields.Add(Table.Status, GetFieldCaption(Table.Status));
            if (actorRequestingData.HasPermission("Customercustomerdemo_SearchByPk")) search.DisplayFields.Add(Table.Id, GetFieldCaption(Table.Id));
			// If the parent descriptor's default property name is null or "", Customerdesc is
			// shown; otherwise the column with that property name is shown.
			IDbColumn parentCustomerdemographicsDefaultColumn = string.IsNullOrEmpty(((IDataObjectDescriptor)CustomerdemographicsDescriptor.Instance).Fields.DefaultPropertyName) ? customerdemographics1.Customerdesc : customerdemographics1.Columns.GetByPropertyName(((IDataObjectDescriptor)CustomerdemographicsDescriptor.Instance).Fields.DefaultPropertyName);
			search.DisplayFields.Add(parentCustomerdemographicsDefaultColumn, GetFieldCaption(Table.Customerdemographicsid));
			IDbColumn parentCustomersDefaultColumn = string.IsNullOrEmpty(((IDataObjectDescriptor)CustomersDescriptor.Instance).Fields.DefaultPropertyName) ? customers2.Companyname : customers2.Columns.GetByPropertyName(((IDataObjectDescriptor)CustomersDescriptor.Instance).Fields.DefaultPropertyName);
			search.DisplayFields.Add(parentCustomersDefaultColumn, GetFieldCaption(Table.Customersid));
            // The subtype column is added only when the descriptor names a subtype property, with
            // a null caption and the extra flag set to true.
            if (((IDataObjectDescriptor)CustomercustomerdemoDescriptor.Instance).Fields.SubtypeIdPropertyName != null)
            {
                IDbColumn subtypeIdColumn = Table.Columns.GetByPropertyName(((IDataObjectDescriptor)CustomercustomerdemoDescriptor.Instance).Fields.SubtypeIdPropertyName);
                search.DisplayFields.Add(subtypeIdColumn, null, true);
            }

            return search;
        }

        /// <summary>
        /// The row level security options that are applied to assess the current user's access rights for the elements of the CustomercustomerdemoMeta entity.
        /// </summary>
        public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;

        #region Extensibility Method Definitions

        #endregion
	}
}
