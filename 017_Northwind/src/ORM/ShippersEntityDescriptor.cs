/*
 * Defines static metadata for the Shippers entity. Companyname is the default property and
 * Shipperid the ordering property. No status, audit, ownership, subtype or change-tracking
 * property names are set, and there are no field permissions. The descriptor is built once in the
 * static constructor, and new instances only wrap it.
 */
using System.Linq;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;

namespace Northwind.ORM
{
	/// <summary>
	/// Descriptor for <see cref="Northwind.ORM.ShippersEntity"/>. Contains metadata about the DB entity.
	/// </summary>
	public sealed class ShippersEntityDescriptor : DataObjectDescriptorWrapper
	{
		#region Singleton

		/// <summary>
		/// Gets one and only instance of ShippersEntityDescriptor.
		/// </summary>
		public static readonly IDataObjectDescriptor Instance;

		static ShippersEntityDescriptor()
		{
			DataObjectDescriptor descriptor = new DataObjectDescriptor();
			descriptor.DefaultPropertyName = "Companyname";
			descriptor.OrderByPropertyName = "Shipperid";
			descriptor.StatusPropertyName = (string)null;
			descriptor.CreatedByPropertyName = (string)null;
			descriptor.CreatedOnPropertyName = (string)null;
			descriptor.UpdatedByPropertyName = (string)null;
			descriptor.UpdatedOnPropertyName = (string)null;
			// Both collections are empty rather than null, so enumerating them yields no items.
			descriptor.ChangeTrackingPropertyNames = new string[] {  };
			descriptor.OwnerIdPropertyName = (string)null;
			descriptor.UnitIdPropertyName = (string)null;
			descriptor.TeamIdPropertyName = (string)null;
			descriptor.OrganizationIdPropertyName = (string)null;
			descriptor.SubtypeIdPropertyName = (string)null;
			descriptor.FieldPermissions = System.Linq.Enumerable.Empty<FieldPermissionSet>();

			// Assigned only after every property is set, so readers of Instance get the complete
			// descriptor.
			Instance = descriptor;
		}

		/// <summary>
		/// Wraps the singleton instance.
		/// </summary>
		public ShippersEntityDescriptor() : base(Instance) { }

		#endregion
	}
}
