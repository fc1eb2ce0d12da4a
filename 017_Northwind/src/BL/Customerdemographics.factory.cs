using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using RentaRel.BusinessLayer;
using RentaRel.Core;
using Northwind.ORM;

namespace Northwind.BL
{
	/// <summary>
	/// Provides ready-to-use functions for building Northwind.Customerdemographics business objects.
	/// </summary>
    public sealed class CustomerdemographicsFactory: BusinessObjectFactoryWrapper<Customerdemographics>
    {
		/// <summary>
		/// One shared factory; the public constructor only wraps this instance.
		/// </summary>
		private static readonly IBusinessObjectFactory<Customerdemographics> Instance;		
		static CustomerdemographicsFactory()
		{
			// Subtypes are told apart by the property named in the descriptor's
			// SubtypeIdPropertyName.
			BusinessObjectFactory<Customerdemographics, CustomerdemographicsMeta> factory =
                new BusinessObjectFactory<Customerdemographics, CustomerdemographicsMeta>(CustomerdemographicsDescriptor.Instance.Fields.SubtypeIdPropertyName);
            // The builder is registered under a null type ID, matching
            // CustomerdemographicsBuilder.TypeId, so it handles the base type with no subtype.
            factory.RegisterBuilder(null, new CustomerdemographicsBuilder());
            Instance = factory;
		}
		
		/// <summary>
		/// Provides ready-to-use functions for building Northwind.Customerdemographics business objects.
		/// </summary>
		public CustomerdemographicsFactory() : base(Instance) {}
		#region Factory members that delegate functionality to the registered builders.
		/// <summary>
		/// Creates an instance of business object type registered with specific subtype ID. 
		/// </summary>
		public new static Customerdemographics NewBusinessObject(CultureInfo messageSourceCulture, object typeId)
		{
			return Instance.NewBusinessObject(messageSourceCulture, typeId);
		}
		
		/// <summary>
        /// Creates an instance of business object (BLL object) based on a persistent database entity (DAL object).
		/// </summary>
		/// <param name="dbEntity">Must be of type Northwind.Customerdemographics or of one of its known subclasses. Otherwise ArgumentException is thrown.</param>
        public new static Customerdemographics ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity)
        {
            return Instance.ConvertToBusinessObject(messageSourceCulture, dbEntity);
        }		
		#endregion
	}
	/// <summary>
	/// Internal builder that reaches the protected internal constructors of Customerdemographics.
	/// </summary>
	internal class CustomerdemographicsBuilder: IBusinessObjectBuilder<Customerdemographics>
	{
        public virtual Customerdemographics NewBusinessObject(CultureInfo messageSourceCulture)
		{
			Customerdemographics obj = new Customerdemographics(messageSourceCulture);
			// Id -1 marks an object that is not yet in the database.
			obj.Id = -1;
			return obj;
        }
        public virtual Customerdemographics ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity)
		{
			 // The cast throws InvalidCastException if dbEntity is not a
			 // CustomerdemographicsEntity.
			 Customerdemographics obj = new Customerdemographics((Northwind.ORM.CustomerdemographicsEntity) dbEntity, messageSourceCulture);
			 return obj;
		}
		public virtual object TypeId
        {
			// Null ties this builder to the base type, the same key it is registered under.
			get { return null; }
		}
	}
}
