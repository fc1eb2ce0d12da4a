using System;
using System.Data.Common;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
using RentaRel.Core;
using Northwind.ORM;
using PostSharp.Aspects.Advices;
using PostSharp.Aspects;

namespace Northwind.BL
{
	#region Search

	//-------------------------------------------------------------------------
	/// <summary>
	/// A class used to build search queries and retrieve Customerdemographics.
	/// This class is generally used in lookup search forms.
	/// Lookup forms are used as one of the controls available
	/// when building search forms for master objects.
	/// Lookup forms show the field that defines
	/// the <see cref="ICodeList">code list</see>.
	/// </summary>
	//-------------------------------------------------------------------------
	[Serializable]
	public class CustomerdemographicsLookup : SearchEngineBuilderBase<CustomerdemographicsMeta>
	{
		/// <summary>
		/// Security options available when search engine is used in context of data objects.
		/// During condition building, searches the object-level security rules first, then adds used-specified search criteria.
		/// </summary>
		public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;
	

		/// <summary>
		/// Gets a delegate that provides the object creating a general purpose
		/// message source for all the queries built by this class instance.
		/// Factories will be called in reverse order.
		/// The reverse order calling is a contract.
		/// </summary>
		protected override TextSourceInitializer EnsureMessageSource
		{
			get
			{
				return MessageHelper.EnsureInstance;
			}
		}

		/// <summary>
		/// Creates a search engine for Customerdemographics.
		/// </summary>
		/// <param name="actorRequestingData">
		/// Holds an identity of a user requesting data. Used when applying
		/// code-based and data-based security to build a correct value
		/// of the <see cref="ISearchEngine.Filter"/>.
		/// If null, both code-based and data-based security parameters are
		/// ignored and the search result returned may not be proper for the
		/// actual application user requesting it.
		/// </param>
		/// <returns>
		/// A <see cref="SearchEngine"/> instance containing code list about
		/// Customerdemographics.
		/// </returns>
		public override ISearchEngine CreateSearchEngine(IActor actorRequestingData)
		{
			SearchEngine se = new SearchEngine(Table);

			// Do not show deleted or obsolete rows.
			se.Filter.And(Table.Status, RecordStatus.Active);

			// Row-level rules are combined with the active-status filter, so a lookup lists only
			// active rows that the actor may read.
			SecurityUtil.ApplyAccessFilterToSearchEngine(
				CustomerdemographicsDescriptor.Instance, Table, actorRequestingData, se,
				AccessMode.Read, RowLevelSecurityOptions);

			// The lookup column comes from the entity descriptor's default property and falls back
			// to Customerdesc when that name is empty or null. The same column serves as the
			// single search and display field so the lookup shows one recognizable value.
			IDbColumn defaultPropertyColumn = string.IsNullOrEmpty(
					CustomerdemographicsEntityDescriptor.Instance.
						Fields.DefaultPropertyName) ?
					Table.Customerdesc :
					Table.Columns.GetByPropertyName(CustomerdemographicsEntityDescriptor.
						Instance.Fields.DefaultPropertyName);

			// The caption is taken from the chosen column, so a configured default property is
			// labeled with its own caption rather than the Customerdesc caption.
			se.SearchFields.Add(defaultPropertyColumn, GetFieldCaption(defaultPropertyColumn));
			se.DisplayFields.Add(defaultPropertyColumn, GetFieldCaption(defaultPropertyColumn));

			return se;
		}
	}

	//-------------------------------------------------------------------------
	/// <summary>
	/// A class used to build search queries and retrieve Customerdemographics.
	/// Most likely, this class is used by a UI to build user-defined
	/// queries. When specifying the query with the ISearchEngine methods,
	/// additional customization is possible, limiting the number of fields
	/// the search conditions can operate on, or the fields with data that
	/// user can see in the query results.
	/// </summary>
	//-------------------------------------------------------------------------
	[Serializable]
	public class CustomerdemographicsSearch : SearchEngineBuilderBase<CustomerdemographicsMeta>
	{
		/// <summary>
		/// Security options available when search engine is used in context of data objects.
		/// During condition building, searches the object-level security rules first, then adds used-specified search criteria.
		/// </summary>
		public static readonly AccessFilterOptions RowLevelSecurityOptions = AccessFilterOptions.None;
	

		/// <summary>
		/// Gets a delegate that provides the object creating a general purpose
		/// message source for all the queries built by this class instance.
		/// Factories will be called in reverse order.
		/// The reverse order calling is a contract.
		/// </summary>
		protected override TextSourceInitializer EnsureMessageSource
		{
			get
			{
				return MessageHelper.EnsureInstance;
			}
		}

