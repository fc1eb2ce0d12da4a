/*
 * Builds the business-level descriptor for Categories once, in the static constructor. It copies
 * the entity descriptor's metadata, then adds the permission names, empty child and
 * complex-property lists, and pessimistic locking that throws when a lock fails. Instances made
 * with new only wrap that shared descriptor.
 */
using System.Collections.Generic;
using Northwind.ORM;
using RentaRel.BusinessLayer;

namespace Northwind.BL
{
	/// <summary>
	/// Descriptor for <see cref="Northwind.BL.Categories"/>. Contains metadata about the business object.
	/// </summary>
	public sealed class CategoriesDescriptor : BusinessObjectDescriptorWrapper
	{
		#region Singleton

		/// <summary>
		/// Gets one and only instance of CategoriesDescriptor.
		/// </summary>
		public static readonly IBusinessObjectDescriptor Instance;

		static CategoriesDescriptor()
		{
			BusinessObjectDescriptor descriptor = new BusinessObjectDescriptor();
			// Copying comes first, so the assignments below overwrite any copied values for the
			// same settings.
			descriptor.CopyFrom(CategoriesEntityDescriptor.Instance);

			// The read and deactivate names repeat the literals Categories passes to SecurityUtil,
			// so a rename has to be made in both places.
			descriptor.ReadPermission = "Categories_Read";
			descriptor.ReadUnitPermission = "Categories_ReadUnit";
			descriptor.ReadChildUnitPermission = "Categories_ReadChildUnit";
			descriptor.ReadAllPermission = "Categories_ReadAll";
			descriptor.ReadUnassignedPermission = "Categories_ReadUnassigned";
			descriptor.CreatePermission = "Categories_Create";
			descriptor.UpdatePermission = "Categories_Update";
			descriptor.DeletePermission = "Categories_Deactivate";
			descriptor.AssignOwnerPermission = "Categories_AssignOwner";
			descriptor.AssignChildUnitPermission = "Categories_AssignChildUnit";
			descriptor.AssignAnyUnitPermission = "Categories_AssignAnyUnit";
			descriptor.AssignAnyTeamPermission = "Categories_AssignAnyTeam";
			descriptor.ViewPkPermission = "Categories_UI_ViewPk";
			descriptor.UserInterfacePermission = "Categories_UI";
			// Both lists stay empty but not null, so code enumerating them finds nothing.
			List<IChildrenAdapter> children = new List<IChildrenAdapter>();
			descriptor.Children = children;
			List<IComplexPropertyAdapter> complexProperties = new List<IComplexPropertyAdapter>();
			descriptor.ComplexProperties = complexProperties;
			descriptor.PessimisticLockMode = LockMode.ExceptionOnLockFailure;

			// Instance is assigned last, so it is never seen half-configured.
			Instance = descriptor;
		}

		public CategoriesDescriptor() : base(Instance) { }

		#endregion
	}
}
