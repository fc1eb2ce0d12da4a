/*
 * Creates Products business objects, either new ones or wrappers around fetched entities, through
 * one static factory set up once per process. The factory takes the subtype-id property name from
 * ProductsDescriptor, so reading it runs that descriptor's static constructor first. It has a
 * single builder registered under a null type id. The static methods forward to that factory,
 * which hands the work to ProductsBuilder.
 */
using System.Globalization;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
using RentaRel.BusinessLayer.Delegates;
using RentaRel.BusinessLayer.LegacyTypes;
using Northwind.ORM;

namespace Northwind.BL
{
    public sealed class ProductsFactory: BusinessObjectFactoryWrapper<Products>
    {
        private static readonly IBusinessObjectFactory<Products> Instance;

        static ProductsFactory()
        {
            BusinessObjectFactory<Products, ProductsMeta> factory = new BusinessObjectFactory<Products, ProductsMeta>(
                ((IDataObjectDescriptor)ProductsDescriptor.Instance).Fields.SubtypeIdPropertyName);

            // The null key matches the builder's TypeId, which also returns null.
            factory.RegisterBuilder(null, new ProductsBuilder());
            Instance = factory;
        }


        public ProductsFactory():base(Instance)
        {
        }


        public static Products NewBusinessObject(CultureInfo messageSourceCulture, object typeId)
        {
            return Instance.NewBusinessObject(messageSourceCulture, typeId);
        }

        public static Products ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity)
        {
            return Instance.ConvertToBusinessObject(messageSourceCulture, dbEntity);
        }
    }

    internal class ProductsBuilder : IBusinessObjectBuilder<Products>
    {
        public virtual Products NewBusinessObject(CultureInfo messageSourceCulture)
        {
            // A new object gets Productid -1 instead of the type's default value of zero.
            return new Products(messageSourceCulture)
            {
                Productid = -1
            };
        }


        public virtual Products ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity)
        {
            Products bo = new Products((ProductsEntity)dbEntity, messageSourceCulture);
            return bo;
        }


        public virtual object TypeId
        {
            get
            {
                return null;
            }
        }
    }
}
