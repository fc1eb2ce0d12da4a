using System;
using System.Collections.Generic;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// A column of a search engine: a search field, whose values become a condition of the query, or a display field,
    /// which the query selects. Its binding name is the column's alias, which names the column in the results.
    /// </summary>
    [Serializable]
    public class SearchField : BindableField, ISearchEngineField
    {
        private static readonly TextSearchMode[] AllTextSearchModes =
            { TextSearchMode.Default, TextSearchMode.BeginningOfText, TextSearchMode.AnywhereInText, TextSearchMode.ExactMatch };

        private readonly IDbColumn field;
        private readonly List<INamedValueSet> valueSets = new List<INamedValueSet>();
        private ISearchEngineBuilder lookupBuilder;
        private string description;
        private object beginValue;
        private object endValue;
        private object[] values;
        private string selectedValueSetKey;
        private bool negate;
        private bool addWithOr;
        private bool isNull;
        private bool isAutoPopulated;
        private bool isHidden;
        private TextSearchMode[] allowedTextSearchModes = AllTextSearchModes;
        private TextSearchMode selectedTextSearchMode = TextSearchMode.Default;
        private bool allowIntervalSearch;
        private bool allowMultipleValues = true;
        private SearchFieldUsage usage = SearchFieldUsage.Default;
        private double ordinal;

        /// <summary>
        /// Initializes a field of the column. Interval search is allowed for dates and numbers.
        /// </summary>
        /// <param name="field">The column.</param>
        /// <param name="caption">Caption of the field.</param>
        public SearchField(IDbColumn field, string caption)
            : base(field.Alias, caption, field.DataType)
        {
            this.field = field;
            this.allowIntervalSearch = TypeUtil.IsDate(field.DataType) || TypeUtil.IsNumber(field.DataType);
        }

        /// <summary>
        /// Initializes a field of the column whose values the user looks up with another search engine.
        /// </summary>
        /// <param name="field">The column.</param>
        /// <param name="caption">Caption of the field.</param>
        /// <param name="lookupBuilder">Builder of the engine that looks up the values.</param>
        public SearchField(IDbColumn field, string caption, ISearchEngineBuilder lookupBuilder)
            : this(field, caption)
        {
            this.lookupBuilder = lookupBuilder;
            this.allowIntervalSearch = false;
        }

        /// <summary>Gets the column.</summary>
        public IDbColumn Field
        {
            get { return this.field; }
        }

        /// <summary>Gets or sets the description shown with the field.</summary>
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>Gets or sets the builder of the engine that looks up the field's values.</summary>
        public ISearchEngineBuilder LookupBuilder
        {
            get { return this.lookupBuilder; }
            set { this.lookupBuilder = value; }
        }

        /// <summary>Gets or sets the value searched for, or the beginning of the interval when <see cref="EndValue"/> is set too.</summary>
        public object BeginValue
        {
            get { return this.beginValue; }
            set { this.beginValue = value; }
        }

        /// <summary>Gets or sets the end of the interval searched for.</summary>
        public object EndValue
        {
            get { return this.endValue; }
            set { this.endValue = value; }
        }

        /// <summary>Gets or sets several values, any of which matches.</summary>
        public object[] Values
        {
            get { return this.values; }
            set { this.values = value; }
        }

        /// <summary>Gets or sets the key of the value set from <see cref="ValueSets"/> that is searched for, or null.</summary>
        public string SelectedValueSetKey
        {
            get { return this.selectedValueSetKey; }
            set { this.selectedValueSetKey = value; }
        }

        /// <summary>Gets the predefined value sets that the user can choose from; empty until some are added.</summary>
        public IList<INamedValueSet> ValueSets
        {
            get { return this.valueSets; }
        }

        /// <summary>Gets or sets whether the condition is negated.</summary>
        public bool Negate
        {
            get { return this.negate; }
            set { this.negate = value; }
        }

        /// <summary>Gets or sets whether the condition is joined with OR to the other fields that have this flag, instead of with AND.</summary>
        public bool AddWithOr
        {
            get { return this.addWithOr; }
            set { this.addWithOr = value; }
        }

        /// <summary>Gets or sets whether the field is searched for an empty (null) value.</summary>
        public bool IsNull
        {
            get { return this.isNull; }
            set { this.isNull = value; }
        }

        /// <summary>Gets or sets whether the field's value is set by the program rather than the user.</summary>
        public bool IsAutoPopulated
        {
            get { return this.isAutoPopulated; }
            set { this.isAutoPopulated = value; }
        }

        /// <summary>Gets or sets whether the field is not shown to the user. A hidden display field is still selected.</summary>
        public bool IsHidden
        {
            get { return this.isHidden; }
            set { this.isHidden = value; }
        }

        /// <summary>Gets or sets the text search modes that the user can choose from; all of them by default.</summary>
        public TextSearchMode[] AllowedTextSearchModes
        {
            get { return this.allowedTextSearchModes; }
            set { this.allowedTextSearchModes = value; }
        }

        /// <summary>Gets or sets how a text value is matched.</summary>
        public TextSearchMode SelectedTextSearchMode
        {
            get { return this.selectedTextSearchMode; }
            set { this.selectedTextSearchMode = value; }
        }

        /// <summary>Gets or sets whether the user can search for an interval of values.</summary>
        public bool AllowIntervalSearch
        {
            get { return this.allowIntervalSearch; }
            set { this.allowIntervalSearch = value; }
        }

        /// <summary>Gets or sets whether the user can search for several values.</summary>
        public bool AllowMultipleValues
        {
            get { return this.allowMultipleValues; }
            set { this.allowMultipleValues = value; }
        }

        /// <summary>Gets or sets where a search filter shows the field.</summary>
        public SearchFieldUsage Usage
        {
            get { return this.usage; }
            set { this.usage = value; }
        }

        /// <summary>Gets or sets the position of the field in a search filter.</summary>
        public double Ordinal
        {
            get { return this.ordinal; }
            set { this.ordinal = value; }
        }
    }
}
