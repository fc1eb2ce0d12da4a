using System.Collections.Generic;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Describes a business object: its fields, the permissions it needs, its children and its locking.
    /// </summary>
    public interface IBusinessObjectDescriptor : IDataObjectDescriptor
    {
        EntityPermissionSet Permissions { get; }

        object ReadPermission { get; }

        object ReadUnitPermission { get; }

        object ReadChildUnitPermission { get; }

        object ReadAllPermission { get; }

        object ReadUnassignedPermission { get; }

        object CreatePermission { get; }

        object UpdatePermission { get; }

        object DeletePermission { get; }

        object AssignOwnerPermission { get; }

        object AssignChildUnitPermission { get; }

        object AssignAnyUnitPermission { get; }

        object AssignAnyTeamPermission { get; }

        object ViewPkPermission { get; }

        object UserInterfacePermission { get; }

        IEnumerable<IChildrenAdapter> Children { get; }

        IEnumerable<IComplexPropertyAdapter> ComplexProperties { get; }

        /// <summary>Gets the mode of pessimistic locking; null when the object is not locked.</summary>
        LockMode? PessimisticLockMode { get; }
    }
}
