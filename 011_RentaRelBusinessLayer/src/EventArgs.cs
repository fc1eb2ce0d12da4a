using System;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Event arguments that carry a single item.
    /// </summary>
    /// <typeparam name="T">The item type.</typeparam>
    public class EventArgs<T> : EventArgs
    {
        /// <summary>Initializes a new instance with the item.</summary>
        public EventArgs(T item)
        {
            this.Item = item;
        }

        /// <summary>Gets the item.</summary>
        public T Item { get; private set; }
    }
}
