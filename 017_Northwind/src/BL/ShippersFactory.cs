/*
 * Creates Shippers business objects through one shared factory whose static methods forward to it.
 * That factory holds a single builder, registered for the null type id. The builder either makes a
 * fresh object with Shipperid -1 or wraps an existing ShippersEntity.
 */
using System.Globalization;

using RentaRel.BusinessLayer;
using RentaRel.Core;

using Northwind.ORM;


namespace Northwind.BL
{
	public sealed class ShippersFactory : BusinessObjectFactoryWrapper<Shippers>
	{
		private static readonly IBusinessObjectFactory<Shippers> Instance;
		
		static ShippersFactory()
		{
			// Keyed by the descriptor's subtype id property name, so this static constructor
			// depends on ShippersDescriptor being initialized.
			var factory = new BusinessObjectFactory<Shippers, ShippersMeta>(ShippersDescriptor.Instance.Fields.SubtypeIdPropertyName);
			// Registered under null, matching ShippersBuilder.TypeId.
			factory.RegisterBuilder(null, new ShippersBuilder());
			Instance = factory;
		}

		public ShippersFactory() : base(Instance)
		{
		}

		public static Shippers NewBusinessObject(CultureInfo messageSourceCulture, object typeId)
		{
			return Instance.NewBusinessObject(messageSourceCulture, typeId);
		}

		public static Shippers ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity)
		{
			return Instance.ConvertToBusinessObject(messageSourceCulture, dbEntity);
		}
	}
	
	internal class ShippersBuilder : IBusinessObjectBuilder<Shippers>
	{

		public virtual Shippers NewBusinessObject(CultureInfo messageSourceCulture)
		{
			// Shipperid starts at -1 instead of the int default of 0.
			return new Shippers(messageSourceCulture){Shipperid = -1};
		}

		public virtual Shippers ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity)
		{
			// The cast throws InvalidCastException when dbEntity is not a ShippersEntity.
			Shippers businessObject = new Shippers((ShippersEntity)dbEntity, messageSourceCulture);
			return businessObject;
		}
		
		public virtual object TypeId
		{
			get { return null; }
		}
	}
}
