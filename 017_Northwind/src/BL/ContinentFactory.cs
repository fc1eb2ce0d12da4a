using System;
using System.Globalization;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using Northwind.ORM;

namespace Northwind.BL
{
    /// <summary>
    /// Factory for the <see cref="Continent">Continent</see> business objects that implements the <see cref="RentaRel.BusinessLayer.IBusinessObjectFactory&lt;T&gt;">IBusinessObjectFactory&lt;Continent&gt;</see> interface.
    /// </summary>
    public sealed class ContinentFactory : BusinessObjectFactoryWrapper<Continent>
    {
        static readonly IBusinessObjectFactory<Continent> Instance;

        static ContinentFactory()
        {
			// This reads ContinentDescriptor.Instance, so the descriptor's static constructor runs
			// first and must not depend on this factory.
			var factory = new BusinessObjectFactory<Continent, ContinentMeta>(ContinentDescriptor.Instance.Fields.SubtypeIdPropertyName);
			// The builder is registered under a null subtype key, matching
			// ContinentBuilder.TypeId; any subtype ID passed to the factory is resolved against
			// this single registration.
			factory.RegisterBuilder(null, new ContinentBuilder());

            Instance = factory;
        }

        /// <summary>Instantiates a new factory object.</summary>
        public ContinentFactory() : base(Instance) { }

        /// <summary>
        /// <para>Invokes <see cref="RentaRel.BusinessLayer.BusinessObjectDescriptor.Builder">builder</see> to create a new <see cref="Continent">Continent</see> instance that corresponds to the specified subtype ID.</para>
        /// </summary>
        /// <param name="messageSourceCulture">Culture to be used by new business object for user interface-related messages.</param>		
		/// <param name="typeId">Subtype ID.</param>
        public static Continent NewBusinessObject(CultureInfo messageSourceCulture, object typeId)
        {
            return Instance.NewBusinessObject(messageSourceCulture, typeId);
        }

        /// <summary>
        /// <para>Invokes <see cref="RentaRel.BusinessLayer.BusinessObjectDescriptor.Builder">builder</see> to create a new <see cref="Continent">Continent</see> instance based on the content of the specified database entity.</para>
        /// <para>Throws an exception if no subtype exists that can handle the passed entity type.</para>
        /// </summary>
        /// <param name="messageSourceCulture">Culture to be used by new business object for user interface-related messages.</param>
        /// <param name="dbEntity">Entity that holds the database data.</param>
        public static Continent ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity)
        {
            return Instance.ConvertToBusinessObject(messageSourceCulture, dbEntity);
        }
    }

    class ContinentBuilder : IBusinessObjectBuilder<Continent>
	{
		public virtual Continent NewBusinessObject(CultureInfo messageSourceCulture)
        {
            // Id starts as an empty string rather than null, so a new continent always carries a
            // non-null key before the user fills it in.
            return new Continent(messageSourceCulture) { Id = "" };
        }		

        public virtual Continent ConvertToBusinessObject(CultureInfo messageSourceCulture,
			IEntity dbEntity)
        {
            // The cast throws InvalidCastException if the entity is not a ContinentEntity.
            var continent = new Continent((ContinentEntity)dbEntity, messageSourceCulture);
			return continent;
        }

		public virtual System.Object TypeId
		{
			// Null marks this as the builder for the base type with no subtype; it must stay equal
			// to the key used in RegisterBuilder.
			get {return null;}
		}
	}
}
