using System;
using System.Collections;
using System.Collections.Generic;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Serializes primary keys with the default <see cref="IPrimaryKeySerializer"/>, a <see cref="PrimaryKeyConcatenator"/>.
    /// </summary>
    public static class PrimaryKeySerializer
    {
        /// <summary>Gets or sets the serializer used by the static methods.</summary>
        public static IPrimaryKeySerializer Default = new PrimaryKeyConcatenator();

        /// <summary>Serializes the primary keys of the entities.</summary>
        public static String[] Serialize(IEnumerable entities)
        {
            return Default.Serialize(entities);
        }

        /// <summary>Serializes the primary keys of the entities of the table.</summary>
        public static String[] Serialize(IDbTable table, IEnumerable entities)
        {
            return Default.Serialize(entities);
        }

        /// <summary>Creates an entity of the table for each serialized key and adds it to the target list.</summary>
        public static void Deserialize(IDbTable table, IEnumerable<String> serializedPrimaryKeys, IList target)
        {
            foreach (String serializedPrimaryKey in serializedPrimaryKeys)
            {
                IEntity entity = table.NewEntity();
                Default.Deserialize(entity, serializedPrimaryKey);
                target.Add(entity);
            }
        }
    }
}
