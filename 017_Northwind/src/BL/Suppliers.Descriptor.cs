/*
 * Builds the shared metadata that describes the Suppliers business object, once, in a static
 * constructor. It starts from the ORM entity descriptor and then sets a permission name for each
 * operation. It registers Products as the one child collection, with delegates that route loading,
 * saving and validation to Suppliers methods. It leaves complex properties empty and sets no
 * pessimistic lock mode.
 */
using System.Collections.Generic;
using Northwind.ORM;
using RentaRel.BusinessLayer;
using RentaRel;
using RentaRel.Core;
using RentaRel.BusinessLayer.Delegates;

namespace Northwind.BL
{
	public sealed class SuppliersDescriptor: BusinessObjectDescriptorWrapper
	{
		/// <summary>Holder for the metadata of the BL&#46;Suppliers class.</summary>
		public static readonly IBusinessObjectDescriptor Instance;

		/// <summary>
		/// Runs once, before Instance or the instance constructor is first used, so every wrapper
		/// shares this one configured descriptor.
		/// </summary>
		static SuppliersDescriptor()
		{
			BusinessObjectDescriptor descriptor;
			descriptor = new BusinessObjectDescriptor();
			// Copied first, so the permission, children and lock settings assigned below replace
			// whatever the entity descriptor carried.
			descriptor.CopyFrom(SuppliersEntityDescriptor.Instance);
			descriptor.ReadPermission = "Suppliers_Read";
			descriptor.ReadUnitPermission = "Suppliers_ReadUnit";
			descriptor.ReadChildUnitPermission = "Suppliers_ReadChildUnit";
			descriptor.ReadAllPermission = "Suppliers_ReadAll";
			descriptor.ReadUnassignedPermission = "Suppliers_ReadUnassigned";
			descriptor.CreatePermission = "Suppliers_Create";
			descriptor.UpdatePermission = "Suppliers_Update";
			descriptor.DeletePermission = "Suppliers_Deactivate";
			descriptor.AssignOwnerPermission = "Suppliers_AssignOwner";
			descriptor.AssignChildUnitPermission = "Suppliers_AssignChildUnit";
			descriptor.AssignAnyUnitPermission = "Suppliers_AssignAnyUnit";
			descriptor.AssignAnyTeamPermission = "Suppliers_AssignAnyTeam";
			descriptor.ViewPkPermission = "Suppliers_UI_ViewPk";
			descriptor.UserInterfacePermission = "Suppliers_UI";
			List<IChildrenAdapter> children = new List<IChildrenAdapter>();
			// The list is attached before it is filled; the descriptor holds the same reference,
			// so the Add below is still visible through it.
			descriptor.Children = children;
			// Ties "ProductsChildren" to the Products relation read from a fresh ProductsMeta on
			// each call; each delegate forwards to the matching Suppliers method, and the final
			// slot gets no procedure.
			children.Add(new ChildrenAdapter<Suppliers, ProductsEntity>("ProductsChildren", delegate() { return new ProductsMeta().FK_Supplierid; }, 
				delegate(Suppliers ent) { return ent.ProductsChildren; },
				delegate(Suppliers ent) { ent.FetchProductsChildren(); },
				delegate(Suppliers ent) { ent.EnsureProductsChildren(); },
				delegate(Suppliers ent) { ent.EnsureAllParentsForProductsChildren(); },
				delegate(Suppliers ent, DbRelation[] relationsToOtherParents) { ent.EnsureParentsForProductsChildren(relationsToOtherParents); },
				delegate(Suppliers ent) { ent.SaveProductsChildren(); },
				delegate(Suppliers ent, ValidationLevel validationLevel) { return ent.ValidateProductsChildren(validationLevel); },
				delegate(Suppliers ent) { return ent.NewProductsChild(); },
				(Procedure<Suppliers>) null
			));
			List<IComplexPropertyAdapter> complexProperties = new List<IComplexPropertyAdapter>();
			descriptor.ComplexProperties = complexProperties;
			descriptor.PessimisticLockMode = null;
			// Published only after every setting above has been applied.
			Instance = descriptor;
		}

		public SuppliersDescriptor(): base(Instance) {}
	}
}
