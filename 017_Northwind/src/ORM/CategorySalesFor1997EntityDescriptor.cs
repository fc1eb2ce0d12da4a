#pragma warning disable 0169

namespace Northwind.ORM
{
	using RentaRel.BusinessLayer;
    using FieldPermissionSet = RentaRel.BusinessLayer.FieldPermissionSet;

	/// <summary>
	/// CategorySalesFor1997 EntityDescriptor singleton.
    /// <br></br><br></br>
    /// EntityDescriptors are used by various components of the OR Mapper framework when they need to read table metadata, but no other CategorySalesFor1997Entity instances are available in scope.
    /// For example, CategorySalesFor1997EntityDescriptor.Instance is used by CategorySalesFor1997Entity to read table and column names.
	/// </summary>
    public sealed class CategorySalesFor1997EntityDescriptor : RentaRel.BusinessLayer.DataObjectDescriptorWrapper
    {
        /// <summary>The singleton (unmodifiable) instance of the CategorySalesFor1997EntityDescriptor class.</summary>
        public static readonly RentaRel.BusinessLayer.IDataObjectDescriptor Instance;

		/// <summary>
		/// Every tracking, ownership and status property is null, so no audit, ownership or status
		/// handling applies to this view, and Categoryname serves as the default display property.
		/// </summary>
		static CategorySalesFor1997EntityDescriptor()
        {
            RentaRel.BusinessLayer.DataObjectDescriptor descriptor = new RentaRel.BusinessLayer.DataObjectDescriptor();
            descriptor.DefaultPropertyName = @"Categoryname";
            descriptor.OrderByPropertyName = null;
            descriptor.StatusPropertyName = null;
            descriptor.CreatedByPropertyName = null;
            descriptor.CreatedOnPropertyName = null;
            descriptor.UpdatedByPropertyName = null;
            descriptor.UpdatedOnPropertyName = null;
            // An empty array rather than null means no properties are change-tracked.
            descriptor.ChangeTrackingPropertyNames = new string[] {};
            descriptor.OwnerIdPropertyName = null;
            descriptor.UnitIdPropertyName = null;
            descriptor.TeamIdPropertyName = null;
            descriptor.OrganizationIdPropertyName = null;
            descriptor.SubtypeIdPropertyName = null;
            // An empty set gives no field-level permissions for this view.
            descriptor.FieldPermissions = new FieldPermissionSet[] { };

            Instance = descriptor;
        }

        public CategorySalesFor1997EntityDescriptor() : base(CategorySalesFor1997EntityDescriptor.Instance)
        {
        }
		
	}
}
