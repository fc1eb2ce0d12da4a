using RentaRel.Core;
using RentaRel.BusinessLayer;
using Northwind.ORM;

namespace Northwind.BL
{
	/// <summary>
	/// Factory that can construct instances of type <see cref="Northwind.BL.Customers"/>.
	/// </summary>
	public sealed class CustomersFactory : BusinessObjectFactoryWrapper<Customers>
	{
		private static readonly IBusinessObjectFactory<Customers> Instance;

		static CustomersFactory()
		{
			// Subtype resolution uses the property named by the descriptor; with no subtype
			// property, every object resolves to the default builder.
			BusinessObjectFactory<Customers, CustomersMeta> factory = new BusinessObjectFactory<Customers, CustomersMeta>(
				CustomersDescriptor.Instance.Fields.SubtypeIdPropertyName
			);

			// A null type id registers CustomersBuilder as the builder for every customer.
			factory.RegisterBuilder(null, new CustomersBuilder());
			Instance = factory;
		}

		/// <summary>
		/// Wraps the shared factory instance.
		/// </summary>
		public CustomersFactory()
			: base(Instance)
		{
		}

		public static Customers NewBusinessObject(System.Globalization.CultureInfo messageSourceCulture, object typeId)
		{
			return Instance.NewBusinessObject(messageSourceCulture, typeId);
		}

		public static Customers ConvertToBusinessObject(System.Globalization.CultureInfo messageSourceCulture, IEntity dbEntity)
		{
			return Instance.ConvertToBusinessObject(messageSourceCulture, dbEntity);
		}
	}
}
