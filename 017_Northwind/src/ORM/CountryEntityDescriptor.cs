using RentaRel.Core;
using RentaRel.BusinessLayer;

namespace Northwind.ORM
{
	/// <summary>
	/// Represents metadata for persistent business objects of type <see cref="CountryEntity">CountryEntity</see>.
	/// </summary>
	public sealed class CountryEntityDescriptor : DataObjectDescriptorWrapper
	{
		/// <summary>Holds instance of the <see cref="CountryEntityDescriptor"/> object.</summary>
		public static readonly IDataObjectDescriptor Instance;
        
		static CountryEntityDescriptor()
		{
		    // Country records have no status, audit, ownership or subtype columns, so every
		    // related property name is null and no change tracking or field permissions apply.
		    // Name is shown by default, and records sort by Id.
		    Instance = new DataObjectDescriptor(){
                DefaultPropertyName = "Name"
                , OrderByPropertyName = "Id"
                , StatusPropertyName = null
                , CreatedByPropertyName = null
                , CreatedOnPropertyName = null
                , UpdatedByPropertyName = null
                , UpdatedOnPropertyName = null
                , ChangeTrackingPropertyNames = new string [] {}
                , OwnerIdPropertyName = null
                , UnitIdPropertyName = null
                , TeamIdPropertyName = null
                , OrganizationIdPropertyName = null
                , SubtypeIdPropertyName = null
                , FieldPermissions = new FieldPermissionSet[0]
			};
		}
        
		/// <summary>Creates a new instance of the <see cref="CountryEntityDescriptor"/> class.</summary>
		public CountryEntityDescriptor() : base(Instance) {}
	}
}
