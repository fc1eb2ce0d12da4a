using System.Collections.Generic;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// An entity that validates itself and knows its descriptor.
    /// </summary>
    public interface IDataObject : IEntity, ISelfValidatingObject
    {
        /// <summary>Gets whether the object has not been saved yet.</summary>
        bool IsNew { get; }

        /// <summary>Gets the values of the change tracking properties as they were when the object was read or saved.</summary>
        IDictionary<string, object> ChangeTrackingPropertyValues { get; }

        /// <summary>Gets the descriptor of the object.</summary>
        IDataObjectDescriptor GetDataObjectDescriptor();

        /// <summary>Sets who created or last changed the object, and when.</summary>
        void SetModifiedBy(IActor actor);
    }
}
