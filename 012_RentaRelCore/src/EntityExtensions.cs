using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace RentaRel.Core
{
    /// <summary>
    /// Operations on entities.
    /// </summary>
    public static class EntityExtensions
    {
        /// <summary>
        /// Returns a deep copy of a serializable entity: its values, state, parents and table, of the same class.
        /// </summary>
        public static IEntity Clone(this IEntity entity)
        {
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream buffer = new MemoryStream())
            {
                formatter.Serialize(buffer, entity);
                buffer.Position = 0;
                return (IEntity)formatter.Deserialize(buffer);
            }
        }
    }
}
