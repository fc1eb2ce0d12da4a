/*
 * TerritoriesDescriptor builds a single shared descriptor once, in the static constructor, by
 * copying the generated entity descriptor and adding the permission names the business layer
 * checks. It declares no child collections, no complex properties and no pessimistic lock mode.
 * Territories.GetDescriptor returns Instance, and every wrapper created through the public
 * constructor wraps that same object.
 */
using RentaRel.BusinessLayer;
using System.Collections.Generic;

using Northwind.ORM;

namespace Northwind.BL
{
	//Common descriptor
	public sealed class TerritoriesDescriptor: BusinessObjectDescriptorWrapper  {
		public static readonly IBusinessObjectDescriptor Instance;
		static TerritoriesDescriptor() {
			BusinessObjectDescriptor descriptor=new BusinessObjectDescriptor();
			descriptor.CopyFrom(TerritoriesEntityDescriptor.Instance);

			descriptor.ReadPermission="Territories_Read";
			descriptor.ReadUnitPermission="Territories_ReadUnit";
			descriptor.ReadChildUnitPermission="Territories_ReadChildUnit";
			descriptor.ReadAllPermission="Territories_ReadAll";
			descriptor.ReadUnassignedPermission="Territories_ReadUnassigned";
			descriptor.CreatePermission="Territories_Create";
			descriptor.UpdatePermission="Territories_Update";
			// The delete permission is named Territories_Deactivate, the same string
			// GrantDeactivate checks, because deleting is done as deactivation.
			descriptor.DeletePermission="Territories_Deactivate";
			descriptor.AssignOwnerPermission="Territories_AssignOwner";
			descriptor.AssignChildUnitPermission="Territories_AssignChildUnit";
			descriptor.AssignAnyUnitPermission="Territories_AssignAnyUnit";
			descriptor.AssignAnyTeamPermission="Territories_AssignAnyTeam";
			descriptor.ViewPkPermission="Territories_UI_ViewPk";
			descriptor.UserInterfacePermission="Territories_UI";
            
			// The children and complex-property lists are assigned empty rather than left null.
			List<IChildrenAdapter> childrenAdapters=new List<IChildrenAdapter>();
			descriptor.Children=childrenAdapters; 
			
			List<IComplexPropertyAdapter> complexPropertyAdapters=new List<IComplexPropertyAdapter>();
			descriptor.ComplexProperties=complexPropertyAdapters; 			
			
			// No pessimistic lock mode is set.
			descriptor.PessimisticLockMode=null;

			Instance=descriptor;
		}
        public TerritoriesDescriptor(): base(Instance) {
        }
	}
}
