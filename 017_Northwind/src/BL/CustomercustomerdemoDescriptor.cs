using System.Collections.Generic;
using System.Data.Common;
using System.Reflection;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
using RentaRel.Core;
using Northwind.ORM;
using PostSharp.Aspects.Advices;

namespace Northwind.BL
{
	#region Module of static Customercustomerdemo operations

	//-------------------------------------------------------------------------
	/// <summary>
	/// Stores the information about permissions required to operate with
	/// Customercustomerdemo. A primary UI uses these properties to block or disable
	/// UI elements basing on the calling actor permissions.
	/// This class has a single instance, frequently used by UI classes to understand
	/// if any operation on entities of type Customercustomerdemo is possible given the permissions
	/// of the user working with the user interface.
	/// </summary>
	//-------------------------------------------------------------------------
	public sealed class CustomercustomerdemoDescriptor :
		BusinessObjectDescriptorWrapper
	{
		/// <summary>
		/// Represents information about permissions required to operate with entities of type Customercustomerdemo.
		/// This static instance is frequently used by UI classes to understand
		/// if any operation on entities of type Customercustomerdemo is possible given the permissions
		/// of the user working with the user interface.
		/// </summary>
		public static readonly IBusinessObjectDescriptor Instance;

		/// <summary>
		/// Initializes the Instance.
		/// </summary>
		static CustomercustomerdemoDescriptor()
		{
			// The entity descriptor's settings are copied first so that the permission names
			// assigned below overwrite the copied values rather than being replaced by them.
			var descriptor = new BusinessObjectDescriptor();
			descriptor.CopyFrom(CustomercustomerdemoEntityDescriptor.Instance);
			descriptor.ReadPermission = "Customercustomerdemo_Read";
			descriptor.ReadUnitPermission = "Customercustomerdemo_ReadUnit";
			descriptor.ReadChildUnitPermission = "Customercustomerdemo_ReadChildUnit";
			descriptor.ReadAllPermission = "Customercustomerdemo_ReadAll";
			descriptor.ReadUnassignedPermission = "Customercustomerdemo_ReadUnassigned";
			descriptor.CreatePermission = "Customercustomerdemo_Create";
			descriptor.UpdatePermission = "Customercustomerdemo_Update";
			// Delete is mapped to a deactivate permission, in line with rows being hidden through
			// Status rather than removed.
			descriptor.DeletePermission = "Customercustomerdemo_Deactivate";
			descriptor.AssignOwnerPermission = "Customercustomerdemo_AssignOwner";
			descriptor.AssignChildUnitPermission = "Customercustomerdemo_AssignChildUnit";
			descriptor.AssignAnyUnitPermission = "Customercustomerdemo_AssignAnyUnit";
			descriptor.AssignAnyTeamPermission = "Customercustomerdemo_AssignAnyTeam";
			descriptor.ViewPkPermission = "Customercustomerdemo_UI_ViewPk";
			descriptor.UserInterfacePermission = "Customercustomerdemo_UI";
			// Empty lists are assigned rather than left null, so callers can enumerate children
			// and complex properties without null checks.
			var adapters = new List<IChildrenAdapter>();
			descriptor.Children = adapters;
			var complexProperties = new List<IComplexPropertyAdapter>();
			descriptor.ComplexProperties = complexProperties;
			// A null PessimisticLockMode disables pessimistic locking for this entity.
			descriptor.PessimisticLockMode = null;
			// Instance is assigned last so it is never seen half-configured; new wrapper instances
			// all share this one descriptor.
			Instance = descriptor;
		}

		/// <summary>
		/// Initializes an instance of <see cref="CustomercustomerdemoDescriptor"/> class.
		/// </summary>
		public CustomercustomerdemoDescriptor() : base(Instance) {}
	}
	#endregion
}
