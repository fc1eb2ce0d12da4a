using System;
using System.Collections;
using System.Collections.Generic;

namespace RentaRel.Core
{
    /// <summary>
    /// The SET list of an UPDATE statement.
    /// </summary>
    [Serializable]
    public sealed class UpdateList : IEnumerable<UpdateExpression>
    {
        private readonly List<UpdateExpression> list = new List<UpdateExpression>();

        public UpdateList()
        {
        }

        /// <summary>Creates a list that sets one column.</summary>
        public UpdateList(IDbColumn column, object value)
        {
            this.Add(column, value);
        }

        /// <summary>
        /// Sets the column to the value: a column, parameter or function, or any other value (null sets NULL).
        /// </summary>
        public void Add(IDbColumn column, object value)
        {
            if (column == null)
                throw new ArgumentNullException("column", Messages.UpdateList_ColMayNotBeNull);
            this.list.Add(new UpdateExpression(column, value));
        }

        public int Count
        {
            get { return this.list.Count; }
        }

        public IEnumerator<UpdateExpression> GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.list.GetEnumerator();
        }
    }
}
