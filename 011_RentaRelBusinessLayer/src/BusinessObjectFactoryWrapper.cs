/*
 * Passes every member of IBusinessObjectFactory<T> unchanged to a factory given at construction,
 * and adds no behaviour of its own. Its constructor is protected, so only a derived class can
 * create one. None of its members is virtual.
 */
using System.Globalization;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Serves as a wrapper around IBusinessObjectFactory instances.
    /// </summary>
    public class BusinessObjectFactoryWrapper<T> : IBusinessObjectFactory<T>
    {
        /// <summary>The wrapped instance.</summary>
        protected IBusinessObjectFactory<T> WrappedInstance { get; private set; }

        /// <summary>Constructs a new instance from the given wrapped instance.</summary>
        protected BusinessObjectFactoryWrapper(IBusinessObjectFactory<T> wrappedInstance)
        {
            // Stored without a null check; with null, the first forwarded call throws
            // NullReferenceException.
            WrappedInstance = wrappedInstance;
        }

        public string SubtypeIdPropertyName
        {
            get { return WrappedInstance.SubtypeIdPropertyName; }
        }

        public T NewBusinessObject(CultureInfo messageSourceCulture, object typeId)
        {
            return WrappedInstance.NewBusinessObject(messageSourceCulture, typeId);
        }

        public T ConvertToBusinessObject(CultureInfo messageSourceCulture, IEntity dbEntity)
        {
            return WrappedInstance.ConvertToBusinessObject(messageSourceCulture, dbEntity);
        }

        public IDbTable GetBaseClassTable()
        {
            return WrappedInstance.GetBaseClassTable();
        }
    }
}
