using System.Linq.Expressions;
using RentaRel.BusinessLayer;

namespace Northwind.ORM
{
  /// <summary>
  /// Describes the <see cref="TerritoriesEntity"/> data object to the binding engine.
  /// </summary>
  public sealed class TerritoriesEntityDescriptor : DataObjectDescriptorWrapper
  {
    /// <summary>
    /// Singleton instance of this descriptor.
    /// </summary>
    public static readonly IDataObjectDescriptor Instance;

    static TerritoriesEntityDescriptor()
    {
      // This is built once in the static constructor and shared by every descriptor instance. The
      // entity is shown by its description and sorted by Id, and it has no audit, owner or status
      // fields.
      Instance = new DataObjectDescriptor
      {
        DefaultPropertyName = "Territorydescription",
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
      };
    }

    /// <summary>
    /// Creates a new aspect descriptor for a data object instance.
    /// </summary>
    public TerritoriesEntityDescriptor() : base(Instance) {}
  }
}
