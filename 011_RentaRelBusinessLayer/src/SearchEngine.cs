using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// A search over a table and the parents joined to it: the values of its search fields become the WHERE
    /// condition, its display fields the selected columns.
    /// </summary>
    /// <remarks>
    /// <para>The condition is <see cref="Filter"/>, AND each search field whose <see cref="ISearchEngineField.AddWithOr"/>
    /// is false, AND the fields whose AddWithOr is true joined together with OR. A search field adds:</para>
    /// <list type="bullet">
    /// <item>with <see cref="ISearchEngineField.IsNull"/>: IS NULL (its values are ignored);</item>
    /// <item>with a selected value set: the interval of the set;</item>
    /// <item>with several <see cref="ISearchEngineField.Values"/>: IN (values), or for text that is not searched with
    /// <see cref="TextSearchMode.ExactMatch"/>, one LIKE per value joined with OR;</item>
    /// <item>with both <see cref="ISearchEngineField.BeginValue"/> and <see cref="ISearchEngineField.EndValue"/>:
    /// BETWEEN; with only EndValue: &lt;= end;</item>
    /// <item>with only BeginValue: = value, or for text LIKE by the <see cref="ISearchEngineField.SelectedTextSearchMode"/>
    /// ('value%' or '%value%'); <see cref="TextSearchMode.Default"/> is an exact match for a field with a code list,
    /// otherwise the beginning of the text.</item>
    /// </list>
    /// <para><see cref="ISearchEngineField.Negate"/> gives the opposite condition: &lt;&gt;, NOT LIKE, IS NOT NULL,
    /// &lt; begin OR &gt; end, and &lt;&gt; (or NOT LIKE) each of several values. The query selects the display fields, hidden ones
    /// included, followed by the primary key of <see cref="FromTable"/> where no display field selects it.</para>
    /// </remarks>
    [Serializable]
    public class SearchEngine : ISearchEngine
    {
        private readonly SelectStatement query;
        private readonly SearchFieldCollection searchFields = new SearchFieldCollection();
        private readonly DisplayFieldCollection displayFields = new DisplayFieldCollection();
        private readonly SearchCondition filter = new SearchCondition();
        private int selectedDisplayFieldCount;
        private bool primaryKeySelected;

        /// <summary>
        /// Initializes a search over the table.
        /// </summary>
        /// <param name="fromTable">The searched table; the tables of the search and display fields are joined to it
        /// through <see cref="Relations"/>.</param>
        public SearchEngine(IDbTable fromTable)
        {
            this.query = new SelectStatement(fromTable);
        }

        /// <summary>Gets the searched table.</summary>
        public IDbTable FromTable
        {
            get { return this.query.FromTable; }
        }

        /// <summary>Gets the fields whose values become the conditions of the query.</summary>
        public SearchFieldCollection SearchFields
        {
            get { return this.searchFields; }
        }

        ISearchEngineFieldCollection ISearchEngine.SearchFields
        {
            get { return this.searchFields; }
        }

        /// <summary>Gets the columns that the query selects.</summary>
        public DisplayFieldCollection DisplayFields
        {
            get { return this.displayFields; }
        }

        /// <summary>Gets the condition that every row must meet, whatever the search fields say; the security
        /// provider adds the row-level access rules to it.</summary>
        public SearchCondition Filter
        {
            get { return this.filter; }
        }

        /// <summary>Gets the relations that join the parents of <see cref="FromTable"/>.</summary>
        public RelationBucket Relations
        {
            get { return this.query.Relations; }
        }

        /// <summary>Gets or sets whether duplicate rows are left out.</summary>
        public bool Distinct
        {
            get { return this.query.Distinct; }
            set { this.query.Distinct = value; }
        }

        /// <summary>
        /// Builds the query from the current values of the search fields; each call replaces the previous condition.
        /// </summary>
        public SelectStatement BuildSelectStatement()
        {
            for (; this.selectedDisplayFieldCount < this.displayFields.Count; this.selectedDisplayFieldCount++)
                this.query.SelectList.Add(this.displayFields[this.selectedDisplayFieldCount].Field);
            if (!this.primaryKeySelected && this.displayFields.Count > 0)
            {
                foreach (IDbColumn keyPart in this.FromTable.PrimaryKey)
                {
                    if (!IsDisplayed(keyPart))
                        this.query.SelectList.Add(keyPart);
                }
                this.primaryKeySelected = true;
            }

            SearchCondition where = new SearchCondition();
            where.And(this.filter);
            SearchCondition joinedWithOr = new SearchCondition();
            foreach (SearchField field in this.searchFields)
            {
                SearchCondition condition = CreateCondition(field);
                if (condition == null)
                    continue;
                if (field.AddWithOr)
                    joinedWithOr.Or(condition);
                else
                    where.And(condition);
            }
            where.And(joinedWithOr);
            this.query.Where = where;
            return this.query;
        }

        /// <summary>
        /// Runs the query built by <see cref="BuildSelectStatement"/> and returns the rows, in a table named after the
        /// alias of <see cref="FromTable"/> whose columns are named after the aliases of the selected columns.
        /// </summary>
        /// <param name="conn">The connection to run on, or null for the connection of the searched table's catalog.</param>
        public DataTable Search(IConnectionProvider conn)
        {
            SelectStatement select = BuildSelectStatement();
            if (conn != null)
                select.ConnectionProvider = conn;
            return select.Execute();
        }

        private bool IsDisplayed(IDbColumn column)
        {
            foreach (SearchField displayField in this.displayFields)
            {
                if (displayField.Field.Alias == column.Alias && displayField.Field.Table.Alias == column.Table.Alias)
                    return true;
            }
            return false;
        }

        /// <summary>The condition of the field, or null when the field has no value.</summary>
        private static SearchCondition CreateCondition(SearchField field)
        {
            IDbColumn column = field.Field;
            bool negate = field.Negate;
            if (field.IsNull)
                return PredicateFactory.Compare(column, negate ? "<>" : "=", null);

            object begin = field.BeginValue;
            object end = field.EndValue;
            object[] values = field.Values;
            INamedValueSet valueSet = FindValueSet(field);
            if (valueSet != null)
            {
                begin = valueSet.BeginValue;
                end = valueSet.EndValue;
                values = null;
            }

            TextSearchMode mode = GetTextSearchMode(field);
            if (values != null && values.Length > 0)
            {
                if (mode == TextSearchMode.ExactMatch && !negate)
                    return PredicateFactory.In(column, values);
                // NOT (a OR b) is written as (NOT a AND NOT b), since the query has no NOT of its own.
                SearchCondition anyValue = null;
                foreach (object value in values)
                {
                    SearchCondition condition = (mode == TextSearchMode.ExactMatch)
                        ? PredicateFactory.Compare(column, "<>", value)
                        : CreateTextCondition(column, value, mode, negate);
                    if (anyValue == null)
                        anyValue = condition;
                    else if (negate)
                        anyValue.And(condition);
                    else
                        anyValue.Or(condition);
                }
                return anyValue;
            }

            if (begin != null && end != null)
            {
                if (!negate)
                    return PredicateFactory.Between(column, begin, end);
                SearchCondition outside = PredicateFactory.Compare(column, "<", begin);
                outside.Or(PredicateFactory.Compare(column, ">", end));
                return outside;
            }
            if (begin != null)
            {
                if (mode == TextSearchMode.ExactMatch)
                    return PredicateFactory.Compare(column, negate ? "<>" : "=", begin);
                return CreateTextCondition(column, begin, mode, negate);
            }
            if (end != null)
                return PredicateFactory.Compare(column, negate ? ">" : "<=", end);
            return null;
        }

        /// <summary>The value set selected by the field's key, or null.</summary>
        private static INamedValueSet FindValueSet(ISearchEngineField field)
        {
            if (field.SelectedValueSetKey == null || field.ValueSets == null)
                return null;
            foreach (INamedValueSet valueSet in field.ValueSets)
            {
                if (valueSet.Key == field.SelectedValueSetKey)
                    return valueSet;
            }
            return null;
        }

        /// <summary>
        /// The text search mode of the field: <see cref="TextSearchMode.ExactMatch"/> for a field that is not text,
        /// and for <see cref="TextSearchMode.Default"/> an exact match with a code list, otherwise the beginning of the
        /// text.
        /// </summary>
        private static TextSearchMode GetTextSearchMode(ISearchEngineField field)
        {
            if (!TypeUtil.IsText(field.DataType))
                return TextSearchMode.ExactMatch;
            if (field.SelectedTextSearchMode != TextSearchMode.Default)
                return field.SelectedTextSearchMode;
            return (field.CodeList != null) ? TextSearchMode.ExactMatch : TextSearchMode.BeginningOfText;
        }

        /// <summary>"column LIKE 'value%'" or "column LIKE '%value%'", NOT LIKE when negated.</summary>
        private static SearchCondition CreateTextCondition(IDbColumn column, object value, TextSearchMode mode, bool negate)
        {
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            string pattern = (mode == TextSearchMode.AnywhereInText) ? "%" + text + "%" : text + "%";
            return PredicateFactory.Like(column, pattern, negate);
        }
    }
}
