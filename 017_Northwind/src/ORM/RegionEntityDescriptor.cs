/*
 * Defines one shared data-object descriptor for region entities, built once in the static
 * constructor. It uses Regiondescription as the default property and orders by Regionid. It has no
 * status, audit, owner, unit, team, organization or subtype properties, an empty change-tracking
 * list and no field permissions.
 */
#pragma warning disable 1591

namespace Northwind.ORM
{

	public sealed class RegionEntityDescriptor : RentaRel.BusinessLayer.DataObjectDescriptorWrapper
	{	
		public static readonly RentaRel.BusinessLayer.IDataObjectDescriptor Instance;
		static RegionEntityDescriptor()
		{
			Instance = new RentaRel.BusinessLayer.DataObjectDescriptor
			{
				DefaultPropertyName = "Regiondescription",
				OrderByPropertyName = "Regionid",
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
				FieldPermissions = new RentaRel.BusinessLayer.FieldPermissionSet[]
				{
				}
			};
		}

		/// <summary>
		/// Each instance wraps the same static Instance.
		/// </summary>
		public RegionEntityDescriptor()
			: base(Instance)
		{
		}
		
	}	// Northwind.ORM.RegionEntityDescriptor
}	// Northwind.ORM

#pragma warning restore 1591
