using System;
using System.Collections;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Turns primary keys into strings and back.
    /// </summary>
    public interface IPrimaryKeySerializer
    {
        /// <summary>Serializes the primary key of the entity.</summary>
        String Serialize(IEntity entity);

        /// <summary>Serializes the primary keys of the entities.</summary>
        String[] Serialize(IEnumerable entities);

        /// <summary>Sets the primary key of the entity from its serialized form.</summary>
        void Deserialize(IEntity entity, String serializedPrimaryKey);
    }
}
