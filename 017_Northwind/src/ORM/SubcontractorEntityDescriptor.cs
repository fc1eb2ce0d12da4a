/*
 * Defines one shared data-object descriptor for subcontractor entities, built once in the static
 * constructor. It uses Externalconsultantdata as the default property and orders by Employeeid,
 * which is also the entity's key. It has no status, audit, ownership or subtype properties, no
 * change-tracked properties and no field permissions.
 */
#pragma warning disable 1591

namespace Northwind.ORM
{

	public sealed class SubcontractorEntityDescriptor : RentaRel.BusinessLayer.DataObjectDescriptorWrapper
	{	
		public static readonly RentaRel.BusinessLayer.IDataObjectDescriptor Instance;
		static SubcontractorEntityDescriptor()
		{
			Instance = new RentaRel.BusinessLayer.DataObjectDescriptor
			{
				DefaultPropertyName = "Externalconsultantdata",
				OrderByPropertyName = "Employeeid",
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
		public SubcontractorEntityDescriptor()
			: base(Instance)
		{
		}
		
	}	// Northwind.ORM.SubcontractorEntityDescriptor
}	// Northwind.ORM

#pragma warning restore 1591
