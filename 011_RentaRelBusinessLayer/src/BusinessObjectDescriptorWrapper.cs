/*
 * Exposes an IBusinessObjectDescriptor by forwarding each member to a wrapped descriptor that a
 * derived class supplies when it is constructed. Collection members such as Fields,
 * FieldPermissions, Permissions, Children and ComplexProperties come straight from the wrapped
 * instance. The property-name members read through its Fields map, and the permission members read
 * through its Permissions set. Nothing is cached, so each read reflects the wrapped descriptor's
 * state at that moment. A null wrapped instance shows up as a NullReferenceException on the first
 * member access.
 */
using System.Collections.Generic;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// The class is not abstract, but both of its constructors are non-public, so it can only be
    /// created through a derived class.
    /// </summary>
    public class BusinessObjectDescriptorWrapper : IBusinessObjectDescriptor, IDataObjectDescriptor
    {
        /// <summary>
        /// Only the protected constructor sets this. The private setter stops derived classes from
        /// replacing the wrapped descriptor later, though they can still read it.
        /// </summary>
        protected IBusinessObjectDescriptor WrappedInstance { get; private set; }

        /// <summary>
        /// Derived classes cannot chain to this private constructor, so they must pass a descriptor
        /// to the protected one.
        /// </summary>
        private BusinessObjectDescriptorWrapper() { }

        /// <summary>
        /// The argument is stored without a null check. A bad value only fails when a forwarded
        /// member is first read.
        /// </summary>
        protected BusinessObjectDescriptorWrapper(IBusinessObjectDescriptor wrappedInstance)
        {
            this.WrappedInstance = wrappedInstance;
        }

        #region IBusinessObjectDescriptor Members

        public FieldMap Fields
        {
            get { return this.WrappedInstance.Fields; }
        }

        public IEnumerable<FieldPermissionSet> FieldPermissions
        {
            get { return this.WrappedInstance.FieldPermissions; }                
        }

        /// <summary>
        /// This and the other *PropertyName members go through WrappedInstance.Fields rather than
        /// the descriptor itself, so each of them throws if the wrapped descriptor's Fields is
        /// null.
        /// </summary>
        public string StatusPropertyName
        {
            get { return this.WrappedInstance.Fields.StatusPropertyName; } 
        }

        public string DefaultPropertyName
        {
            get { return this.WrappedInstance.Fields.DefaultPropertyName; } 
        }

        public string OrderByPropertyName
        {
            get { return this.WrappedInstance.Fields.OrderByPropertyName; } 
        }

        public string CreatedByPropertyName
        {
            get { return this.WrappedInstance.Fields.CreatedByPropertyName; } 
        }

        public string CreatedOnPropertyName
        {
            get { return this.WrappedInstance.Fields.CreatedOnPropertyName; } 
        }

        public string UpdatedByPropertyName
        {
            get { return this.WrappedInstance.Fields.UpdatedByPropertyName; } 
        }

        public string UpdatedOnPropertyName
        {
            get { return this.WrappedInstance.Fields.UpdatedOnPropertyName; } 
        }

        public string[] ChangeTrackingPropertyNames
        {
            get { return this.WrappedInstance.Fields.ChangeTrackingPropertyNames; } 
        }

        public string OwnerIdPropertyName
        {
            get { return this.WrappedInstance.Fields.OwnerIdPropertyName; } 
        }

        public string TeamIdPropertyName
        {
            get { return this.WrappedInstance.Fields.TeamIdPropertyName; } 
        }

        public string UnitIdPropertyName
        {
            get { return this.WrappedInstance.Fields.UnitIdPropertyName; } 
        }

        public string OrganizationIdPropertyName
        {
            get { return this.WrappedInstance.Fields.OrganizationIdPropertyName; } 
        }

        public string SubtypeIdPropertyName
        {
            get { return this.WrappedInstance.Fields.SubtypeIdPropertyName; } 
        }

        public EntityPermissionSet Permissions
        {
            get { return this.WrappedInstance.Permissions; }
        }

        /// <summary>
        /// From here through UserInterfacePermission, each value is read from
        /// WrappedInstance.Permissions on every access. The results are typed object, so callers
        /// receive whatever value the EntityPermissionSet holds.
        /// </summary>
        public object ReadPermission
        {
            get { return this.WrappedInstance.Permissions.ReadPermission; }
        }

        public object ReadUnitPermission
        {
            get { return this.WrappedInstance.Permissions.ReadUnitPermission; }            
        }

        public object ReadChildUnitPermission
        {
            get { return this.WrappedInstance.Permissions.ReadChildUnitPermission; }
        }

        public object ReadAllPermission
        {
            get { return this.WrappedInstance.Permissions.ReadAllPermission; }
        }

        public object ReadUnassignedPermission
        {
            get { return this.WrappedInstance.Permissions.ReadUnassignedPermission; }
        }

        public object CreatePermission
        {
            get { return this.WrappedInstance.Permissions.CreatePermission; }            
        }

        public object UpdatePermission
        {
            get { return this.WrappedInstance.Permissions.UpdatePermission; }
        }

        public object DeletePermission
        {
            get { return this.WrappedInstance.Permissions.DeletePermission; }
        }

        public object AssignOwnerPermission
        {
            get { return this.WrappedInstance.Permissions.AssignOwnerPermission; }
        }

        public object AssignChildUnitPermission
        {
            get { return this.WrappedInstance.Permissions.AssignChildUnitPermission; }
        }

        public object AssignAnyUnitPermission
        {
            get { return this.WrappedInstance.Permissions.AssignAnyUnitPermission; }
        }

        public object AssignAnyTeamPermission
        {
            get { return this.WrappedInstance.Permissions.AssignAnyTeamPermission; }
        }

        public object ViewPkPermission
        {
            get { return this.WrappedInstance.Permissions.ViewPkPermission; }
        }

        public object UserInterfacePermission
        {
            get { return this.WrappedInstance.Permissions.UserInterfacePermission; }
        }

        public IEnumerable<IChildrenAdapter> Children
        {
            get { return this.WrappedInstance.Children; }
        }

        public IEnumerable<IComplexPropertyAdapter> ComplexProperties
        {
            get { return this.WrappedInstance.ComplexProperties; }
        }

        /// <summary>
        /// A null lock mode from the wrapped descriptor passes through unchanged.
        /// </summary>
        public LockMode? PessimisticLockMode
        {
            get { return this.WrappedInstance.PessimisticLockMode; }
        }

        #endregion
    }
}
