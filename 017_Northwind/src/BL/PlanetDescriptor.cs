/*
 * Builds, once per process, the business-layer descriptor for Planet by copying the ORM planet
 * descriptor and then adding permission names, child collections, complex properties and lock
 * mode. Every instance made by the public constructor wraps that one shared descriptor. The single
 * child adapter ties a planet's ContinentChildren to ContinentEntity through FK_Planetid and
 * passes fetch, ensure, save, validate and create calls to Planet's own ContinentChildren methods.
 */
#pragma warning disable 1591

namespace Northwind.BL
{

	public sealed class PlanetDescriptor : RentaRel.BusinessLayer.BusinessObjectDescriptorWrapper
	{	
		public static readonly RentaRel.BusinessLayer.IBusinessObjectDescriptor Instance;
		static PlanetDescriptor()
		{
			RentaRel.BusinessLayer.BusinessObjectDescriptor descriptor = new RentaRel.BusinessLayer.BusinessObjectDescriptor();
			// Copying comes first so the assignments below are applied on top of whatever the ORM
			// descriptor supplied.
			descriptor.CopyFrom(Northwind.ORM.PlanetEntityDescriptor.Instance);
			descriptor.ReadPermission = "Planet_Read";
			descriptor.ReadUnitPermission = "Planet_ReadUnit";
			descriptor.ReadChildUnitPermission = "Planet_ReadChildUnit";
			descriptor.ReadAllPermission = "Planet_ReadAll";
			descriptor.ReadUnassignedPermission = "Planet_ReadUnassigned";
			descriptor.CreatePermission = "Planet_Create";
			descriptor.UpdatePermission = "Planet_Update";
			// The delete permission is named Planet_Deactivate, not Planet_Delete.
			descriptor.DeletePermission = "Planet_Deactivate";
			descriptor.AssignOwnerPermission = "Planet_AssignOwner";
			descriptor.AssignChildUnitPermission = "Planet_AssignChildUnit";
			descriptor.AssignAnyUnitPermission = "Planet_AssignAnyUnit";
			descriptor.AssignAnyTeamPermission = "Planet_AssignAnyTeam";
			descriptor.ViewPkPermission = "Planet_UI_ViewPk";
			descriptor.UserInterfacePermission = "Planet_UI";
			System.Collections.Generic.List<RentaRel.BusinessLayer.IChildrenAdapter> list = new System.Collections.Generic.List<RentaRel.BusinessLayer.IChildrenAdapter>();
			descriptor.Children = list;
			list.Add(new 
				RentaRel.BusinessLayer.ChildrenAdapter<
					Planet,
					Northwind.ORM.ContinentEntity
				>(
					"ContinentChildren",
					() =>
					{
						// A new ContinentMeta is built on each call to read the
						// continent-to-planet foreign key.
						return new Northwind.ORM.ContinentMeta().FK_Planetid;
					},
					ent =>
					{
						return ent.ContinentChildren;
					},
					ent =>
					{
						ent.FetchContinentChildren();
					},
					ent =>
					{
						ent.EnsureContinentChildren();
					},
					ent =>
					{
						ent.EnsureAllParentsForContinentChildren();
					},
					(ent, relationsToOtherParents) =>
					{
						// This one takes the relations to the other parents as its second
						// argument.
						ent.EnsureParentsForContinentChildren(relationsToOtherParents);
					},
					ent =>
					{
						ent.SaveContinentChildren();
					},                    
					(ent, validationLevel) =>
					{
						// Returns whatever the entity's validation gives for the requested level.
						return ent.ValidateContinentChildren(validationLevel);
					},
					ent =>
					{
						return ent.NewContinentChild();
					},
					null
				)
			);
			System.Collections.Generic.List<RentaRel.BusinessLayer.IComplexPropertyAdapter> complexProperties = new System.Collections.Generic.List<RentaRel.BusinessLayer.IComplexPropertyAdapter>();
			descriptor.ComplexProperties = complexProperties;
			descriptor.PessimisticLockMode = null;
			// Instance is set last, after every setting is in place.
			Instance = descriptor;
		}

		/// <summary>
		/// The static constructor has already run, so the base class receives the fully built
		/// shared descriptor.
		/// </summary>
		public PlanetDescriptor()
			: base(Instance)
		{
		}
		
	}	// Northwind.BL.PlanetDescriptor

}	// Northwind.BL

#pragma warning restore 1591
