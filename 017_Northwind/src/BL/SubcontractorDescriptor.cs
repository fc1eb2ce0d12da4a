/*
 * Builds one shared Subcontractor business-object descriptor in the static constructor. It copies
 * entity metadata from SubcontractorEntityDescriptor.Instance, then sets permission names, empty
 * child and complex-property lists, and no pessimistic lock mode. Every SubcontractorDescriptor
 * instance wraps that same Instance.
 */
#pragma warning disable 0169
namespace Northwind.BL
{
    using System.Collections.Generic;
    using RentaRel.BusinessLayer;

    public sealed class SubcontractorDescriptor : RentaRel.BusinessLayer.BusinessObjectDescriptorWrapper
    {
        public static readonly RentaRel.BusinessLayer.IBusinessObjectDescriptor Instance;

        static SubcontractorDescriptor()
        {
            RentaRel.BusinessLayer.BusinessObjectDescriptor descriptor = new RentaRel.BusinessLayer.BusinessObjectDescriptor();

            // The copy runs first, so the assignments below win over any values it brings for the
            // same properties.
            descriptor.CopyFrom(Northwind.ORM.SubcontractorEntityDescriptor.Instance);

            descriptor.ReadPermission = "Subcontractor_Read";
            descriptor.ReadUnitPermission = "Subcontractor_ReadUnit";
            descriptor.ReadChildUnitPermission = "Subcontractor_ReadChildUnit";
            descriptor.ReadAllPermission = "Subcontractor_ReadAll";
            descriptor.ReadUnassignedPermission = "Subcontractor_ReadUnassigned";
            descriptor.CreatePermission = "Subcontractor_Create";
            descriptor.UpdatePermission = "Subcontractor_Update";
            // Delete checks use the Subcontractor_Deactivate permission name, not a Delete-named
            // one.
            descriptor.DeletePermission = "Subcontractor_Deactivate";
            descriptor.AssignOwnerPermission = "Subcontractor_AssignOwner";
            descriptor.AssignChildUnitPermission = "Subcontractor_AssignChildUnit";
            descriptor.AssignAnyUnitPermission = "Subcontractor_AssignAnyUnit";
            descriptor.AssignAnyTeamPermission = "Subcontractor_AssignAnyTeam";
            descriptor.ViewPkPermission = "Subcontractor_UI_ViewPk";
            descriptor.UserInterfacePermission = "Subcontractor_UI";
            descriptor.Children = new List<IChildrenAdapter>();
            descriptor.ComplexProperties = new List<IComplexPropertyAdapter>();

            descriptor.PessimisticLockMode = null;

            // Instance is published only after every property above is set.
            Instance = descriptor;
        }

        public SubcontractorDescriptor() : base(SubcontractorDescriptor.Instance)
        {
        }
    }
}
