using System.Globalization;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Creates business objects of type T and of its subtypes.
    /// </summary>
    public interface IBusinessObjectFactory<T> : IBusinessObjectFactory
    {
        /// <summary>Creates a new business object of the given subtype.</summary>
        T NewBusinessObject(CultureInfo messageSourceCulture, object typeId);

        /// <summary>Creates a business object of the entity's subtype from the entity.</summary>
        T ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity);

        /// <summary>Gets the table of the base type.</summary>
        IDbTable GetBaseClassTable();
    }
}
