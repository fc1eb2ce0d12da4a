using System.Collections;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// The search fields of a search engine, in the order in which they were added.
    /// </summary>
    public interface ISearchEngineFieldCollection : IEnumerable
    {
        /// <summary>Gets the field at the index.</summary>
        ISearchEngineField this[int index] { get; }

        /// <summary>Gets the field with the binding name, or null.</summary>
        ISearchEngineField this[string bindingName] { get; }

        /// <summary>Gets the number of fields.</summary>
        int Count { get; }

        /// <summary>Clears the values of the fields, leaving auto-populated and hidden fields unless told otherwise.</summary>
        void ResetAllFields(bool resetAutoPopulatedFields, bool resetHiddenFields);
    }
}
