// Stand-in for Oracle.DataAccess.Client.OracleParameterCollection (ODP.NET): an ordered list of parameters,
// found by position or by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
    public sealed class OracleParameterCollection : DbParameterCollection
    {
        private readonly List<OracleParameter> items = new List<OracleParameter>();

        public override int Count { get { return items.Count; } }
        public override object SyncRoot { get { return ((ICollection)items).SyncRoot; } }

        /// <summary>
        /// Only the DbParameterCollection form of Add exists here, and a value that is not an
        /// OracleParameter fails the cast. ODP.NET also has Add overloads that take a name, an
        /// OracleDbType, a value or a direction.
        /// </summary>
        public override int Add(object value)
        {
            items.Add((OracleParameter)value);
            return items.Count - 1;
        }

        public override void AddRange(Array values)
        {
            foreach (object value in values) Add(value);
        }

        public override void Clear() { items.Clear(); }
        public override bool Contains(object value) { return IndexOf(value) >= 0; }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public override int IndexOf(object value) { return items.IndexOf(value as OracleParameter); }
        public override int IndexOf(string parameterName) { return items.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { items.Insert(index, (OracleParameter)value); }
        public override void Remove(object value) { items.Remove((OracleParameter)value); }
        public override void RemoveAt(int index) { items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOfExisting(parameterName)); }
        protected override DbParameter GetParameter(int index) { return items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return items[IndexOfExisting(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { items[index] = (OracleParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOfExisting(parameterName)] = (OracleParameter)value; }

        private int IndexOfExisting(string parameterName)
        {
            int index = IndexOf(parameterName);
            if (index < 0) throw new IndexOutOfRangeException("No parameter named " + parameterName + ".");
            return index;
        }
    }
}
