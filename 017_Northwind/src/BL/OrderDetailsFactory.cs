/*
 * Creates OrderDetails objects through one static factory that is built when the type is first
 * used. The factory is keyed by the descriptor's subtype-id property, and a single builder is
 * registered under a null type id. The static methods forward straight to that factory. The
 * builder makes either a blank object or one copied from a loaded entity.
 */
using RentaRel.Core;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Delegates;
using System.Globalization;
using Northwind.ORM; 

namespace Northwind.BL
{
	public sealed class OrderDetailsFactory : BusinessObjectFactoryWrapper<OrderDetails>
	{
		static readonly IBusinessObjectFactory<OrderDetails> Instance;
		
		static OrderDetailsFactory()
		{
			var factory = new BusinessObjectFactory<OrderDetails, Northwind.ORM.OrderDetailsMeta>(OrderDetailsDescriptor.Instance.Fields.SubtypeIdPropertyName);
			// The null key matches the builder's TypeId, which also returns null.
			factory.RegisterBuilder(null, new OrderDetailsBuilder());
			Instance = factory;
		}
		
		public OrderDetailsFactory(): base(Instance)
		{
		}
		
		public new static OrderDetails NewBusinessObject(global::System.Globalization.CultureInfo messageSourceCulture, object typeId)
		{
			return Instance.NewBusinessObject(messageSourceCulture, typeId);
		}
		
		public new static OrderDetails ConvertToBusinessObject(global::System.Globalization.CultureInfo messageSourceCulture, IEntity dbEntity)
		{
			return Instance.ConvertToBusinessObject(messageSourceCulture, dbEntity);
		}
	}



	class OrderDetailsBuilder: IBusinessObjectBuilder<OrderDetails>
	{
		public virtual OrderDetails NewBusinessObject(System.Globalization.CultureInfo messageSourceCulture)
		{
			var entity = new OrderDetails(messageSourceCulture);
			// Id -1 marks an object that has not been saved yet.
			entity.Id = -1;
			return entity;
		}
		
		public virtual OrderDetails ConvertToBusinessObject(System.Globalization.CultureInfo messageSourceCulture, IEntity dbEntity)
		{
			// The cast throws InvalidCastException if the entity is not an OrderDetailsEntity.
			var entity = new OrderDetails((OrderDetailsEntity)dbEntity, messageSourceCulture);
			return entity;
		}
		
		public virtual object TypeId
		{
			get { return null; }
		}
	}
}
