using System;
using System.Collections;
using System.Collections.Generic;

namespace RentaRel.Core
{
    /// <summary>
    /// The parameters of a command, in the order in which they are passed to it.
    /// </summary>
    [Serializable]
    public sealed class DbParameterCollection : IEnumerable<DbParameter>
    {
        private readonly List<DbParameter> list = new List<DbParameter>();

        public void Add(DbParameter parameter)
        {
            if (parameter == null)
                throw new ArgumentNullException("parameter", Messages.DbParameterCollection_ParamMayNotBeNull);
            this.list.Add(parameter);
        }

        public DbParameter this[int index]
        {
            get { return this.list[index]; }
        }

        public int Count
        {
            get { return this.list.Count; }
        }

        /// <summary>Whether the collection holds this very parameter.</summary>
        public bool Contains(DbParameter parameter)
        {
            return this.list.Contains(parameter);
        }

        /// <summary>Whether a parameter of the collection has the given name.</summary>
        public bool Contains(string parameterName)
        {
            return this.list.Exists(p => p.ParameterName == parameterName);
        }

        public IEnumerator<DbParameter> GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.list.GetEnumerator();
        }
    }
}
