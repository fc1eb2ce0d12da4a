using System;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Names of the properties that play a special role in a data object.
    /// </summary>
    [Serializable]
    public class FieldMap
    {
        /// <summary>Gets or sets the property that holds the record status; deactivation sets it.</summary>
        public string StatusPropertyName { get; set; }

        /// <summary>Gets or sets the property that names the object for the user.</summary>
        public string DefaultPropertyName { get; set; }

        /// <summary>Gets or sets the property by which lists are sorted.</summary>
        public string OrderByPropertyName { get; set; }

        public string CreatedByPropertyName { get; set; }

        public string CreatedOnPropertyName { get; set; }

        public string UpdatedByPropertyName { get; set; }

        public string UpdatedOnPropertyName { get; set; }

        /// <summary>Gets or sets the properties compared by optimistic concurrency control.</summary>
        public string[] ChangeTrackingPropertyNames { get; set; }

        public string OwnerIdPropertyName { get; set; }

        public string TeamIdPropertyName { get; set; }

        public string UnitIdPropertyName { get; set; }

        public string OrganizationIdPropertyName { get; set; }

        /// <summary>Gets or sets the property that tells the subtype of the object.</summary>
        public string SubtypeIdPropertyName { get; set; }
    }
}
