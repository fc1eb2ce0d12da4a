/*
 * Declares what a data object's descriptor exposes: its field map, its field permission sets, and
 * the names of the properties with special roles, such as status, ordering, creation and update
 * stamps, change tracking and record ownership.
 */
using System.Collections.Generic;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Describes the special fields and the field permissions of a data object.
    /// </summary>
    public interface IDataObjectDescriptor
    {
        FieldMap Fields { get; }

        IEnumerable<FieldPermissionSet> FieldPermissions { get; }

        string StatusPropertyName { get; }

        string DefaultPropertyName { get; }

        string OrderByPropertyName { get; }

        string CreatedByPropertyName { get; }

        string CreatedOnPropertyName { get; }

        string UpdatedByPropertyName { get; }

        string UpdatedOnPropertyName { get; }

        /// <summary>
        /// These are the change tracking properties whose values, as they were when read or saved,
        /// IDataObject.ChangeTrackingPropertyValues holds.
        /// </summary>
        string[] ChangeTrackingPropertyNames { get; }

        string OwnerIdPropertyName { get; }

        string TeamIdPropertyName { get; }

        string UnitIdPropertyName { get; }

        string OrganizationIdPropertyName { get; }

        string SubtypeIdPropertyName { get; }
    }
}
