using System.Globalization;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Builds business objects of one subtype.
    /// </summary>
    public interface IBusinessObjectBuilder<T>
    {
        /// <summary>Creates a new business object.</summary>
        T NewBusinessObject(CultureInfo messageSourceCulture);

        /// <summary>Creates a business object from an entity read from the database.</summary>
        T ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity);

        /// <summary>Gets the subtype id of the objects the builder creates; null for the base type.</summary>
        object TypeId { get; }
    }
}
