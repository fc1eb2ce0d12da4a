/*
 * Describes supplier records once, in a static constructor, and passes that shared descriptor to
 * the base wrapper for each instance.
 */
using RentaRel.Core;
using RentaRel.BusinessLayer;
namespace Northwind.ORM
{
public sealed class SuppliersEntityDescriptor : DataObjectDescriptorWrapper
{
	public static readonly IDataObjectDescriptor Instance;
	static SuppliersEntityDescriptor()
	{
		// Only the default and sort property names are set; the others are null, and the two
		// arrays are empty rather than null.
		Instance = new DataObjectDescriptor()
		{
			DefaultPropertyName = "Companyname",
			OrderByPropertyName = "Supplierid",
			StatusPropertyName = null,
			CreatedByPropertyName = null,
			CreatedOnPropertyName = null,
			UpdatedByPropertyName = null,
			UpdatedOnPropertyName = null,
			ChangeTrackingPropertyNames = new string[] {},
			OwnerIdPropertyName = null,
			UnitIdPropertyName = null,
			TeamIdPropertyName = null,
			OrganizationIdPropertyName = null,
			SubtypeIdPropertyName = null,
			FieldPermissions = new FieldPermissionSet[]{},
		};
	}
	/// <summary>
	/// Instance is already built here, since the static constructor runs first.
	/// </summary>
	public SuppliersEntityDescriptor() : base(Instance)
	{ 
	}
}
}
