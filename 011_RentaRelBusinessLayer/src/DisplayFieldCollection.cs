using System;
using System.Collections;
using System.Collections.Generic;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// The columns that a search engine selects, in the order in which they were added.
    /// </summary>
    [Serializable]
    public sealed class DisplayFieldCollection : IEnumerable
    {
        private readonly List<SearchField> list = new List<SearchField>();

        /// <summary>Adds a shown column.</summary>
        /// <param name="field">The column.</param>
        /// <param name="caption">Caption of the column.</param>
        /// <returns>The added field.</returns>
        public SearchField Add(IDbColumn field, string caption)
        {
            return Add(field, caption, false);
        }

        /// <summary>Adds a column.</summary>
        /// <param name="field">The column.</param>
        /// <param name="caption">Caption of the column.</param>
        /// <param name="isHidden">True for a column that is selected but not shown, e.g. a subtype id.</param>
        /// <returns>The added field.</returns>
        public SearchField Add(IDbColumn field, string caption, bool isHidden)
        {
            SearchField displayField = new SearchField(field, caption);
            displayField.IsHidden = isHidden;
            this.list.Add(displayField);
            return displayField;
        }

        /// <summary>Gets the field at the index.</summary>
        public SearchField this[int index]
        {
            get { return this.list[index]; }
        }

        /// <summary>Gets the number of fields.</summary>
        public int Count
        {
            get { return this.list.Count; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.list.GetEnumerator();
        }
    }
}
