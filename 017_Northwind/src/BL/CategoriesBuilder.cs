/*
 * Builds Categories business objects for the factory, either new with Categoryid set to -1 or by
 * copying a fetched CategoriesEntity, passing the message culture either way.
 */
using RentaRel.Core;
using
RentaRel.BusinessLayer;
using Northwind.ORM;

namespace Northwind.BL
{
	internal class CategoriesBuilder : IBusinessObjectBuilder<Categories>
	{
		public virtual Categories NewBusinessObject(System.Globalization.CultureInfo messageSourceCulture)
		{
			return new Categories(messageSourceCulture) { Categoryid = -1 };
		}

		public virtual Categories ConvertToBusinessObject(System.Globalization.CultureInfo messageSourceCulture, IEntity dbEntity)
		{
			// The cast throws InvalidCastException if dbEntity is not a CategoriesEntity.
			Categories
			retVal = new Categories((CategoriesEntity)dbEntity, messageSourceCulture);
			return retVal;
		}

		public virtual object TypeId
		{
			get { return null; }
		}
	}
}
