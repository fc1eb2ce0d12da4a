using System;
using System.Collections.Generic;

namespace RentaRel.Core
{
    /// <summary>
    /// A named collection of additional properties, optionally read-only.
    /// </summary>
    /// <typeparam name="T">Type of the property values.</typeparam>
    [Serializable]
    public class PropertyCollection<T> : IPropertyCollection<T>
    {
        private readonly Dictionary<string, T> properties;
        private readonly bool isReadOnly;

        /// <summary>
        /// Initializes an empty collection.
        /// </summary>
        public PropertyCollection(bool isReadOnly)
            : this(isReadOnly, null)
        {
        }

        /// <summary>
        /// Initializes a collection with a copy of the given properties.
        /// </summary>
        public PropertyCollection(bool isReadOnly, IDictionary<string, T> properties)
        {
            this.isReadOnly = isReadOnly;
            this.properties = (properties != null) ? new Dictionary<string, T>(properties) : new Dictionary<string, T>();
        }

        public bool IsReadOnly
        {
            get { return this.isReadOnly; }
        }

        public T this[string name]
        {
            get
            {
                T value;
                this.properties.TryGetValue(name, out value);
                return value;
            }
            set
            {
                if (this.isReadOnly)
                    throw new InvalidOperationException(Messages.PropertyCollection_CollectionIsReadOnly);
                this.properties[name] = value;
            }
        }
    }
}
