// Stand-in for IBM.Data.DB2.DB2ParameterCollection (IBM's DB2 provider): an ordered list of parameters,
// found by position or by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace IBM.Data.DB2
{
    /// <summary>
    /// Parameters are kept in one list in the order added, names are matched case-sensitively with
    /// ==, and the first match wins when two share a name.
    /// </summary>
    public sealed class DB2ParameterCollection : DbParameterCollection
    {
        private readonly List<DB2Parameter> items = new List<DB2Parameter>();

        public override int Count { get { return items.Count; } }
        public override object SyncRoot { get { return ((ICollection)items).SyncRoot; } }

        public override int Add(object value)
        {
            items.Add((DB2Parameter)value);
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
        public override int IndexOf(object value) { return items.IndexOf(value as DB2Parameter); }
        public override int IndexOf(string parameterName) { return items.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { items.Insert(index, (DB2Parameter)value); }
        public override void Remove(object value) { items.Remove((DB2Parameter)value); }
        public override void RemoveAt(int index) { items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOfExisting(parameterName)); }
        protected override DbParameter GetParameter(int index) { return items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return items[IndexOfExisting(parameterName)]; }
        protected override void SetParameter(int index, DbParameter value) { items[index] = (DB2Parameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { items[IndexOfExisting(parameterName)] = (DB2Parameter)value; }

        private int IndexOfExisting(string parameterName)
        {
            int index = IndexOf(parameterName);
            if (index < 0) throw new IndexOutOfRangeException("No parameter named " + parameterName + ".");
            return index;
        }
    }
}
