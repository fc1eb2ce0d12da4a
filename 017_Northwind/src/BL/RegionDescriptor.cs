/*
 * Builds one shared descriptor for Region business objects in the static constructor. It starts
 * from the entity metadata in RegionEntityDescriptor, then adds permission names, one children
 * adapter for territories, an empty complex-property list and a null pessimistic lock mode. Every
 * RegionDescriptor instance passes that same descriptor to its base wrapper, so this setup runs
 * once, before any instance or caller reads Instance.
 */
using System.Collections.Generic;
using RentaRel.BusinessLayer;using RentaRel.Core;
using RentaRel.BusinessLayer.Delegates;


using Northwind.ORM;

namespace Northwind.BL
{
	/// <summary>BusinessObject type descriptor type</summary>
	public sealed class RegionDescriptor : BusinessObjectDescriptorWrapper
	{
		/// <summary> Descriptor instance.</summary>
		public static readonly IBusinessObjectDescriptor Instance;
	
		static RegionDescriptor()
		{
			BusinessObjectDescriptor instance = new BusinessObjectDescriptor();
			// Entity metadata is copied first, and the business-layer settings below are then set
			// on the copy.
			instance.CopyFrom(RegionEntityDescriptor.Instance);
			instance.ReadPermission =  "Region_Read";
			instance.ReadUnitPermission = "Region_ReadUnit";
			instance.ReadChildUnitPermission = "Region_ReadChildUnit";
			instance.ReadAllPermission = "Region_ReadAll";
			instance.ReadUnassignedPermission = "Region_ReadUnassigned";
			instance.CreatePermission = "Region_Create";
			instance.UpdatePermission = "Region_Update";
			// Deletion is checked against a permission named "Region_Deactivate", unlike the other
			// names, which follow the operation.
			instance.DeletePermission = "Region_Deactivate";
			instance.AssignOwnerPermission = "Region_AssignOwner";		
			instance.AssignChildUnitPermission = "Region_AssignChildUnit";
			instance.AssignAnyUnitPermission = "Region_AssignAnyUnit";
			instance.AssignAnyTeamPermission = "Region_AssignAnyTeam";
			
			instance.ViewPkPermission = "Region_UI_ViewPk";
			instance.UserInterfacePermission = "Region_UI";

	
			List<IChildrenAdapter> childrenAdapters = new List<IChildrenAdapter>();
			// The list is attached before it is filled; because it is the same list object,
			// adapters added afterwards are still seen through Children.
			instance.Children = childrenAdapters;
			// Links Region to its TerritoriesEntity children through the FK_Regionid relation of
			// TerritoriesMeta. Each delegate forwards to the matching Region member, so the
			// framework can fetch, ensure, save, validate or create territory children through the
			// adapter alone.
			childrenAdapters.Add(new ChildrenAdapter<Region, TerritoriesEntity>(
				"TerritoriesChildren" /* ChildrenPropertyName */,
				delegate() 
				{ 
					return new TerritoriesMeta().FK_Regionid; 
				} /* getRelation */,
				delegate(Region ent)
				{ 
					return ent.TerritoriesChildren; 
				} /* getChildren */,
				delegate(Region ent) { ent.FetchTerritoriesChildren(); } /* fetchChildren */,
				delegate(Region ent) { ent.EnsureTerritoriesChildren(); } /* ensureChildren */,
				delegate(Region ent) { ent.EnsureAllParentsForTerritoriesChildren(); } /* ensureAllParents */,
				delegate(Region ent, DbRelation[] relationsToOtherParents) { ent.EnsureParentsForTerritoriesChildren(relationsToOtherParents); } /* ensureParents(Regionparent) */,
				delegate(Region ent) { ent.SaveTerritoriesChildren(); } /* saveAllChildren */,
				delegate(Region ent, ValidationLevel validationLevel) { return ent.ValidateTerritoriesChildren(validationLevel); } /* validateChildren */,
				delegate(Region ent) { return ent.NewTerritoriesChild(); } /* newChild */,
				null 
			));
	
			instance.ComplexProperties = new List<IComplexPropertyAdapter>();
	
			// The cast gives the nullable property an explicit null, so no pessimistic lock mode
			// is set for Region.
			instance.PessimisticLockMode = (LockMode?) null;
	
	
			// Instance is assigned only after every setting above, so readers never see a partly
			// configured descriptor.
			Instance = instance;
		}
	
		/// <summary>Creates a new RegionDescriptor.</summary>
		public RegionDescriptor() : base(Instance) {}
	
	}
}
