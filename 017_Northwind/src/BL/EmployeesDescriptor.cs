using System.Collections.Generic;
using Northwind.ORM;
using RentaRel.BusinessLayer;

namespace Northwind.BL
{
	/// <summary>
	/// Descriptor for the Employees entity. Contains the security metadata that the Employees
	/// searches and lookups apply; Employees has no business object of its own.
	/// </summary>
	public sealed class EmployeesDescriptor : BusinessObjectDescriptorWrapper
	{
		#region Singleton

		/// <summary>
		/// Gets one and only instance of EmployeesDescriptor.
		/// </summary>
		public static readonly IBusinessObjectDescriptor Instance;

		/// <summary>
		/// Built once per AppDomain; every EmployeesDescriptor instance wraps this same object.
		/// </summary>
		static EmployeesDescriptor()
		{
			BusinessObjectDescriptor descriptor = new BusinessObjectDescriptor();
			// Entity-level metadata is copied first and the permission names below are layered on
			// top of it.
			descriptor.CopyFrom(EmployeesEntityDescriptor.Instance);

			descriptor.ReadPermission = "Employees_Read";
			descriptor.ReadUnitPermission = "Employees_ReadUnit";
			descriptor.ReadChildUnitPermission = "Employees_ReadChildUnit";
			descriptor.ReadAllPermission = "Employees_ReadAll";
			descriptor.ReadUnassignedPermission = "Employees_ReadUnassigned";
			descriptor.CreatePermission = "Employees_Create";
			descriptor.UpdatePermission = "Employees_Update";
			descriptor.DeletePermission = "Employees_Deactivate";
			descriptor.AssignOwnerPermission = "Employees_AssignOwner";
			descriptor.AssignChildUnitPermission = "Employees_AssignChildUnit";
			descriptor.AssignAnyUnitPermission = "Employees_AssignAnyUnit";
			descriptor.AssignAnyTeamPermission = "Employees_AssignAnyTeam";
			descriptor.ViewPkPermission = "Employees_UI_ViewPk";
			descriptor.UserInterfacePermission = "Employees_UI";
			// Empty lists rather than null, so code walking children or complex properties finds
			// nothing to do.
			List<IChildrenAdapter> children = new List<IChildrenAdapter>();
			descriptor.Children = children;
			List<IComplexPropertyAdapter> complexProperties = new List<IComplexPropertyAdapter>();
			descriptor.ComplexProperties = complexProperties;
			descriptor.PessimisticLockMode = null;

			Instance = descriptor;
		}

		public EmployeesDescriptor() : base(Instance) { }

		#endregion
	}
}
