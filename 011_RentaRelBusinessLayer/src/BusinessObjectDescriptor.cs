/*
 * Gathers, in one mutable descriptor, a business object's permissions, its children adapters, its
 * complex property adapters and an optional pessimistic lock mode, on top of the names that
 * DataObjectDescriptor holds. Each permission property reads and writes one entry of a single
 * EntityPermissionSet, so the flat properties and the Permissions set always show the same values.
 * Callers fill the descriptor by setting its properties one at a time after construction.
 */
using System.Collections.Generic;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Descriptor of a business object whose names, permissions and children are set one by one.
    /// </summary>
    public class BusinessObjectDescriptor : DataObjectDescriptor, IBusinessObjectDescriptor
    {
        /// <summary>
        /// The one permission set of this descriptor; being readonly, it is never replaced, so
        /// every permission property below works on this same instance.
        /// </summary>
        private readonly EntityPermissionSet permissions = new EntityPermissionSet();

        /// <summary>Initializes a new descriptor without permissions, children and complex properties.</summary>
        public BusinessObjectDescriptor()
        {
            // Empty arrays instead of null let a new descriptor's Children and ComplexProperties
            // be enumerated at once and yield nothing; the public setters can still put null back.
            this.Children = new IChildrenAdapter[0];
            this.ComplexProperties = new IComplexPropertyAdapter[0];
        }

        /// <summary>
        /// Returns the live set rather than a copy, so a change made through it shows up in the
        /// permission properties of this descriptor, and the other way round.
        /// </summary>
        public EntityPermissionSet Permissions
        {
            get { return this.permissions; }
        }

        /// <summary>
        /// Like every permission property below, it stores whatever object it is given, including
        /// null, without any check, and reads it back from the shared set.
        /// </summary>
        public object ReadPermission
        {
            get { return this.permissions.ReadPermission; }
            set { this.permissions.ReadPermission = value; }
        }

        public object ReadUnitPermission
        {
            get { return this.permissions.ReadUnitPermission; }
            set { this.permissions.ReadUnitPermission = value; }
        }

        public object ReadChildUnitPermission
        {
            get { return this.permissions.ReadChildUnitPermission; }
            set { this.permissions.ReadChildUnitPermission = value; }
        }

        public object ReadAllPermission
        {
            get { return this.permissions.ReadAllPermission; }
            set { this.permissions.ReadAllPermission = value; }
        }

        public object ReadUnassignedPermission
        {
            get { return this.permissions.ReadUnassignedPermission; }
            set { this.permissions.ReadUnassignedPermission = value; }
        }

        public object CreatePermission
        {
            get { return this.permissions.CreatePermission; }
            set { this.permissions.CreatePermission = value; }
        }

        public object UpdatePermission
        {
            get { return this.permissions.UpdatePermission; }
            set { this.permissions.UpdatePermission = value; }
        }

        public object DeletePermission
        {
            get { return this.permissions.DeletePermission; }
            set { this.permissions.DeletePermission = value; }
        }

        public object AssignOwnerPermission
        {
            get { return this.permissions.AssignOwnerPermission; }
            set { this.permissions.AssignOwnerPermission = value; }
        }

        public object AssignChildUnitPermission
        {
            get { return this.permissions.AssignChildUnitPermission; }
            set { this.permissions.AssignChildUnitPermission = value; }
        }

        public object AssignAnyUnitPermission
        {
            get { return this.permissions.AssignAnyUnitPermission; }
            set { this.permissions.AssignAnyUnitPermission = value; }
        }

        public object AssignAnyTeamPermission
        {
            get { return this.permissions.AssignAnyTeamPermission; }
            set { this.permissions.AssignAnyTeamPermission = value; }
        }

        public object ViewPkPermission
        {
            get { return this.permissions.ViewPkPermission; }
            set { this.permissions.ViewPkPermission = value; }
        }

        public object UserInterfacePermission
        {
            get { return this.permissions.UserInterfacePermission; }
            set { this.permissions.UserInterfacePermission = value; }
        }

        /// <summary>
        /// Settable as a whole; a caller that wants more children assigns a new sequence rather
        /// than adding to the empty default.
        /// </summary>
        public IEnumerable<IChildrenAdapter> Children { get; set; }

        public IEnumerable<IComplexPropertyAdapter> ComplexProperties { get; set; }

        /// <summary>
        /// Null when no lock mode has been set; any LockMode value is taken as it is.
        /// </summary>
        public LockMode? PessimisticLockMode { get; set; }
    }
}
