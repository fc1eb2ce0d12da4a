/*
 * Gathers one permission value for each kind of action on an entity's records. Each value is a
 * plain object with a public getter and setter and no initial value, so any permission left unset
 * stays null. The class is serializable, so a whole set can be stored or sent as one object.
 */
using System;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Permissions needed to read, change and assign the records of an entity.
    /// </summary>
    [Serializable]
    public class EntityPermissionSet
    {
        public object ReadPermission { get; set; }

        public object ReadUnitPermission { get; set; }

        public object ReadChildUnitPermission { get; set; }

        public object ReadAllPermission { get; set; }

        public object ReadUnassignedPermission { get; set; }

        public object CreatePermission { get; set; }

        public object UpdatePermission { get; set; }

        public object DeletePermission { get; set; }

        public object AssignOwnerPermission { get; set; }

        public object AssignChildUnitPermission { get; set; }

        public object AssignAnyUnitPermission { get; set; }

        public object AssignAnyTeamPermission { get; set; }

        public object ViewPkPermission { get; set; }

        public object UserInterfacePermission { get; set; }
    }
}
