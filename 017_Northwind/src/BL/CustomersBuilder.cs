using RentaRel.Core;
using RentaRel.BusinessLayer;
using Northwind.ORM;

namespace Northwind.BL
{
	internal class CustomersBuilder : IBusinessObjectBuilder<Customers>
	{
		public virtual Customers NewBusinessObject(System.Globalization.CultureInfo messageSourceCulture)
		{
			// A key of -1 marks an unsaved record, distinguishing it from any fetched row.
			return new Customers(messageSourceCulture) { Id = -1 };
		}

		public virtual Customers ConvertToBusinessObject(System.Globalization.CultureInfo messageSourceCulture, IEntity dbEntity)
		{
			// The cast throws InvalidCastException if the entity is not a CustomersEntity.
			return new Customers((CustomersEntity)dbEntity, messageSourceCulture);
		}

		public virtual object TypeId
		{
			// Null matches the null type id used when this builder is registered in
			// CustomersFactory.
			get { return null; }
		}
	}
}
