/*
 * Provides the business-layer descriptor for full-time employees as one shared instance. It copies
 * the ORM entity descriptor, then sets permission names for the read scopes, create, update,
 * delete, owner and unit assignment, primary key viewing and the user interface. Wrappers made
 * with the public constructor pass that shared descriptor to their base class.
 */
using System.Collections.Generic; 
using RentaRel.Core; 
using RentaRel.BusinessLayer;
using Northwind.ORM; 

namespace Northwind.BL 
{
	public sealed class FulltimeemployeeDescriptor : BusinessObjectDescriptorWrapper
	{
		/// <summary>
		/// Created once by Create when the class is first initialised. Every wrapper built by the
		/// constructor receives this same object.
		/// </summary>
		public static readonly IBusinessObjectDescriptor Instance = Create();

        private static IBusinessObjectDescriptor Create()
        {
            var descriptor = new BusinessObjectDescriptor();
            descriptor.CopyFrom(Northwind.ORM.FulltimeemployeeEntityDescriptor.Instance);

            descriptor.ReadPermission = "Fulltimeemployee_Read"; 
            descriptor.ReadUnitPermission = "Fulltimeemployee_ReadUnit"; 
            descriptor.ReadChildUnitPermission = "Fulltimeemployee_ReadChildUnit"; 
            descriptor.ReadAllPermission = "Fulltimeemployee_ReadAll"; 
            descriptor.ReadUnassignedPermission = "Fulltimeemployee_ReadUnassigned"; 
            descriptor.CreatePermission = "Fulltimeemployee_Create"; 
            descriptor.UpdatePermission = "Fulltimeemployee_Update"; 
            // Deletion is guarded by the Deactivate permission name, not a Delete one.
            descriptor.DeletePermission = "Fulltimeemployee_Deactivate"; 
            descriptor.AssignOwnerPermission = "Fulltimeemployee_AssignOwner"; 
            descriptor.AssignChildUnitPermission = "Fulltimeemployee_AssignChildUnit"; 
            descriptor.AssignAnyUnitPermission = "Fulltimeemployee_AssignAnyUnit"; 
            descriptor.AssignAnyTeamPermission = "Fulltimeemployee_AssignAnyTeam"; 
            descriptor.ViewPkPermission = "Fulltimeemployee_UI_ViewPk"; 
            descriptor.UserInterfacePermission = "Fulltimeemployee_UI"; 
            // Both lists are left empty, so no child collections or complex properties are
            // declared.
            var children = new List<IChildrenAdapter>(); 
            descriptor.Children = children; 
            var complexProperties = new List<IComplexPropertyAdapter>(); 
            descriptor.ComplexProperties = complexProperties; 

            descriptor.PessimisticLockMode = null; 

			return descriptor;
        }

		public FulltimeemployeeDescriptor()
			: base(Instance)
		{}
	}
}
