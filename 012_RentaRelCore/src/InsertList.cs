/*
 * Keeps the columns and values of an INSERT in the order they are added and exposes them only
 * through Count and enumeration, so nothing can be removed or reordered.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace RentaRel.Core
{
    /// <summary>
    /// The columns and values of an INSERT statement, in the order in which they are written.
    /// </summary>
    [Serializable]
    public sealed class InsertList : IEnumerable<InsertExpression>
    {
        private readonly List<InsertExpression> list = new List<InsertExpression>();

        public void Add(InsertExpression expression)
        {
            // Nulls are refused on entry, so any code that enumerates the list can use each item
            // without a null check.
            if (expression == null)
                throw new ArgumentNullException("expression", Messages.InsertList_MayNotContainNulls);
            this.list.Add(expression);
        }

        public int Count
        {
            get { return this.list.Count; }
        }

        public IEnumerator<InsertExpression> GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.list.GetEnumerator();
        }
    }
}
