/*
 * Keeps a typed list of entities tied to one table, rejecting nulls and, through the non-generic
 * IList members, objects that are not T. The explicit IList members first check the type with Cast
 * and then call the Collection<T> members, which pass through InsertItem or SetItem, where
 * CheckNotNull throws on null.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Globalization;

namespace RentaRel.Core
{
    /// <summary>
    /// A typed list of entities of one table. It takes no nulls; through its non-generic interface, only objects
    /// of type T.
    /// </summary>
    /// <typeparam name="T">The entity class.</typeparam>
    [Serializable]
    public class GenericEntityCollection<T> : Collection<T>, IEntityCollection, IList
        where T : IEntity
    {
        private readonly IDbTable table;

        /// <summary>
        /// Initializes an empty collection for entities of the table.
        /// </summary>
        public GenericEntityCollection(IDbTable table)
        {
            // The table is required because the IDbTable property returns it without a check.
            if (table == null)
                throw new ArgumentNullException("table");
            this.table = table;
        }

        public IDbTable IDbTable
        {
            get { return this.table; }
        }

        int IList.Add(object value)
        {
            this.Add(Cast(value));
            // Collection<T>.Add appends the item, so its index is Count - 1; for example, adding
            // to a list of three items returns 3.
            return this.Count - 1;
        }

        void IList.Insert(int index, object value)
        {
            this.Insert(index, Cast(value));
        }

        object IList.this[int index]
        {
            get { return this[index]; }
            // Reading needs no cast, while writing goes through Cast and then the null check in
            // SetItem.
            set { this[index] = Cast(value); }
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, CheckNotNull(item));
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, CheckNotNull(item));
        }

        private static T Cast(object value)
        {
            if (value != null && !(value is T))
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Messages.GenericEntityCollection_OnlyXOrDerivedClassesAreAllowed, typeof(T).FullName), "value");
            return (T)value;
        }

        private static T CheckNotNull(T item)
        {
            if (item == null)
                throw new ArgumentNullException("item", Messages.EntityCollection_NullsNotAllowed);
            return item;
        }
    }
}
