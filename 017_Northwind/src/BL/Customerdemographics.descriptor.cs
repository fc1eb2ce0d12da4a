/*
 * Builds one shared descriptor for Customerdemographics business objects when the type is first
 * used, and exposes it as Instance. The static constructor starts from the ORM entity descriptor,
 * then sets permission names, empty child and complex-property lists, and no pessimistic lock
 * mode. GetDescriptor and the factory read Instance, and every wrapper built by the public
 * constructor shares it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Delegates;
using Northwind.ORM;

namespace Northwind.BL
{
	/// <summary>
	/// This is the exact BusinessObjectDescriptor instance used for Northwind.Customerdemographics business objects.
	/// </summary>
	public sealed class CustomerdemographicsDescriptor : BusinessObjectDescriptorWrapper
	{
		/// <summary>
		/// This is the exact BusinessObjectDescriptor instance used for Northwind.Customerdemographics business objects.
		/// </summary>
		public static readonly IBusinessObjectDescriptor Instance;
		static CustomerdemographicsDescriptor()
		{
			BusinessObjectDescriptor descriptor = new BusinessObjectDescriptor();
			// CopyFrom runs first, so the assignments below take precedence over anything it set
			// for the same properties.
			descriptor.CopyFrom(
            	Northwind.ORM.CustomerdemographicsEntityDescriptor.Instance);
            descriptor.ReadPermission = "Customerdemographics_Read";
            descriptor.ReadUnitPermission = "Customerdemographics_ReadUnit";
            descriptor.ReadChildUnitPermission = "Customerdemographics_ReadChildUnit";
            descriptor.ReadAllPermission = "Customerdemographics_ReadAll";
            descriptor.ReadUnassignedPermission = "Customerdemographics_ReadUnassigned";
            descriptor.CreatePermission = "Customerdemographics_Create";
            descriptor.UpdatePermission = "Customerdemographics_Update";
            // The delete permission uses the Deactivate name, the same string GrantDeactivate
            // checks, because deleting only marks the record Deactivated.
            descriptor.DeletePermission = "Customerdemographics_Deactivate";
            descriptor.AssignOwnerPermission = "Customerdemographics_AssignOwner";
            descriptor.AssignChildUnitPermission = "Customerdemographics_AssignChildUnit";
            descriptor.AssignAnyUnitPermission = "Customerdemographics_AssignAnyUnit";
            descriptor.AssignAnyTeamPermission = "Customerdemographics_AssignAnyTeam";
            descriptor.ViewPkPermission = "Customerdemographics_UI_ViewPk";
            descriptor.UserInterfacePermission = "Customerdemographics_UI";

            // Both lists stay empty, which matches the no-op FetchChildren, ValidateChildren and
            // EnsureParents in the business object.
            List<IChildrenAdapter> children = new List<IChildrenAdapter>();
            descriptor.Children = children;

            List<IComplexPropertyAdapter> complexProperties = new List<IComplexPropertyAdapter>();
            descriptor.ComplexProperties = complexProperties;
            descriptor.PessimisticLockMode = null;
			
			// Instance is assigned only after every setting above, so its readers get the finished
			// descriptor.
			Instance = descriptor;
		}
		/// <summary>
		/// Constructs a wrapper around the BusinessObjectDescriptor used for Northwind.Customerdemographics business objects.
		/// </summary>
		public CustomerdemographicsDescriptor() : base(Instance) {}
	}
}
