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
	#region Employees

	//-------------------------------------------------------------------------
	/// <summary>
	/// A class used to build search queries and retrieve Employees.
	/// Most likely, this class is used by a UI to build user-defined
	/// queries. When specifying the query with the ISearchEngine methods,
	/// additional customization is possible, limiting the number of fields
	/// the search conditions can operate on, or the fields with data that
	/// user can see in the query results.
	/// </summary>
	//-------------------------------------------------------------------------
	[Serializable]
	public class EmployeesSearch : SearchEngineBuilderBase<EmployeesMeta>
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
		/// Creates a search engine for Employees.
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
		/// A <see cref="SearchEngine"/> instance containing data about Employees.
		/// </returns>
		public override ISearchEngine CreateSearchEngine(IActor actorRequestingData)
		{
			// Each related table gets its own meta instance with a distinct alias, because three
			// joins reach the same Country table; sharing one alias would make the three country
			// columns indistinguishable in the generated query.
			var metaParentBornincountryid = new CountryMeta("parentBornincountryid", true);
			var metaParentCitizenofcountryid = new CountryMeta("parentCitizenofcountryid", true);
			var metaParentLivesincountryid = new CountryMeta("parentLivesincountryid", true);
			var metaParentReportsto = new EmployeesMeta("parentReportsto", true);
			var metaParentTypeid = new EmployeetypeMeta("parentTypeid", true);
			
			SearchEngine se = new SearchEngine(Table);

			// The cloned relation's alias must match the string given to the matching meta above,
			// or search and display fields built from that meta will not bind to this join.
			se.Relations.Add(Table.FK_Bornincountryid.Clone(null, false, "parentBornincountryid", true));
			se.Relations.Add(Table.FK_Citizenofcountryid.Clone(null, false, "parentCitizenofcountryid", true));
			se.Relations.Add(Table.FK_Livesincountryid.Clone(null, false, "parentLivesincountryid", true));
			se.Relations.Add(Table.FK_Reportsto.Clone(null, false, "parentReportsto", true));
			se.Relations.Add(Table.FK_Typeid.Clone(null, false, "parentTypeid", true));

			// Do not show deleted or obsolete rows.
			se.Filter.And(Table.Status, RecordStatus.Active);

			// The access filter is ANDed after the status filter, so rows must be active and also
			// pass the actor's row-level rules.
			SecurityUtil.ApplyAccessFilterToSearchEngine(
				EmployeesDescriptor.Instance, Table, actorRequestingData, se,
				AccessMode.Read, RowLevelSecurityOptions);
			
			// A null actor means code-based security is ignored, matching the security filter above.
			if (actorRequestingData == null || actorRequestingData.HasPermission("Employees_SearchByPk"))
				se.SearchFields.Add(Table.Employeeid, GetFieldCaption(Table.Employeeid));
			se.SearchFields.Add(Table.Lastname, GetFieldCaption(Table.Lastname));
			se.SearchFields.Add(Table.Firstname, GetFieldCaption(Table.Firstname));
			se.SearchFields.Add(Table.Title, GetFieldCaption(Table.Title));
			se.SearchFields.Add(Table.Titleofcourtesy, GetFieldCaption(Table.Titleofcourtesy));
			se.SearchFields.Add(Table.Birthdate, GetFieldCaption(Table.Birthdate));
			se.SearchFields.Add(Table.Hiredate, GetFieldCaption(Table.Hiredate));
			se.SearchFields.Add(Table.Address, GetFieldCaption(Table.Address));
			se.SearchFields.Add(Table.City, GetFieldCaption(Table.City));
			se.SearchFields.Add(Table.Region, GetFieldCaption(Table.Region));
			se.SearchFields.Add(Table.Postalcode, GetFieldCaption(Table.Postalcode));
			se.SearchFields.Add(Table.Country, GetFieldCaption(Table.Country));
			se.SearchFields.Add(Table.Homephone, GetFieldCaption(Table.Homephone));
			se.SearchFields.Add(Table.Extension, GetFieldCaption(Table.Extension));
			se.SearchFields.Add(Table.Photo, GetFieldCaption(Table.Photo));
			se.SearchFields.Add(Table.Notes, GetFieldCaption(Table.Notes));
			se.SearchFields.Add(Table.Photopath, GetFieldCaption(Table.Photopath));
			se.SearchFields.Add(Table.Status, GetFieldCaption(Table.Status));
			se.SearchFields.Add(Table.Userid, GetFieldCaption(Table.Userid));
			// Foreign keys are searched through the parent's readable column with a lookup form,
			// not through the raw id, so users pick a country by name.
			se.SearchFields.Add(new SearchField(
				metaParentBornincountryid.Name, GetFieldCaption(Table.Bornincountryid),
				new CountryLookup()));
			se.SearchFields.Add(new SearchField(
				metaParentCitizenofcountryid.Name, GetFieldCaption(Table.Citizenofcountryid),
				new CountryLookup()));
			se.SearchFields.Add(new SearchField(
				metaParentLivesincountryid.Name, GetFieldCaption(Table.Livesincountryid),
				new CountryLookup()));
			// The manager is matched on the parent employee's Lastname, not on Reportsto, because
			// the parent row is joined under the alias parentReportsto.
			se.SearchFields.Add(new SearchField(
				metaParentReportsto.Lastname, GetFieldCaption(Table.Reportsto),
				new EmployeesLookup()));
			se.SearchFields.Add(new SearchField(
				metaParentTypeid.Name, GetFieldCaption(Table.Typeid),
				new EmployeetypeLookup()));

			// The primary key is shown only with the same permission that allows searching by it,
			// so the search and display lists stay consistent.
			if (actorRequestingData == null || actorRequestingData.HasPermission("Employees_SearchByPk"))
				se.DisplayFields.Add(Table.Employeeid, GetFieldCaption(Table.Employeeid));
			se.DisplayFields.Add(Table.Lastname, GetFieldCaption(Table.Lastname));
			se.DisplayFields.Add(Table.Firstname, GetFieldCaption(Table.Firstname));
			se.DisplayFields.Add(Table.Title, GetFieldCaption(Table.Title));
			se.DisplayFields.Add(Table.Titleofcourtesy, GetFieldCaption(Table.Titleofcourtesy));
			se.DisplayFields.Add(Table.Birthdate, GetFieldCaption(Table.Birthdate));
			se.DisplayFields.Add(Table.Hiredate, GetFieldCaption(Table.Hiredate));
			se.DisplayFields.Add(Table.Address, GetFieldCaption(Table.Address));
			se.DisplayFields.Add(Table.City, GetFieldCaption(Table.City));
			se.DisplayFields.Add(Table.Region, GetFieldCaption(Table.Region));
			se.DisplayFields.Add(Table.Postalcode, GetFieldCaption(Table.Postalcode));
			se.DisplayFields.Add(Table.Country, GetFieldCaption(Table.Country));
			se.DisplayFields.Add(Table.Homephone, GetFieldCaption(Table.Homephone));
			se.DisplayFields.Add(Table.Extension, GetFieldCaption(Table.Extension));
			se.DisplayFields.Add(Table.Photo, GetFieldCaption(Table.Photo));
			se.DisplayFields.Add(Table.Notes, GetFieldCaption(Table.Notes));
			se.DisplayFields.Add(Table.Photopath, GetFieldCaption(Table.Photopath));
			se.DisplayFields.Add(Table.Status, GetFieldCaption(Table.Status));
			se.DisplayFields.Add(Table.Userid, GetFieldCaption(Table.Userid));
			// If the descriptor names a default property, that column of the aliased parent is
			// shown; an empty or null name falls back to the parent's Name column. Parent meta
			// columns must be used so the value comes from the correct join.
			IDbColumn colParentBornincountryid =
				string.IsNullOrEmpty(
					CountryDescriptor.Instance.Fields.
						DefaultPropertyName) ?
							metaParentBornincountryid.Name :
							metaParentBornincountryid.Columns.
								GetByPropertyName(
									CountryDescriptor.Instance.Fields.
										DefaultPropertyName);
			se.DisplayFields.Add(colParentBornincountryid, GetFieldCaption(Table.Bornincountryid));
			IDbColumn colParentCitizenofcountryid =
				string.IsNullOrEmpty(
					CountryDescriptor.Instance.Fields.
						DefaultPropertyName) ?
							metaParentCitizenofcountryid.Name :
							metaParentCitizenofcountryid.Columns.
								GetByPropertyName(
									CountryDescriptor.Instance.Fields.
										DefaultPropertyName);
			se.DisplayFields.Add(colParentCitizenofcountryid, GetFieldCaption(Table.Citizenofcountryid));
			IDbColumn colParentLivesincountryid =
				string.IsNullOrEmpty(
					CountryDescriptor.Instance.Fields.
						DefaultPropertyName) ?
							metaParentLivesincountryid.Name :
							metaParentLivesincountryid.Columns.
								GetByPropertyName(
									CountryDescriptor.Instance.Fields.
										DefaultPropertyName);
			se.DisplayFields.Add(colParentLivesincountryid, GetFieldCaption(Table.Livesincountryid));
			// For the manager the fallback is Lastname, because Employees has no Name column.
			IDbColumn colParentReportsto =
				string.IsNullOrEmpty(
					EmployeesDescriptor.Instance.Fields.
						DefaultPropertyName) ?
							metaParentReportsto.Lastname :
							metaParentReportsto.Columns.
								GetByPropertyName(
									EmployeesDescriptor.Instance.Fields.
										DefaultPropertyName);
			se.DisplayFields.Add(colParentReportsto, GetFieldCaption(Table.Reportsto));
			IDbColumn colParentTypeid =
				string.IsNullOrEmpty(
					EmployeetypeDescriptor.Instance.Fields.
						DefaultPropertyName) ?
							metaParentTypeid.Name :
							metaParentTypeid.Columns.
								GetByPropertyName(
									EmployeetypeDescriptor.Instance.Fields.
										DefaultPropertyName);
			se.DisplayFields.Add(colParentTypeid, GetFieldCaption(Table.Typeid));

			// To tell the search engine what subtype each row maps to,
			// a search result must always contain the subtype column.
			if (EmployeesDescriptor.Instance.Fields.SubtypeIdPropertyName != null)
			{
				// The subtype column is added as a hidden display field with no caption; without
				// it rows could not be mapped to their subtype.
				IDbColumn subtypeColumn = Table.Columns.GetByPropertyName(
					EmployeesDescriptor.Instance.Fields.SubtypeIdPropertyName);
				se.DisplayFields.Add(subtypeColumn, null, true);
			}

			return se;
		}
	}

	#endregion

}
