using System;

namespace RentaRel.Generator
{
    /// <summary>
    /// Represents an assembly item.
    /// </summary>
    public sealed class AssemblyItem
    {
        /// <summary>
        /// Initializes a new instance of AssemblyItem for a specified type.
        /// </summary>
        /// <param name="type">Assembly type.</param>
        public AssemblyItem(Type type)
        {
            // FullName includes the namespace, which is why sorted results group by namespace; it
            // can be null for generic parameters.
            Name = type.FullName;
            // Both properties are set only here, so an item never changes after construction.
            Type = type;
        }

        /// <summary>
        /// Gets name of the item.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets type of the item.
        /// </summary>
        public Type Type { get; private set; }
    }
}
