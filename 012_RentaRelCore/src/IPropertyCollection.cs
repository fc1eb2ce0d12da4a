namespace RentaRel.Core
{
    /// <summary>
    /// A named collection of additional properties.
    /// </summary>
    /// <typeparam name="T">Type of the property values.</typeparam>
    public interface IPropertyCollection<T>
    {
        /// <summary>Whether properties may not be added or changed.</summary>
        bool IsReadOnly { get; }

        /// <summary>Gets or sets a property; getting a missing one returns the default of T.</summary>
        T this[string name] { get; set; }
    }
}
