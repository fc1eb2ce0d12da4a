using System.Collections.Generic;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// A field of a search engine: its values become a condition of the query.
    /// </summary>
    public interface ISearchEngineField : IBindableField
    {
        /// <summary>Gets the description shown with the field.</summary>
        string Description { get; }

        /// <summary>Gets the builder of the engine that looks up the field's values, or null.</summary>
        ISearchEngineBuilder LookupBuilder { get; }

        /// <summary>Gets or sets the value searched for, or the beginning of the interval when <see cref="EndValue"/> is set too.</summary>
        object BeginValue { get; set; }

        /// <summary>Gets or sets the end of the interval searched for.</summary>
        object EndValue { get; set; }

        /// <summary>Gets or sets several values, any of which matches.</summary>
        object[] Values { get; set; }

        /// <summary>Gets or sets the key of the value set from <see cref="ValueSets"/> that is searched for, or null.</summary>
        string SelectedValueSetKey { get; set; }

        /// <summary>Gets the predefined value sets that the user can choose from.</summary>
        IList<INamedValueSet> ValueSets { get; }

        /// <summary>Gets or sets whether the condition is negated.</summary>
        bool Negate { get; set; }

        /// <summary>Gets or sets whether the condition is joined with OR to the other fields that have this flag, instead of with AND.</summary>
        bool AddWithOr { get; set; }

        /// <summary>Gets or sets whether the field is searched for an empty (null) value.</summary>
        bool IsNull { get; set; }

        /// <summary>Gets whether the field's value is set by the program rather than the user.</summary>
        bool IsAutoPopulated { get; }

        /// <summary>Gets whether the field is not shown to the user.</summary>
        bool IsHidden { get; }

        /// <summary>Gets the text search modes that the user can choose from.</summary>
        TextSearchMode[] AllowedTextSearchModes { get; }

        /// <summary>Gets or sets how a text value is matched.</summary>
        TextSearchMode SelectedTextSearchMode { get; set; }

        /// <summary>Gets whether the user can search for an interval of values.</summary>
        bool AllowIntervalSearch { get; }

        /// <summary>Gets whether the user can search for several values.</summary>
        bool AllowMultipleValues { get; }

        /// <summary>Gets where a search filter shows the field.</summary>
        SearchFieldUsage Usage { get; }

        /// <summary>Gets the position of the field in a search filter; fields with equal ordinals keep the order in which they were added.</summary>
        double Ordinal { get; }
    }
}
