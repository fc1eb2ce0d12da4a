/*
 * Declares a wrapper around one shared descriptor for Customerdemographics. It names Customerdesc
 * as the default display property and Id as the sort property, and sets no status, audit,
 * ownership, unit, team, organization or subtype properties.
 */
using RentaRel.BusinessLayer;

namespace Northwind.ORM 
{
    ///<summary>
    /// Provides metatinformation about the Customerdemographics DataObject and its fields.
    ///</summary>
    public sealed class CustomerdemographicsEntityDescriptor : DataObjectDescriptorWrapper  
    {
        public static readonly IDataObjectDescriptor Instance =
            new DataObjectDescriptor
            {
                DefaultPropertyName = "Customerdesc",
                OrderByPropertyName = "Id",
                StatusPropertyName = null,
                CreatedByPropertyName = null,
                CreatedOnPropertyName = null,
                UpdatedByPropertyName = null,
                UpdatedOnPropertyName = null,
                ChangeTrackingPropertyNames = new string[0],
                OwnerIdPropertyName = null,
                UnitIdPropertyName = null,
                TeamIdPropertyName = null,
                OrganizationIdPropertyName = null,
                SubtypeIdPropertyName = null,
                FieldPermissions = new FieldPermissionSet[0]
            }
        ;
        
        /// <summary>
        /// Every wrapper built here passes the same static Instance to the base class.
        /// </summary>
        public CustomerdemographicsEntityDescriptor() : base( Instance ) {}
    } // class CustomerdemographicsEntityDescriptor 
} // namespace
