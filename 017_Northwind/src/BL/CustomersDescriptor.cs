using System.Collections.Generic;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using Northwind.ORM;

namespace Northwind.BL
{
	/// <summary>
	/// Business logic descriptor for the <see cref="Northwind.BL.Customers"/> class. This type supports the Business Element's business logic infrastructure and is not intended to be directly used from your code.
	/// </summary>
	public sealed class CustomersDescriptor : BusinessObjectDescriptorWrapper
	{
		/// <summary>
		/// Builds the shared descriptor once per AppDomain; every CustomersDescriptor instance
		/// wraps this same object.
		/// </summary>
		static CustomersDescriptor()
		{
			BusinessObjectDescriptor descriptor = new BusinessObjectDescriptor();
			// Copies the ORM-level field and table metadata first, so the permission and child
			// settings below are layered on top of it rather than overwritten by it.
			descriptor.CopyFrom(Northwind.ORM.CustomersEntityDescriptor.Instance);

			// Permissions
			descriptor.ReadPermission = "Customers_Read";
			descriptor.ReadUnitPermission = "Customers_ReadUnit";
			descriptor.ReadChildUnitPermission = "Customers_ReadChildUnit";
			descriptor.ReadAllPermission = "Customers_ReadAll";
			descriptor.ReadUnassignedPermission = "Customers_ReadUnassigned";
			descriptor.CreatePermission = "Customers_Create";
			descriptor.UpdatePermission = "Customers_Update";
			// Delete is guarded by the Deactivate permission, the name GrantDeactivate checks.
			descriptor.DeletePermission = "Customers_Deactivate";
			descriptor.AssignOwnerPermission = "Customers_AssignOwner";
			descriptor.AssignChildUnitPermission = "Customers_AssignChildUnit";
			descriptor.AssignAnyUnitPermission = "Customers_AssignAnyUnit";
			descriptor.AssignAnyTeamPermission = "Customers_AssignAnyTeam";
			descriptor.ViewPkPermission = "Customers_UI_ViewPk";
			descriptor.UserInterfacePermission = "Customers_UI";

			System.Collections.Generic.List<RentaRel.BusinessLayer.IChildrenAdapter> childrenAdapters
				= new System.Collections.Generic.List<RentaRel.BusinessLayer.IChildrenAdapter>();
			descriptor.Children = childrenAdapters;

			// Child prefetch adapter
			childrenAdapters.Add(new RentaRel.BusinessLayer.ChildrenAdapter<Customers, Northwind.ORM.CustomercustomerdemoEntity>
			(
				"CustomercustomerdemoChildren",
				delegate() { return new CustomercustomerdemoMeta().FK_Customersid; },
				delegate(Customers ent) { return ent.CustomercustomerdemoChildren; },
				delegate(Customers ent) { ent.FetchCustomercustomerdemoChildren(); },
				delegate(Customers ent) { ent.EnsureCustomercustomerdemoChildren(); },
				delegate(Customers ent) { ent.EnsureAllParentsForCustomercustomerdemoChildren(); },
				delegate(Customers ent, RentaRel.Core.DbRelation[] relationsToOtherParents) { ent.EnsureParentsForCustomercustomerdemoChildren(relationsToOtherParents); },
				delegate(Customers ent) { ent.SaveCustomercustomerdemoChildren(); },
				delegate(Customers ent, RentaRel.BusinessLayer.ValidationLevel validationLevel) { return ent.ValidateCustomercustomerdemoChildren(validationLevel); },
				delegate(Customers ent) { return ent.NewCustomercustomerdemoChild(); },
				null
			));

			// An empty list is still assigned so ComplexProperties is never null for consumers
			// that enumerate it.
			System.Collections.Generic.List<RentaRel.BusinessLayer.IComplexPropertyAdapter> complexProperties
				= new System.Collections.Generic.List<RentaRel.BusinessLayer.IComplexPropertyAdapter>();
			descriptor.ComplexProperties = complexProperties;

			// No pessimistic lock mode is set for Customers.
			descriptor.PessimisticLockMode = null;

			// Instance is assigned last, so it is only published once the descriptor is fully
			// configured.
			Instance = descriptor;
		}

		/// <summary>
		/// All instances delegate to the single static descriptor.
		/// </summary>
		public CustomersDescriptor() : base(Instance)
		{}

		/// <summary>
		/// Singleton descriptor instance.
		/// </summary>
		public static readonly RentaRel.BusinessLayer.IBusinessObjectDescriptor Instance;
	}
}
