/*
 * Holds one shared factory for Categories, built in the static constructor. It is keyed by the
 * descriptor's subtype-id property name and has a single CategoriesBuilder registered under a null
 * type id. The static methods and every wrapper instance delegate to that factory.
 */
using RentaRel.Core;
using RentaRel.BusinessLayer;
using Northwind.ORM;

namespace Northwind.BL
{
	/// <summary>
	/// Factory that can construct instances of type <see cref="Northwind.BL.Categories"/>.
	/// </summary>
	public sealed class CategoriesFactory : BusinessObjectFactoryWrapper<Categories>
	{
		private static readonly IBusinessObjectFactory<Categories> Instance;

		static CategoriesFactory()
		{
			BusinessObjectFactory<Categories, CategoriesMeta> factory = new BusinessObjectFactory<Categories, CategoriesMeta>(
				CategoriesDescriptor.Instance.Fields.SubtypeIdPropertyName
			);

			// The null key matches CategoriesBuilder.TypeId, which also returns null.
			factory.RegisterBuilder(null, new CategoriesBuilder());
			Instance = factory;
		}

		/// <summary>
		/// Wraps the shared factory instance.
		/// </summary>
		public CategoriesFactory()
			: base(Instance)
		{
		}

		public static Categories NewBusinessObject(System.Globalization.CultureInfo messageSourceCulture, object typeId)
		{
			return Instance.NewBusinessObject(messageSourceCulture, typeId	);
		}

		public static Categories ConvertToBusinessObject(System.Globalization.CultureInfo messageSourceCulture, IEntity dbEntity)
		{
			return Instance.ConvertToBusinessObject(messageSourceCulture, dbEntity);
		}
	}
}
