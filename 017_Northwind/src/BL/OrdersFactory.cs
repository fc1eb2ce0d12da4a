using System.Globalization;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
using Northwind.ORM;

namespace Northwind.BL
{
    /// <summary>
    /// Creates business object instances.
    /// </summary>
    [FactoryWrapper(typeof(OrdersEntityFactory))]
    public sealed class OrdersFactory: BusinessObjectFactoryWrapper<Orders>
    {
        /// <summary>
        /// Created once, after OrdersDescriptor.Instance exists, since its subtype property name is
        /// read here.
        /// </summary>
        private static readonly IBusinessObjectFactory<Orders> Instance = CreateInstance();
        private static IBusinessObjectFactory<Orders> CreateInstance()
        {
            BusinessObjectFactory<Orders, OrdersMeta> factory = new BusinessObjectFactory<Orders, OrdersMeta>(
                OrdersDescriptor.Instance.Fields.SubtypeIdPropertyName
            );

            #region Builders
            // A null key registers the builder as the one used when no subtype id is given;
            // OrdersBuilder.TypeId also returns null to match.
            factory.RegisterBuilder(null, new OrdersBuilder()); 
            #endregion

            return factory;
        }

        /// <summary>
        /// Default constructor. Creates unique instance of the current class that corresponds to this business object type.
        /// </summary>
        public OrdersFactory()
            : base(Instance)
        {
        }

        /// <summary>
        /// Factory method. Creates new instance of business entity class Orders with specified subtype identifier.
        /// </summary>
        public static new Orders NewBusinessObject(CultureInfo messageSourceCulture, object typeId)
        {
            // A typeId with no registered builder has no builder of its own, because only the null
            // key is registered.
            return Instance.NewBusinessObject(messageSourceCulture, typeId);
        }

        /// <summary>
        /// Converts a container to business entity class Orders. 
        /// Child containers are also converted in a recursive way.
        /// </summary>
        public static new Orders ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity)
        {
            return Instance.ConvertToBusinessObject(messageSourceCulture, dbEntity);
        }
    }

    #region Builder
    /// <summary>
    /// Orders has no subtypes here, so this single builder serves every new or loaded order.
    /// </summary>
    internal class OrdersBuilder: IBusinessObjectBuilder<Orders>
    {
        public virtual Orders NewBusinessObject(CultureInfo messageSourceCulture)
        {
            Orders result = new Orders(messageSourceCulture);
            // The id is set to -1 so a new order can be told apart from a stored one until saving
            // assigns a real key.
            result.Orderid = -1;
            return result;
        }

        public virtual Orders ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity)
        {
            // The cast throws InvalidCastException if dbEntity is not an OrdersEntity.
            OrdersEntity entity = (OrdersEntity)dbEntity;
            Orders result = new Orders(entity, messageSourceCulture);
            return result;
        }

        public virtual object TypeId
        {
            get { return null; }
        }
    }
    #endregion
}
