using RentaRel.Core;
using RentaRel.BusinessLayer;

namespace Northwind.ORM
{
	/// <summary>
	/// Represents metadata for persistent business objects of type <see cref="ContinentEntity">ContinentEntity</see>.
	/// </summary>
	public sealed class ContinentEntityDescriptor : DataObjectDescriptorWrapper
	{
		/// <summary>Holds instance of the <see cref="ContinentEntityDescriptor"/> object.</summary>
		public static readonly IDataObjectDescriptor Instance;
        
		static ContinentEntityDescriptor()
		{
		    // Continents are shown by Name and sorted by Id; no status, audit, ownership or
		    // subtype property is named.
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
        
		/// <summary>Creates a new instance of the <see cref="ContinentEntityDescriptor"/> class.</summary>
		public ContinentEntityDescriptor() : base(Instance) {}
	}
}
