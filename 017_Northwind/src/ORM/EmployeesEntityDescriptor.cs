/*
 * Holds one static descriptor for Employees entities that every instance wraps. It names Lastname
 * as the default property and Employeeid as the ordering property. Every status, audit, owner,
 * unit, team, organization and subtype property name is null. It lists no change-tracked
 * properties and no field permissions.
 */
using RentaRel.Core;
using RentaRel.BusinessLayer;

namespace Northwind.ORM
{ 
    public sealed class EmployeesEntityDescriptor : DataObjectDescriptorWrapper
    {
        public static readonly IDataObjectDescriptor Instance;

        static EmployeesEntityDescriptor()
        {
            Instance = new DataObjectDescriptor() {

                DefaultPropertyName = "Lastname", 
                OrderByPropertyName = "Employeeid", 

                StatusPropertyName = null, 
                CreatedByPropertyName = null, 
                CreatedOnPropertyName = null, 
                UpdatedByPropertyName = null, 
                UpdatedOnPropertyName = null,
                ChangeTrackingPropertyNames = new string[] { },
                OwnerIdPropertyName = null, 
                UnitIdPropertyName = null,
                TeamIdPropertyName = null, 
                OrganizationIdPropertyName = null, 
                
                SubtypeIdPropertyName = null, 
                FieldPermissions = new FieldPermissionSet[] {  }

            };
        }

        /// <summary>
        /// Each new wrapper passes the same static Instance to its base, so all wrappers describe
        /// employees the same way.
        /// </summary>
        public EmployeesEntityDescriptor()
            : base(Instance)
        {
        }

    }
}
