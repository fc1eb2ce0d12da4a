#pragma warning disable 1591

namespace Northwind.BL
{

	/// <summary>
	/// Business-layer descriptor for Planet: starts from the ORM entity descriptor and adds
	/// permission names, the continent child link and complex properties. Every wrapper built by
	/// the parameterless constructor shares the single static Instance.
	/// </summary>
	public sealed class PlanetDescriptor : RentaRel.BusinessLayer.BusinessObjectDescriptorWrapper
	{	
		public static readonly RentaRel.BusinessLayer.IBusinessObjectDescriptor Instance;
		static PlanetDescriptor()
		{
			RentaRel.BusinessLayer.BusinessObjectDescriptor base1 = new RentaRel.BusinessLayer.BusinessObjectDescriptor();
			// CopyFrom must run before the assignments below, or copied values could overwrite the
			// permissions and children set here.
			base1.CopyFrom(Northwind.ORM.PlanetEntityDescriptor.Instance);
			base1.ReadPermission = "Planet_Read";
			base1.ReadUnitPermission = "Planet_ReadUnit";
			base1.ReadChildUnitPermission = "Planet_ReadChildUnit";
			base1.ReadAllPermission = "Planet_ReadAll";
			base1.ReadUnassignedPermission = "Planet_ReadUnassigned";
			base1.CreatePermission = "Planet_Create";
			base1.UpdatePermission = "Planet_Update";
			// Deleting is gated by the "Deactivate" permission name, not a "Delete" one.
			base1.DeletePermission = "Planet_Deactivate";
			base1.AssignOwnerPermission = "Planet_AssignOwner";
			base1.AssignChildUnitPermission = "Planet_AssignChildUnit";
			base1.AssignAnyUnitPermission = "Planet_AssignAnyUnit";
			base1.AssignAnyTeamPermission = "Planet_AssignAnyTeam";
			base1.ViewPkPermission = "Planet_UI_ViewPk";
			base1.UserInterfacePermission = "Planet_UI";
			System.Collections.Generic.List<RentaRel.BusinessLayer.IChildrenAdapter> list = new System.Collections.Generic.List<RentaRel.BusinessLayer.IChildrenAdapter>();
			// The list is attached before it is filled, so the descriptor sees the adapter added
			// next through the same reference.
			base1.Children = list;
			list.Add(new 
				RentaRel.BusinessLayer.ChildrenAdapter<
					Planet,
					Northwind.ORM.ContinentEntity
				>(
					"ContinentChildren",
					() =>
					{
						// The continent's foreign key to the planet is what ties each child row to
						// its parent.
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
						ent.EnsureParentsForContinentChildren(relationsToOtherParents);
					},
					ent =>
					{
						ent.SaveContinentChildren();
					},                    
					(ent, validationLevel) =>
					{
						return ent.ValidateContinentChildren(validationLevel);
					},
					ent =>
					{
						return ent.NewContinentChild();
					},
					null
				)
			);
			System.Collections.Generic.List<RentaRel.BusinessLayer.IComplexPropertyAdapter> list1 = new System.Collections.Generic.List<RentaRel.BusinessLayer.IComplexPropertyAdapter>();
			base1.ComplexProperties = list1;
			// Null leaves pessimistic locking unset for planets.
			base1.PessimisticLockMode = null;
			Instance = base1;
		}

		public PlanetDescriptor()
			: base(Instance)
		{
		}
		
	}	// Northwind.BL.PlanetDescriptor

}	// Northwind.BL

#pragma warning restore 1591
