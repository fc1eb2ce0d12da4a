/*
 * Keeps every special property name in one FieldMap: each name property's getter and setter read
 * and write that map, so Fields and the properties always show the same values. CopyFrom reads
 * another descriptor's names from its Fields map and stores them through these setters. It then
 * takes over the other descriptor's field permissions. FieldPermissions is held outside the map,
 * so Fields carries names only.
 */
using System;
using System.Collections.Generic;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Descriptor of a data object whose names are set one by one.
    /// </summary>
    public class DataObjectDescriptor : IDataObjectDescriptor
    {
        /// <summary>
        /// Created once and never replaced, and Fields returns this same instance, so a caller who
        /// changes the returned map changes this descriptor's properties as well.
        /// </summary>
        private readonly FieldMap fields = new FieldMap();

        /// <summary>Initializes a new, empty descriptor.</summary>
        public DataObjectDescriptor()
        {
            // An empty array means enumerating FieldPermissions on a new descriptor yields
            // nothing. The setter can still store null later.
            this.FieldPermissions = new FieldPermissionSet[0];
        }

        /// <summary>Copies the field names and field permissions of another descriptor.</summary>
        public void CopyFrom(IDataObjectDescriptor source)
        {
            // A null source throws NullReferenceException at this first read, before any value is
            // copied.
            this.StatusPropertyName = source.Fields.StatusPropertyName;
            this.DefaultPropertyName = source.Fields.DefaultPropertyName;
            this.OrderByPropertyName = source.Fields.OrderByPropertyName;
            this.CreatedByPropertyName = source.Fields.CreatedByPropertyName;
            this.CreatedOnPropertyName = source.Fields.CreatedOnPropertyName;
            this.UpdatedByPropertyName = source.Fields.UpdatedByPropertyName;
            this.UpdatedOnPropertyName = source.Fields.UpdatedOnPropertyName;
            // The array reference is assigned, not copied, so both descriptors share one array and
            // an element changed in either shows in both.
            this.ChangeTrackingPropertyNames = source.Fields.ChangeTrackingPropertyNames;
            this.OwnerIdPropertyName = source.Fields.OwnerIdPropertyName;
            this.TeamIdPropertyName = source.Fields.TeamIdPropertyName;
            this.UnitIdPropertyName = source.Fields.UnitIdPropertyName;
            this.OrganizationIdPropertyName = source.Fields.OrganizationIdPropertyName;
            this.SubtypeIdPropertyName = source.Fields.SubtypeIdPropertyName;
            // Replaces this descriptor's permissions with the source's enumerable itself rather
            // than merging them. A lazily evaluated sequence is evaluated anew on each
            // enumeration.
            this.FieldPermissions = source.FieldPermissions;
        }

        public FieldMap Fields
        {
            get { return this.fields; }
        }

        /// <summary>
        /// Auto-property stored outside the field map, so the map returned by Fields does not carry
        /// it.
        /// </summary>
        public IEnumerable<FieldPermissionSet> FieldPermissions { get; set; }

        public string StatusPropertyName
        {
            get { return this.fields.StatusPropertyName; }
            set { this.fields.StatusPropertyName = value; }
        }

        public string DefaultPropertyName
        {
            get { return this.fields.DefaultPropertyName; }
            set { this.fields.DefaultPropertyName = value; }
        }

        public string OrderByPropertyName
        {
            get { return this.fields.OrderByPropertyName; }
            set { this.fields.OrderByPropertyName = value; }
        }

        public string CreatedByPropertyName
        {
            get { return this.fields.CreatedByPropertyName; }
            set { this.fields.CreatedByPropertyName = value; }
        }

        public string CreatedOnPropertyName
        {
            get { return this.fields.CreatedOnPropertyName; }
            set { this.fields.CreatedOnPropertyName = value; }
        }

        public string UpdatedByPropertyName
        {
            get { return this.fields.UpdatedByPropertyName; }
            set { this.fields.UpdatedByPropertyName = value; }
        }

        public string UpdatedOnPropertyName
        {
            get { return this.fields.UpdatedOnPropertyName; }
            set { this.fields.UpdatedOnPropertyName = value; }
        }

        /// <summary>
        /// Returns the map's array itself, so changing an element through this getter changes the
        /// tracked names without any setter call.
        /// </summary>
        public string[] ChangeTrackingPropertyNames
        {
            get { return this.fields.ChangeTrackingPropertyNames; }
            set { this.fields.ChangeTrackingPropertyNames = value; }
        }

        public string OwnerIdPropertyName
        {
            get { return this.fields.OwnerIdPropertyName; }
            set { this.fields.OwnerIdPropertyName = value; }
        }

        public string TeamIdPropertyName
        {
            get { return this.fields.TeamIdPropertyName; }
            set { this.fields.TeamIdPropertyName = value; }
        }

        public string UnitIdPropertyName
        {
            get { return this.fields.UnitIdPropertyName; }
            set { this.fields.UnitIdPropertyName = value; }
        }

        public string OrganizationIdPropertyName
        {
            get { return this.fields.OrganizationIdPropertyName; }
            set { this.fields.OrganizationIdPropertyName = value; }
        }

        public string SubtypeIdPropertyName
        {
            get { return this.fields.SubtypeIdPropertyName; }
            set { this.fields.SubtypeIdPropertyName = value; }
        }
    }
}
