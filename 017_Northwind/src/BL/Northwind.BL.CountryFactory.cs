using System;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using Northwind.ORM;
using Northwind.BL;
using System.Security.Principal;
using System.Globalization;
namespace Northwind.BL
{
	/// <summary>
	/// Business Object Factory for the <see cref="Northwind.BL.Country"/> class. This type supports the Business Element's business logic infrastructure and is not intended to be directly used from your code.
	/// </summary>
	public sealed class CountryFactory : BusinessObjectFactoryWrapper<Country>
	{
		/// <summary>
		/// Wires the factory once; the subtype column name comes from the descriptor, so
		/// CountryDescriptor's static constructor runs first.
		/// </summary>
		static CountryFactory()
		{
			// The subtype property name tells the factory which field selects a builder when
			// converting entities.
			BusinessObjectFactory<Country, Northwind.ORM.CountryMeta> builder = new BusinessObjectFactory<Country, Northwind.ORM.CountryMeta>(CountryDescriptor.Instance.Fields.SubtypeIdPropertyName);

			//Database Subtype builders
			builder.RegisterBuilder(null, new CountryBuilder());

			// Only a null-keyed builder is registered, so every Country, whatever its type id, is
			// built by CountryBuilder.
			Instance = builder;
		}
		
		/// <summary>
		/// Default instance factory that performs general-purpose business logic according to descriptor 
		/// of the managed <see cref="Northwind.BL.Country"/> class and optionally, its registered subtypes.
		/// </summary>
		public CountryFactory() : base(Instance)
		{}

		/// <summary>
		/// Private, so callers go through the static methods or a wrapper instance rather than the
		/// raw factory.
		/// </summary>
		private static readonly IBusinessObjectFactory<Country> Instance;

		/// <summary>
		/// Creates a new business object. New object creation is customized by the business objects subtype. Use typeId parameter to specify the data-bound business object type. When not specified,
		/// the TypeID column's default value is used to select the subtype.
		/// </summary>
		/// <returns>Instance of a <see cref="Northwind.BL.Country"/> class.</returns>
		/// <param name="messageSourceCulture">The culture of the user initiating object creation. Used for localization purposes.</param>
		/// <param name="typeId">Identifies the requested type of the object, such as by TypeID column value in the database. If null, the column default is used to determine the type id.</param>
		public new static Country NewBusinessObject(CultureInfo messageSourceCulture, Object typeId)
		{
			// Hides the inherited instance method; with only the null-keyed builder registered,
			// typeId cannot select another subtype here.
			return Instance.NewBusinessObject(messageSourceCulture, typeId);
		}

		/// <summary>
		/// Converts a database entity to a business object. New object type and properties are customized by the business objects subtype. Use entity table's TypeIDColumn property 
		/// to specify the column that controls subtyping. If not specified, defaults to first table in entity framework hierarchy and TypeID column name.
		/// </summary>
		/// <returns>Instance of a <see cref="Northwind.BL.Country"/> class.</returns>
		/// <param name="messageSourceCulture">The culture used for localization-specific operations.</param>
		/// <param name="dbEntity">The database entity to convert to a business object.</param>
		public static new Country ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity)
		{
			// The entity must be a CountryEntity, since the registered builder casts it directly.
			return Instance.ConvertToBusinessObject(messageSourceCulture, dbEntity);
		}
	}
}
