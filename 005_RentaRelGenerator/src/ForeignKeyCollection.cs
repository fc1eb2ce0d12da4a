using System.Collections;
using System.Collections.Generic;

namespace RentaRel.Generator
{
	/// <summary>
	/// The foreign keys of a table, in the order they were added, found by position or by name.
	/// </summary>
	public sealed class ForeignKeyCollection : IEnumerable<ForeignKey>
	{
		private readonly List<ForeignKey> keys = new List<ForeignKey>();

		/// <summary>
		/// The key with the given name (case-sensitive), or null when there is none.
		/// </summary>
		public ForeignKey this[string name]
		{
			get { return keys.Find(fk => fk.Name == name); }
		}

		public ForeignKey this[int index]
		{
			get { return keys[index]; }
		}

		public int Count
		{
			get { return keys.Count; }
		}

		/// <summary>
		/// Adds the key and returns it, so a caller can fill its columns in one statement.
		/// </summary>
		public ForeignKey Add(ForeignKey foreignKey)
		{
			keys.Add(foreignKey);
			return foreignKey;
		}

		public IEnumerator<ForeignKey> GetEnumerator()
		{
			return keys.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
