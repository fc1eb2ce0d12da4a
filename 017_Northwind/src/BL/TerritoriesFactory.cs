/*
 * TerritoriesFactory builds one static factory keyed by the descriptor's subtype id property name
 * and registers a single builder under a null type id. Its static methods forward to that shared
 * factory, which passes creation and conversion on to TerritoriesBuilder. The builder either makes
 * a fresh Active object with Id -1 or wraps an entity that was already loaded, applying the
 * message culture in both cases.
 */
using RentaRel.Core;
using RentaRel.BusinessLayer;
using Northwind.ORM;
using System.Globalization;

namespace Northwind.BL{
    public sealed class TerritoriesFactory: BusinessObjectFactoryWrapper<Territories> {
        private static readonly IBusinessObjectFactory<Territories> Instance;
        static TerritoriesFactory() {
            BusinessObjectFactory<Territories, Northwind.ORM.TerritoriesMeta> factory=new BusinessObjectFactory<Territories, Northwind.ORM.TerritoriesMeta>(TerritoriesDescriptor.Instance.Fields.SubtypeIdPropertyName);
            // The builder is registered under null, which matches its TypeId of null.
            factory.RegisterBuilder(null, new TerritoriesBuilder());
            Instance=factory;
        }
        public TerritoriesFactory(): base(Instance) {
            
        }
	    /// <summary>
	    /// The new modifier hides the inherited members so callers reach the shared static factory
	    /// directly.
	    /// </summary>
	    new public static Northwind.BL.Territories NewBusinessObject(CultureInfo messageSourceCulture, object typeId) {
            return Instance.NewBusinessObject(messageSourceCulture, typeId);
        }
        new public static Territories ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity) {
            return Instance.ConvertToBusinessObject(messageSourceCulture, dbEntity);
        }
    }

    internal class TerritoriesBuilder: IBusinessObjectBuilder<Territories> {

        public virtual Territories NewBusinessObject(System.Globalization.CultureInfo messageSourceCulture) {
            // The constructor sets status and culture first, then the object initializer sets Id
            // to -1.
            return new Territories(messageSourceCulture){Id=-1};
        }

        public virtual Territories ConvertToBusinessObject(System.Globalization.CultureInfo messageSourceCulture, IEntity dbEntity) {
        	// The cast throws InvalidCastException unless the entity is a TerritoriesEntity.
        	Territories obj=new Territories((TerritoriesEntity)dbEntity, messageSourceCulture);
        	return obj;
        }
        public virtual object TypeId { get { return null; } }
    }
}
