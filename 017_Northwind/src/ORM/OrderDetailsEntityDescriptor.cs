/*
 * Defines one shared descriptor for order detail entities: Createdby is the default property and
 * Id the sort property. Every other role property is null, and there are no change-tracking names
 * or field permissions. The constructor wraps that same Instance, so every descriptor object reads
 * one shared configuration.
 */
using Northwind.ORM;
using RentaRel.BusinessLayer;

namespace Northwind.ORM
{
[System.ComponentModel.DataObjectAttribute()]
public sealed class OrderDetailsEntityDescriptor : RentaRel.BusinessLayer.DataObjectDescriptorWrapper
{
	public static readonly RentaRel.BusinessLayer.IDataObjectDescriptor Instance = new RentaRel.BusinessLayer.DataObjectDescriptor
	{
		DefaultPropertyName = "Createdby",
		OrderByPropertyName = "Id",
		StatusPropertyName = null,
		CreatedByPropertyName = null,
		CreatedOnPropertyName = null,
		UpdatedByPropertyName = null,
		UpdatedOnPropertyName = null,
		ChangeTrackingPropertyNames = new string[] { },
		OwnerIdPropertyName = null,
		UnitIdPropertyName = null,
		TeamIdPropertyName = null,
		OrganizationIdPropertyName = null,
		SubtypeIdPropertyName = null,
		FieldPermissions = new RentaRel.BusinessLayer.FieldPermissionSet[] { 
			                 },
	};

	public OrderDetailsEntityDescriptor() : base(Instance)
	{
	}

}
}
