using System;
using System.Collections.Generic;
using RentaRel.Core;

namespace RentaRel.Generator
{
	/// <summary>
	/// A foreign key read from a database: the child table's columns that reference the columns of
	/// a parent table, matched by position.
	/// </summary>
	public sealed class ForeignKey
	{
		private readonly List<string> childColumns = new List<string>();
		private readonly List<string> parentColumns = new List<string>();

		public ForeignKey(Table childTable, string parentTableName, string name)
		{
			ChildTable = childTable;
			ParentTableName = parentTableName;
			Name = name;
		}

		public string Name { get; private set; }

		public Table ChildTable { get; private set; }

		public string ParentTableName { get; private set; }

		/// <summary>
		/// Column names of the child table, in key order.
		/// </summary>
		public List<string> ChildColumns
		{
			get { return childColumns; }
		}

		/// <summary>
		/// Column names of the parent table, in the order of ChildColumns.
		/// </summary>
		public List<string> ParentColumns
		{
			get { return parentColumns; }
		}

		/// <summary>
		/// The child table's fields of this key, in key order; throws when a column is not among
		/// the table's fields.
		/// </summary>
		public TableField[] GetChildFkFields()
		{
			return GetFields(ChildTable, childColumns);
		}

		/// <summary>
		/// The key as a relation between the child table and its parent, which must be one of the
		/// child table's generated tables.
		/// </summary>
		public DbRelation ToDbRelation()
		{
			int parentIndex = ChildTable.IndexOfGeneratedTable(ParentTableName);
			if (parentIndex < 0)
				throw new InvalidOperationException("Foreign key " + Name + " references table " + ParentTableName + ", which is not generated.");
			Table parent = ChildTable.GeneratedTables[parentIndex];
			return new DbRelation(parent, GetFields(parent, parentColumns), ChildTable, GetChildFkFields(), null);
		}

		private TableField[] GetFields(Table table, List<string> columnNames)
		{
			TableField[] fields = new TableField[columnNames.Count];
			for (int i = 0; i < fields.Length; i++)
			{
				fields[i] = table.GetFieldByName(columnNames[i]);
				if (fields[i] == null)
					throw new InvalidOperationException("Foreign key " + Name + ": table " + table.TableName + " has no column " + columnNames[i] + ".");
			}
			return fields;
		}
	}
}
