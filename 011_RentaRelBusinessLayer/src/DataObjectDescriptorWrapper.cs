/*
 * Exposes the IDataObjectDescriptor interface by forwarding each member to another descriptor
 * supplied by a derived type. The constructor is protected, so instances exist only through
 * subclasses, and WrappedInstance can be set only there. Fields and FieldPermissions pass straight
 * through to the wrapped object. The status, default, order-by, change-tracking, ownership and
 * subtype names are read from the wrapped descriptor's FieldMap, WrappedInstance.Fields, not from
 * its own properties of the same names.
 */
using System.Collections.Generic;

using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
	/// <summary>
	/// Serves as a wrapper around IDataObjectDescriptor instances.
	/// </summary>
	public class DataObjectDescriptorWrapper : IDataObjectDescriptor
	{
		/// <summary>
		/// The wrapped instance.
		/// </summary>
		protected IDataObjectDescriptor WrappedInstance { get; private set; }

		/// <summary>
		/// Constructs a new instance from the given wrapped instance.
		/// </summary>
		protected DataObjectDescriptorWrapper(IDataObjectDescriptor wrappedInstance)
		{
			// The argument is stored as given; with null, construction succeeds and the first
			// member read throws NullReferenceException, because every member dereferences
			// WrappedInstance.
			WrappedInstance = wrappedInstance;
		}



		/// <see cref="RentaRel.Core.IDataObjectDescriptor.Fields"/>
		public FieldMap Fields { get { return WrappedInstance.Fields; } }

		/// <see cref="RentaRel.Core.IDataObjectDescriptor.FieldPermissions"/>
		public IEnumerable<FieldPermissionSet> FieldPermissions { get { return WrappedInstance.FieldPermissions; } }

		/// <see cref="RentaRel.Core.IDataObjectDescriptor.StatusPropertyName"/>
		public string StatusPropertyName { get { return WrappedInstance.Fields.StatusPropertyName; } }
		/// <see cref="RentaRel.Core.IDataObjectDescriptor.DefaultPropertyName"/>
		public string DefaultPropertyName { get { return WrappedInstance.Fields.DefaultPropertyName; } }
		/// <see cref="RentaRel.Core.IDataObjectDescriptor.OrderByPropertyName"/>
		public string OrderByPropertyName { get { return WrappedInstance.Fields.OrderByPropertyName; } }

		/// <see cref="RentaRel.Core.IDataObjectDescriptor.CreatedByPropertyName"/>
		public string CreatedByPropertyName { get { return WrappedInstance.Fields.CreatedByPropertyName; } }
		/// <see cref="RentaRel.Core.IDataObjectDescriptor.CreatedOnPropertyName"/>
		public string CreatedOnPropertyName { get { return WrappedInstance.Fields.CreatedOnPropertyName; } }
		/// <see cref="RentaRel.Core.IDataObjectDescriptor.UpdatedByPropertyName"/>
		public string UpdatedByPropertyName { get { return WrappedInstance.Fields.UpdatedByPropertyName; } }
		/// <see cref="RentaRel.Core.IDataObjectDescriptor.UpdatedOnPropertyName"/>
		public string UpdatedOnPropertyName { get { return WrappedInstance.Fields.UpdatedOnPropertyName; } }
		/// <see cref="RentaRel.Core.IDataObjectDescriptor.ChangeTrackingPropertyNames"/>
		public string[] ChangeTrackingPropertyNames { get { return WrappedInstance.Fields.ChangeTrackingPropertyNames; } }

		/// <see cref="RentaRel.Core.IDataObjectDescriptor.OwnerIdPropertyName"/>
		public string OwnerIdPropertyName { get { return WrappedInstance.Fields.OwnerIdPropertyName; } }
		/// <see cref="RentaRel.Core.IDataObjectDescriptor.TeamIdPropertyName"/>
		public string TeamIdPropertyName { get { return WrappedInstance.Fields.TeamIdPropertyName; } }
		/// <see cref="RentaRel.Core.IDataObjectDescriptor.UnitIdPropertyName"/>
		public string UnitIdPropertyName { get { return WrappedInstance.Fields.UnitIdPropertyName; } }
		/// <see cref="RentaRel.Core.IDataObjectDescriptor.OrganizationIdPropertyName"/>
		public string OrganizationIdPropertyName { get { return WrappedInstance.Fields.OrganizationIdPropertyName; } }
		/// <see cref="RentaRel.Core.IDataObjectDescriptor.SubtypeIdPropertyName"/>
		public string SubtypeIdPropertyName { get { return WrappedInstance.Fields.SubtypeIdPropertyName; } }
	}
}
