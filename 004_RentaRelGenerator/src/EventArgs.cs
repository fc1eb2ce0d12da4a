using System;

namespace RentaRel.Generator
{
	/// <summary>
	/// Represents a base event arguments class that contains a single event argument.
	/// </summary>
	/// <typeparam name="T">The item type.</typeparam>
	public sealed class EventArgs<T> : EventArgs
	{
		/// <summary>
		/// Constructs a new instance of event arguments.
		/// </summary>
		/// <param name="item">Event argument.</param>
		public EventArgs(T item)
		{
			// The item is set only here, so it stays fixed for the life of the event arguments.
			this.Item = item;
		}

		/// <summary>
		/// Gets a single event argument.
		/// </summary>
		public T Item { get; private set; }

	}
}
