/*
 * Creates Suppliers business objects through one shared factory built in the static constructor.
 * The public static methods forward to that factory, which registers a single builder under a null
 * type id. SuppliersBuilder either makes a fresh Suppliers or wraps a SuppliersEntity loaded from
 * the data layer.
 */
using Northwind.ORM;
using RentaRel.BusinessLayer;
using RentaRel;
using RentaRel.Core;
using RentaRel.BusinessLayer.Delegates;
using System.Globalization;

namespace Northwind.BL
{
	public sealed class SuppliersFactory: BusinessObjectFactoryWrapper<Suppliers>
	{
		static readonly IBusinessObjectFactory<Suppliers> Instance;

		static SuppliersFactory()
		{
			// Reading the subtype property name from SuppliersDescriptor forces that class's
			// static constructor to run first.
			BusinessObjectFactory<Suppliers, SuppliersMeta> factory = new BusinessObjectFactory<Suppliers, SuppliersMeta>(SuppliersDescriptor.Instance.Fields.SubtypeIdPropertyName);
			// Registered under a null key, matching the builder's TypeId, so a null typeId
			// resolves to this builder.
			factory.RegisterBuilder(null, new SuppliersBuilder());
			Instance = factory;
		}

		public SuppliersFactory(): base(Instance) {}

		public static Suppliers NewBusinessObject(CultureInfo messageSourceCulture, object typeId)
		{
			return Instance.NewBusinessObject(messageSourceCulture, typeId);
		}
		public static Suppliers ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity)
		{
			return Instance.ConvertToBusinessObject(messageSourceCulture, dbEntity);
		}
	}

	class SuppliersBuilder: IBusinessObjectBuilder<Suppliers>
	{
		public virtual Suppliers NewBusinessObject(System.Globalization.CultureInfo messageSourceCulture)
		{
			Suppliers objEntity = new Suppliers(messageSourceCulture);
			// New objects start with Supplierid -1 instead of an unset key.
			objEntity.Supplierid = -1;
			return objEntity;
		}
		public virtual Suppliers ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity)
		{
			// dbEntity must be a SuppliersEntity or null; any other IEntity throws
			// InvalidCastException here.
			Suppliers objEntity = new Suppliers((SuppliersEntity) dbEntity, messageSourceCulture);
			return objEntity;
		}
		public virtual object TypeId { get { return null; } }
	}
}
