/*
 * Builds one shared business-logic descriptor for Country, once, in the static constructor, and
 * exposes it through Instance. The descriptor starts as a copy of the ORM's
 * CountryEntityDescriptor. Permission names, three child adapters for Employees collections, an
 * empty complex-property list and a null lock mode are then set on it. Every CountryDescriptor
 * object wraps that same Instance. CountryFactory reads Instance.Fields, so this setup runs before
 * the factory is built.
 */
using System.Collections.Generic;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using Northwind.ORM;
using Northwind.BL;
using System.Security.Principal;
namespace Northwind.BL
{
	/// <summary>
	/// Business logic descriptor for the <see cref="Northwind.BL.Country"/> class. This type supports the Business Element's business logic infrastructure and is not intended to be directly used from your code.
	/// </summary>
	public sealed class CountryDescriptor : BusinessObjectDescriptorWrapper
	{
		/// <summary>
		/// As a static constructor, this runs once, before the first use of Instance or the public
		/// constructor.
		/// </summary>
		static CountryDescriptor()
		{
			BusinessObjectDescriptor descriptor = new BusinessObjectDescriptor();
			// The ORM metadata is copied first, and the Country-specific settings below are then
			// applied to the copied descriptor.
			descriptor.CopyFrom(Northwind.ORM.CountryEntityDescriptor.Instance);

			// Permissions
			descriptor.ReadPermission = "Country_Read";
			descriptor.ReadUnitPermission = "Country_ReadUnit";
			descriptor.ReadChildUnitPermission = "Country_ReadChildUnit";
			descriptor.ReadAllPermission = "Country_ReadAll";
			descriptor.ReadUnassignedPermission = "Country_ReadUnassigned";
			descriptor.CreatePermission = "Country_Create";
			descriptor.UpdatePermission = "Country_Update";
			// Delete rights are checked against the name "Country_Deactivate", so any grants for
			// deleting must use that name.
			descriptor.DeletePermission = "Country_Deactivate";
			descriptor.AssignOwnerPermission = "Country_AssignOwner";
			descriptor.AssignChildUnitPermission = "Country_AssignChildUnit";
			descriptor.AssignAnyUnitPermission = "Country_AssignAnyUnit";
			descriptor.AssignAnyTeamPermission = "Country_AssignAnyTeam";
			descriptor.ViewPkPermission = "Country_UI_ViewPk";
			descriptor.UserInterfacePermission = "Country_UI";

			// Three adapters follow, all for EmployeesEntity children, each keyed by a different
			// Employees foreign key: born in, citizen of and lives in. Their names,
			// EmployeesChildren, EmployeesChildren2 and EmployeesChildren3, match the Country
			// members that each delegate forwards to.
			System.Collections.Generic.List<RentaRel.BusinessLayer.IChildrenAdapter> childrenAdapters
				= new System.Collections.Generic.List<RentaRel.BusinessLayer.IChildrenAdapter>();
			// The list is attached before it is filled; the Add calls below still reach the
			// descriptor because it holds this same list reference.
			descriptor.Children = childrenAdapters;

			// Child prefetch adapter
			childrenAdapters.Add(new RentaRel.BusinessLayer.ChildrenAdapter<Country, Northwind.ORM.EmployeesEntity>
			(
				"EmployeesChildren",
				delegate() { return new EmployeesMeta().FK_Bornincountryid; },
				delegate(Country ent) { return ent.EmployeesChildren; },
				delegate(Country ent) { ent.FetchEmployeesChildren(); },
				delegate(Country ent) { ent.EnsureEmployeesChildren(); },
				delegate(Country ent) { ent.EnsureAllParentsForEmployeesChildren(); },
				delegate(Country ent, RentaRel.Core.DbRelation[] relationsToOtherParents) { ent.EnsureParentsForEmployeesChildren(relationsToOtherParents); },
				delegate(Country ent) { ent.SaveEmployeesChildren(); },
				delegate(Country ent, RentaRel.BusinessLayer.ValidationLevel validationLevel) { return ent.ValidateEmployeesChildren(validationLevel); },
				delegate(Country ent) { return ent.NewEmployeesChild(); },
				null
			));

			// Child prefetch adapter
			childrenAdapters.Add(new RentaRel.BusinessLayer.ChildrenAdapter<Country, Northwind.ORM.EmployeesEntity>
			(
				"EmployeesChildren2",
				delegate() { return new EmployeesMeta().FK_Citizenofcountryid; },
				delegate(Country ent) { return ent.EmployeesChildren2; },
				delegate(Country ent) { ent.FetchEmployeesChildren2(); },
				delegate(Country ent) { ent.EnsureEmployeesChildren2(); },
				delegate(Country ent) { ent.EnsureAllParentsForEmployeesChildren2(); },
				delegate(Country ent, RentaRel.Core.DbRelation[] relationsToOtherParents) { ent.EnsureParentsForEmployeesChildren2(relationsToOtherParents); },
				delegate(Country ent) { ent.SaveEmployeesChildren2(); },
				delegate(Country ent, RentaRel.BusinessLayer.ValidationLevel validationLevel) { return ent.ValidateEmployeesChildren2(validationLevel); },
				delegate(Country ent) { return ent.NewEmployees2Child(); },
				null
			));

			// Child prefetch adapter
			childrenAdapters.Add(new RentaRel.BusinessLayer.ChildrenAdapter<Country, Northwind.ORM.EmployeesEntity>
			(
				"EmployeesChildren3",
				delegate() { return new EmployeesMeta().FK_Livesincountryid; },
				delegate(Country ent) { return ent.EmployeesChildren3; },
				delegate(Country ent) { ent.FetchEmployeesChildren3(); },
				delegate(Country ent) { ent.EnsureEmployeesChildren3(); },
				delegate(Country ent) { ent.EnsureAllParentsForEmployeesChildren3(); },
				delegate(Country ent, RentaRel.Core.DbRelation[] relationsToOtherParents) { ent.EnsureParentsForEmployeesChildren3(relationsToOtherParents); },
				delegate(Country ent) { ent.SaveEmployeesChildren3(); },
				delegate(Country ent, RentaRel.BusinessLayer.ValidationLevel validationLevel) { return ent.ValidateEmployeesChildren3(validationLevel); },
				delegate(Country ent) { return ent.NewEmployees3Child(); },
				null
			));



			System.Collections.Generic.List<RentaRel.BusinessLayer.IComplexPropertyAdapter> complexProperties
				= new System.Collections.Generic.List<RentaRel.BusinessLayer.IComplexPropertyAdapter>();
			// No complex properties are registered for Country, so this list stays empty.
			descriptor.ComplexProperties = complexProperties;


			

			// No pessimistic lock mode is set for Country.
			descriptor.PessimisticLockMode = null;

			

			// Assigned last, so any reader of Instance sees the fully configured descriptor.
			Instance = descriptor;
		}

		/// <summary>
		/// Every instance wraps the one static descriptor, so all CountryDescriptor objects share a
		/// single configuration.
		/// </summary>
		public CountryDescriptor() : base(Instance)
		{}

		/// <summary>
		/// Singleton descriptor instance.
		/// </summary>
		public static readonly RentaRel.BusinessLayer.IBusinessObjectDescriptor Instance;
	}
}
