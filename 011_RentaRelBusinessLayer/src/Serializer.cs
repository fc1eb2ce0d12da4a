using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Turns objects into bytes and back with the binary formatter, for caches and remote calls.
    /// Null stays null both ways.
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// Serializes the object and everything it refers to. The classes must be serializable.
        /// </summary>
        public static byte[] SerializeWithBinaryFormater(object obj)
        {
            if (obj == null)
                return null;

            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, obj);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Deserializes an object that <see cref="SerializeWithBinaryFormater"/> serialized. A binder,
        /// when given, chooses the types that may be built.
        /// </summary>
        public static object DeserializeWithBinaryFormater(byte[] buffer, SerializationBinder binder = null)
        {
            if (buffer == null)
                return null;

            using (MemoryStream stream = new MemoryStream(buffer))
            {
                return new BinaryFormatter { Binder = binder }.Deserialize(stream);
            }
        }

        /// <summary>
        /// Deserializes each buffer on its own, e.g. the arguments of a remote call that were
        /// serialized one by one.
        /// </summary>
        public static object[] DeserializeWithBinaryFormater(byte[][] buffers, SerializationBinder binder = null)
        {
            if (buffers == null)
                return null;

            object[] result = new object[buffers.Length];
            for (int i = 0; i < buffers.Length; i++)
                result[i] = DeserializeWithBinaryFormater(buffers[i], binder);
            return result;
        }
    }
}
