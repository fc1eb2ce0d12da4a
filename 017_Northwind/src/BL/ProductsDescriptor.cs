/*
 * Builds the shared descriptor for the Products business object once per process. It copies the
 * entity descriptor's metadata, then sets the permission names, empty child and complex-property
 * lists, and no pessimistic lock mode. Products.GetDescriptor returns the resulting Instance, and
 * each new ProductsDescriptor wraps that same instance.
 */
using System.Collections.Generic;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Delegates;
using RentaRel.BusinessLayer.LegacyTypes;
using RentaRel.Core;
using Northwind.ORM;

namespace Northwind.BL
{
	public sealed class ProductsDescriptor : BusinessObjectDescriptorWrapper
	{
		static ProductsDescriptor()
		{
	        BusinessObjectDescriptor descriptor;
			
			descriptor = new BusinessObjectDescriptor();
			// Copying from the entity descriptor comes first so that the settings below overwrite
			// any values it brings in.
			descriptor.CopyFrom(ProductsEntityDescriptor.Instance);

			descriptor.ReadPermission = "Products_Read";
			descriptor.ReadUnitPermission = "Products_ReadUnit";
			descriptor.ReadChildUnitPermission = "Products_ReadChildUnit";
			descriptor.ReadAllPermission = "Products_ReadAll";
			descriptor.ReadUnassignedPermission = "Products_ReadUnassigned";
			descriptor.CreatePermission = "Products_Create";
			descriptor.UpdatePermission = "Products_Update";
			// Deletion is checked under the Deactivate name, the same string
			// Products.GrantDeactivate passes to the delete-permission check.
			descriptor.DeletePermission = "Products_Deactivate";
			
			descriptor.AssignOwnerPermission = "Products_AssignOwner";
			descriptor.AssignChildUnitPermission = "Products_AssignChildUnit";
			descriptor.AssignAnyUnitPermission = "Products_AssignAnyUnit";
			descriptor.AssignAnyTeamPermission = "Products_AssignAnyTeam";

			descriptor.ViewPkPermission = "Products_UI_ViewPk";
			descriptor.UserInterfacePermission = "Products_UI";


			List<IChildrenAdapter> children = new List<IChildrenAdapter>();
			descriptor.Children = children;

			List<IComplexPropertyAdapter> complexProperties = 
				new List<IComplexPropertyAdapter>();
			descriptor.ComplexProperties = complexProperties;

            descriptor.PessimisticLockMode = null;
            
			Instance = descriptor;
	   	}
        
		public static readonly IBusinessObjectDescriptor Instance;

		public ProductsDescriptor() : base(Instance)
		{
		}
	}
}
