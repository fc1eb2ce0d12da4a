/*
 * Holds one shared descriptor for OrderSubtotalsEntity that names no default, ordering, status,
 * audit, ownership or subtype property and has no change-tracked fields or field permissions; each
 * instance made with the public constructor wraps that shared object.
 */
using RentaRel.BusinessLayer;
using RentaRel.Core;

#pragma warning disable 1591


namespace Northwind.ORM {
    /// <summary>
    /// Contains metadata describing type <see cref="OrderSubtotalsEntity"/>.
    /// </summary>
    public sealed class OrderSubtotalsEntityDescriptor : DataObjectDescriptorWrapper {
        public static readonly IDataObjectDescriptor Instance;
        
        static OrderSubtotalsEntityDescriptor() {
            // Empty arrays rather than null are set for the tracked names and permissions, so code
            // walking them finds zero entries.
            Instance = new DataObjectDescriptor {
                DefaultPropertyName = null, OrderByPropertyName = null
                , StatusPropertyName = null, CreatedByPropertyName = null, CreatedOnPropertyName = null, UpdatedByPropertyName = null, UpdatedOnPropertyName = null
                , ChangeTrackingPropertyNames = new string[0]
                , OwnerIdPropertyName = null, UnitIdPropertyName = null, TeamIdPropertyName = null, OrganizationIdPropertyName = null, SubtypeIdPropertyName = null
                , FieldPermissions = new FieldPermissionSet[0]
            };
        }
        
        /// <summary>
        /// Creates a new instance of custom data object descriptor for type <b>OrderSubtotalsEntity</b>.
        /// </summary>
        public OrderSubtotalsEntityDescriptor() : base(Instance) { }
    }
}
