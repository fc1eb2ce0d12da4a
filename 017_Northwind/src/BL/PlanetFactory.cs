#pragma warning disable 1591

using RentaRel.BusinessLayer;
using Northwind.ORM;

namespace Northwind.BL
{
	/// <summary>
	/// A class that provides factory methods for <see cref="Planet" />. Normally, business objects should be instantiated using  <see cref="PlanetFactory" /> class.
	/// </summary>
	public sealed class PlanetFactory : BusinessObjectFactoryWrapper<Planet>
	{
		static readonly IBusinessObjectFactory<Planet> Instance;

		static PlanetFactory()
		{
			// The subtype property name from the descriptor lets the factory choose a builder per
			// subtype.
			BusinessObjectFactory<Planet, PlanetMeta> tempInstance = new BusinessObjectFactory<Planet, PlanetMeta>(PlanetDescriptor.Instance.Fields.SubtypeIdPropertyName);
			// Registered under a null type id, which matches PlanetBuilder.TypeId, so it serves
			// every planet request.
			tempInstance.RegisterBuilder(null, new PlanetBuilder());
			Instance = tempInstance;
		}

		/// <summary>
		/// Creates a new PlanetFactory object.
		/// </summary>
		public PlanetFactory()
			: base(Instance)
		{
		}                
		
		/// <summary>
		/// Creates a new business object from scratch. There is no corresponding record in the underlying database.        
		/// The BusinessObject.UniqueId property of the new object is set. The State property is set to <b>Created</b> and primary 
		/// key will be generated upon save.
		/// </summary>
		/// <param name="messageSourceCulture">The culture to be used for messages and calculations for this business object.</param>
		/// <param name="typeId">Object type identifier.</param>
		public static Planet NewBusinessObject(System.Globalization.CultureInfo messageSourceCulture, object typeId)
		{
			return Instance.NewBusinessObject(messageSourceCulture, typeId);			
		}

		/// <summary>
		/// Converts a lower level entity (entity in the data access layer) to a business layer object. 
		/// This is a simple conversion method. It doesn’t go to database, instead it uses the values you provide to 
		/// initialize business layer object.
		/// </summary>
		/// <param name="dbEntity">Database entity to base the newly created business object upon.</param>
		/// <param name="messageSourceCulture">The culture to be used for messages and calculations for this business object.</param>
		/// <returns>An instance of business layer object which corresponds to the provided database entity.</returns>
		public static Planet ConvertToBusinessObject(System.Globalization.CultureInfo messageSourceCulture, RentaRel.Core.IEntity dbEntity)
		{
			return Instance.ConvertToBusinessObject(messageSourceCulture, dbEntity);
		}
		
	}	// Northwind.BL.PlanetFactory
	
	/// <summary>
	/// Builds Planet objects for the factory; TypeId is null, so it is the builder for the default
	/// subtype.
	/// </summary>
	internal class PlanetBuilder : IBusinessObjectBuilder<Planet>
	{
		
		public virtual Planet NewBusinessObject(System.Globalization.CultureInfo messageSourceCulture)
		{
			// Name starts as an empty string rather than null on new planets.
			return new Planet(messageSourceCulture) { Name="" };
		}		

		public virtual Planet ConvertToBusinessObject(System.Globalization.CultureInfo messageSourceCulture, RentaRel.Core.IEntity dbEntity)
		{
			// The cast throws InvalidCastException if dbEntity is not a PlanetEntity.
			var result = new Planet((Northwind.ORM.PlanetEntity)dbEntity, messageSourceCulture);
			return result;
		}

		public virtual object TypeId
		{
			get {return null; }
		}
	}

}
#pragma warning restore 1591
