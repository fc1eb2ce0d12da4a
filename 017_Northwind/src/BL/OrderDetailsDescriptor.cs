/*
 * Builds one shared business-object descriptor when the type is first used. It copies the ORM
 * entity descriptor and then adds the permission names, which are all "OrderDetails_*" strings. It
 * leaves the child and complex-property lists empty and sets no pessimistic lock mode. Each new
 * wrapper instance delegates to that shared Instance.
 */
using System.Collections.Generic;
using RentaRel.BusinessLayer;
using RentaRel.Core;
using Northwind.ORM; 


namespace Northwind.BL
{
	public sealed class OrderDetailsDescriptor: BusinessObjectDescriptorWrapper 
	{
		public static readonly IBusinessObjectDescriptor Instance;
		
		static OrderDetailsDescriptor()
		{
			var descr = new BusinessObjectDescriptor();
			descr.CopyFrom(Northwind.ORM.OrderDetailsEntityDescriptor.Instance);
			descr.ReadPermission = "OrderDetails_Read";
			descr.ReadUnitPermission = "OrderDetails_ReadUnit";
			descr.ReadChildUnitPermission = "OrderDetails_ReadChildUnit";
			descr.ReadAllPermission = "OrderDetails_ReadAll";
			descr.ReadUnassignedPermission = "OrderDetails_ReadUnassigned";
			descr.CreatePermission = "OrderDetails_Create";
			descr.UpdatePermission = "OrderDetails_Update";
			// The delete permission is named Deactivate, matching the check in
			// OrderDetails.GrantDeactivate.
			descr.DeletePermission = "OrderDetails_Deactivate";
			descr.AssignOwnerPermission = "OrderDetails_AssignOwner";
			descr.AssignChildUnitPermission = "OrderDetails_AssignChildUnit";
			descr.AssignAnyUnitPermission = "OrderDetails_AssignAnyUnit";
			descr.AssignAnyTeamPermission = "OrderDetails_AssignAnyTeam";
			descr.ViewPkPermission = "OrderDetails_UI_ViewPk";
			descr.UserInterfacePermission = "OrderDetails_UI";
			// Left empty, so this type declares no child collections, consistent with the empty
			// FetchChildren hook.
			var children = new List<IChildrenAdapter>();
			descr.Children = children;
			var complexProperties = new List<IComplexPropertyAdapter>();
			descr.ComplexProperties = complexProperties;
			
			// No pessimistic locking is set; OrderDetails.Save is marked for optimistic
			// concurrency instead.
			descr.PessimisticLockMode = null;
			
			Instance = descr;
		}
		
		public OrderDetailsDescriptor(): base(Instance)
		{
		}
	}
}
