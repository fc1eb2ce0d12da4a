using System;
using RentaRel.Core;
using System.Security.Principal;
using System.Globalization;
using RentaRel.BusinessLayer;
using Northwind.ORM;
using Northwind.BL;
namespace Northwind.BL
{
	/// <summary>
	/// Custom Business Object Builder for the <see cref="Northwind.BL.Country"/> class. This class is instantiated by the Business Element's Framework. To customize
	/// business object creation process, write a class with the same name as this one and place code for your custom business object creation methods
	/// into that class.	
	/// </summary>
	/// <example>
	/// Sample code below demonstrates the customization of business object creation process. Object creation methods use "Create" prefix by convention. Business object builders
	/// may also offer object conversion. In such cases, conversion methods should use "Convert" prefix and end with business object type name. "Create" method also accepts as one of the arguments
	/// the "typeId" value that can be used to identify the required business object type.
	/// </example>
	/// <code>
	/// using System;
	/// using RentaRel.Core;
	/// using RentaRel.BusinessLayer;
	/// using namespace Northwind.ORM;
	/// namespace Northwind.BL
	/// {
	/// 	public class CountryBuilder: IBusinessObjectBuilder&lt;Country&gt;
	///		{
	///			// Called by CountryFactory to create new business objects.
	///			public virtual Country NewBusinessObject(System.Globalization.CultureInfo messageSourceCulture)
	///			{
	///				if (messageSourceCulture == null)
	///					throw new System.ArgumentNullException("messageSourceCulture");
	///			
	/// 			Console.WriteLine("Hello from CountryFactory.Create method!");
	///			Country newObject = new Country(messageSourceCulture);
	///			return newObject;
	///			}
	///		
	///			// Called by CountryFactory to convert database entities (Northwind.ORM.CountryEntity) into business objects.
	///			public virtual Country ConvertToBusinessObject(System.Globalization.CultureInfo messageSourceCulture, IEntity dbEntity)
	///			{
	///				if (messageSourceCulture == null)
	///					throw new System.ArgumentNullException("messageSourceCulture");
	///				if (dbEntity == null)
	///					throw new System.ArgumentNullException("dbEntity");
	///				
	///				CountryEntity ormEntity = (CountryEntity) dbEntity;
	///				
	///				Country newRow = new Country(ormEntity, messageSourceCulture);
	///				return newRow;
	///			}
	///			
	///			// TypeID used by Controller Layer to identify the builder in DataSourceDescriptors. 
	///			// TypeID value must be unique. For better performance, this value should not be null.
	///			public virtual object TypeId
	///			{
	///				get{ return null;}
	///			}
	///		}
	/// }
	/// </code>
	internal class CountryBuilder : IBusinessObjectBuilder<Country>
	{
		// Called by CountryFactory to create new business objects.
		public virtual Country NewBusinessObject(CultureInfo messageSourceCulture)
		{
			// New objects get the caller's culture so validation and messages are localized for
			// that user.
			Country newObject = new Country(messageSourceCulture);
			// New objects start with Id -1 rather than the default 0, which keeps an unsaved
			// object's Id apart from 0.
			newObject.Id = -1L;
			return newObject;
		}
		
		// Called by CountryFactory to convert database entities (Northwind.ORM.CountryEntity) into business objects.
		public virtual Country ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity)
		{
			// The direct cast throws InvalidCastException for any entity that is not a
			// CountryEntity; a null entity is passed through to the constructor unchecked.
			Country newRow = new Country((CountryEntity) dbEntity, messageSourceCulture);
			return newRow;
		}
		
		/// <summary>
		/// Null matches the key used in CountryFactory's RegisterBuilder call; changing it alone
		/// breaks the lookup.
		/// </summary>
		public virtual object TypeId
		{
			get{ return null;}
		}		
	}
}
