/*
 * Builds the Shippers business-object descriptor once, in the static constructor. It copies the
 * entity descriptor and then overrides it with the Shippers permission names. It also sets empty
 * child and complex-property lists and no pessimistic lock mode, and publishes the result as
 * Instance.
 */
using System.Collections.Generic;

using RentaRel.BusinessLayer;

using Northwind.ORM;


namespace Northwind.BL
{
	public sealed class ShippersDescriptor : BusinessObjectDescriptorWrapper
	{
		public static readonly IBusinessObjectDescriptor Instance;

		static ShippersDescriptor()
		{
			BusinessObjectDescriptor descriptor = new BusinessObjectDescriptor();
			// Copy first so the assignments below replace the entity descriptor's values.
			descriptor.CopyFrom(ShippersEntityDescriptor.Instance);

            descriptor.ReadPermission = "Shippers_Read";
            descriptor.ReadUnitPermission = "Shippers_ReadUnit";
            descriptor.ReadChildUnitPermission = "Shippers_ReadChildUnit";
            descriptor.ReadAllPermission = "Shippers_ReadAll";
            descriptor.ReadUnassignedPermission = "Shippers_ReadUnassigned";
            descriptor.CreatePermission = "Shippers_Create";
            descriptor.UpdatePermission = "Shippers_Update";
            // Named Deactivate to match the permission Shippers.GrantDeactivate checks.
            descriptor.DeletePermission = "Shippers_Deactivate";

            descriptor.AssignOwnerPermission = "Shippers_AssignOwner";
            descriptor.AssignChildUnitPermission = "Shippers_AssignChildUnit";
            descriptor.AssignAnyUnitPermission = "Shippers_AssignAnyUnit";
            descriptor.AssignAnyTeamPermission = "Shippers_AssignAnyTeam";

            descriptor.ViewPkPermission = "Shippers_UI_ViewPk";
			descriptor.UserInterfacePermission = "Shippers_UI";

			// Left empty: no child collections are described for Shippers.
			List<IChildrenAdapter> childAdapters = new List<IChildrenAdapter>();
			
			descriptor.Children = childAdapters;

			List<IComplexPropertyAdapter> complexProperties = new List<IComplexPropertyAdapter>();

			descriptor.ComplexProperties = complexProperties;
			
			// Null sets no pessimistic lock mode.
			descriptor.PessimisticLockMode = null;
			
			Instance = descriptor;
		}

		/// <summary>
		/// Every instance wraps the same shared descriptor.
		/// </summary>
		public ShippersDescriptor(): base(Instance)
		{
		}

	}
}