		/// <summary>
		/// Creates a search engine for Customerdemographics.
		/// </summary>
		/// <param name="actorRequestingData">
		/// Holds an identity of a user requesting data. Used when applying
		/// code-based and data-based security to build a correct value
		/// of the <see cref="ISearchEngine.Filter"/>.
		/// If null, both code-based and data-based security parameters are
		/// ignored and the search result returned may not be proper for the
		/// actual application user requesting it.
		/// </param>
		/// <returns>
		/// A <see cref="SearchEngine"/> instance containing data about Customerdemographics.
		/// </returns>
		public override ISearchEngine CreateSearchEngine(IActor actorRequestingData)
		{
			SearchEngine se = new SearchEngine(Table);

			// Do not show deleted or obsolete rows.
			se.Filter.And(Table.Status, RecordStatus.Active);

			SecurityUtil.ApplyAccessFilterToSearchEngine(
				CustomerdemographicsDescriptor.Instance, Table, actorRequestingData, se,
				AccessMode.Read, RowLevelSecurityOptions);

			// Only the description is searchable; Status and Id are display-only.
			se.SearchFields.Add(Table.Customerdesc, GetFieldCaption(Table.Customerdesc));

			se.DisplayFields.Add(Table.Customerdesc, GetFieldCaption(Table.Customerdesc));
			se.DisplayFields.Add(Table.Status, GetFieldCaption(Table.Status));

			// A null actor skips the permission check, matching the null handling described
			// for the parameter.
			if (actorRequestingData == null || actorRequestingData.HasPermission("Customerdemographics_SearchByPk"))
				se.DisplayFields.Add(Table.Id, GetFieldCaption(Table.Id));

			// To tell the search engine what subtype each row maps to,
			// a search result must always contain the subtype column.
			if (CustomerdemographicsDescriptor.Instance.Fields.SubtypeIdPropertyName != null)
			{
				// The hidden subtype column lets result rows be mapped to their subtype; it has no
				// caption and is not meant for display.
				IDbColumn subtypeColumn = Table.Columns.GetByPropertyName(
					CustomerdemographicsDescriptor.Instance.Fields.SubtypeIdPropertyName);
				se.DisplayFields.Add(subtypeColumn, null, true);
			}

			return se;
		}
	}

	#endregion

	#region Code list

	//-------------------------------------------------------------------------
	/// <summary>
	/// Provides the code list for objects of type Customerdemographics.
	/// The code list provides two columns: the unique identifier column,
	/// and the user-recognizable column which is used to search and display data of this
	/// <see cref="CustomerdemographicsMeta">Customerdemographic</see> type.
	/// </summary>
	//-------------------------------------------------------------------------
	[Serializable]
	public class CustomerdemographicsCodeList : ICodeListProvider
	{
		/// <summary>
		/// Fetches the code list of active Customerdemographics.
		/// The method is enhanced with caching and remoting aspects.
		/// </summary>
		/// <returns>
		/// An instance of <see cref="ICodeList"/> containing data
		/// loaded from the database.
		/// The first column in <see cref="ICodeList.Read"/> contains the unique identifier of the object.
		/// The second column contains the value that should be displayed to the user.
		/// </returns>
		[Remoteable]
		[Cached]
		public virtual ICodeList FetchCodeList(IActor actorRequestingData)
		{
			// A fresh meta is created per call because this method runs outside a search engine
			// builder and has no inherited Table.
			CustomerdemographicsMeta table = new CustomerdemographicsMeta();

			// Only active rows (Status = 1) enter the code list; no row-level security filter is
			// applied here, and the actor argument is not used in the body.
			SearchCondition condition = new SearchCondition(
				table.Status, RecordStatus.Active);

			// This falls back to Customerdesc when the business descriptor has no default
			// property; the lookup uses the entity descriptor, so the two can pick different
			// columns.
			IDbColumn defaultPropertyColumn = string.IsNullOrEmpty(
					CustomerdemographicsDescriptor.Instance.
						Fields.DefaultPropertyName) ?
					table.Customerdesc :
					table.Columns.GetByPropertyName(CustomerdemographicsDescriptor.
						Instance.Fields.DefaultPropertyName);

			// The display column is passed twice, once as the displayed value and once as the sort
			// column, so entries come back ordered by their visible text.
			return OrmUtil.FetchCodeList(
				null, table.Id, defaultPropertyColumn, condition, defaultPropertyColumn);
		}
	}

	#endregion
}
