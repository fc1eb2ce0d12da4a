namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// A predefined, named set of search values (e.g. "Last week") that a search field offers.
    /// </summary>
    public interface INamedValueSet
    {
        /// <summary>Gets the key that <see cref="ISearchEngineField.SelectedValueSetKey"/> selects the set by.</summary>
        string Key { get; }

        /// <summary>Gets the name shown to the user.</summary>
        string Name { get; }

        /// <summary>Gets the beginning of the interval.</summary>
        object BeginValue { get; }

        /// <summary>Gets the end of the interval.</summary>
        object EndValue { get; }
    }
}
