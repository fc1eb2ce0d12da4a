/*
 * Keeps an ordered list of IDbColumn entries that callers can look up by position, alias, column
 * name or property name. Once MakeReadOnly has been called, Add throws, but nothing else changes.
 * Add skips any column whose alias is already present, so non-null aliases stay unique. Each name
 * lookup scans the list in insertion order, returns the first match, and returns null when the key
 * is null or nothing matches.
 */
using System.Collections;
using System.Collections.Generic;
using RentaRel.Core.ProviderComponents;


namespace RentaRel.Core
{	
	/// <summary>
	/// DbColumnCollection class.
	/// Stores named collection of members which complies with <code>IDbColumn</code> interface
	/// </summary>
	[System.Serializable]
	public sealed class DbColumnCollection : IEnumerable<IDbColumn>
	{
		public DbColumnCollection()
		{
            list = new List<IDbColumn>();
		}

        public DbColumnCollection(int capacity)
		{
            list = new List<IDbColumn>(capacity);
		}

        public IDbColumn this[int index]
        {
            get { return list[index]; }
        }

        public void MakeReadOnly()
        {
            IsReadOnly = true;
        }
        
        /// <summary>
        /// Add calls this before its null check, so a frozen collection throws
        /// InvalidOperationException even for a null column. MakeReadOnly has no inverse, so the
        /// freeze lasts for the life of the instance.
        /// </summary>
        void EnsureNotReadOnly()
        {
            if (IsReadOnly)
                throw new System.InvalidOperationException(Messages.DbColumnCollection_ErrorBecauseItsReadOnly);
        }

        public void Add(IDbColumn column)
        {            
            EnsureNotReadOnly();
            if (column == null)
                throw new System.ArgumentNullException("column", Messages.DbColumnCollection_ColumnMayNotBeNull);
            // GetByAlias returns null for a null alias, so columns without an alias are always
            // appended. A column whose alias is already present is dropped without an error.
            if (GetByAlias(column.Alias) == null)
                list.Add(column);
        }
        
        public IDbColumn GetAt(int index)
        {
            return list[index];
        }
        
        public IDbColumn GetByAlias(string alias)
        {
            if (alias == null) return null;
            // The first column whose alias matches is returned, so the earliest added column
            // shadows any later one.
            foreach (IDbColumn col in this)
                if (col.Alias == alias)
                    return col;
            return null;
        }
        
        public IDbColumn GetByColumnName(string name)
        {
            if (name == null) return null;
            foreach (IDbColumn col in this)
                if (col.ColumnName == name)
                    return col;
            return null;
        }
        
        public IDbColumn GetByPropertyName(string propertyName)
        {
            if (propertyName == null) return null;
            foreach (IDbColumn col in this)
                if (col.PropertyName == propertyName)
                    return col;
            return null;
        }

        public IDbColumn[] ToArray()
        {
            return list.ToArray();
        }

        /// <summary>
        /// This method has no null guard, so a null columnName matches the first column whose
        /// ColumnName is null. It returns -1 when no column matches, which is the index of the same
        /// column that GetByColumnName finds.
        /// </summary>
        public int IndexOf(string columnName)
        {
            for(int i=0; i<list.Count; i++)
                if (list[i].ColumnName == columnName)
                    return i;
            return -1;
        }

        public IEnumerator<IDbColumn> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return list.GetEnumerator();
        }

        public int Count { get { return list.Count; } }
        public bool IsReadOnly { get; private set; }

        List<IDbColumn> list;
    }	
}
