/*
 * Holds one database table or view for the code generator: its fields, its foreign keys, and the
 * array of all tables in the current generation run. Parent and child relationships are worked out
 * against that shared array by matching table names, and the results are cached on first use.
 * GeneratedTables must therefore be set before GetGeneratedFKs, GetChildTables or
 * GetChildRelations is called, and later changes to it are not seen by lists already cached.
 * TableField describes one column, with its names from a naming convention and its type
 * information from a type mapper. Table also implements IDbTable, but several of those members
 * throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RentaRel.Core;

namespace RentaRel.Generator
{
	public sealed class Table : IDbTable
	{
		/// <summary>
		/// A lookup delegate used to plug in a custom index-of-table function.
		/// </summary>
		public delegate TValue Getter<TKey, TValue>(TKey key);

		private string tableName;
		private TableField[] fields;
		private int numberOfPrimaryKeyFields;
		private Table[] generatedTables;
		private ForeignKeyCollection generatedFKs;
		/// <summary>
		/// When set, this replaces the default name search in IsTableGenerated(string).
		/// </summary>
		public Predicate<string> IsTableGeneratedAlgorithm;
		/// <summary>
		/// When set, this replaces the default linear search in IndexOfGeneratedTable.
		/// </summary>
		public Getter<string, int> IndexOfGeneratedTableAlgorithm;
		private string tableType = "table/view";
		/// <summary>
		/// Created with the table, so ForeignKeys is never null unless the collection is replaced.
		/// </summary>
		ForeignKeyCollection foreignKeys = new ForeignKeyCollection();
		private Table[] childTables;
		private ForeignKey[] childRelations;
		private DbRelation[] fkRelations;
		private DbRelation[] childRelationsToThisTable;
		private DbColumnCollection columns;
		private DbColumnCollection primaryKey;

		public Table(string tableName)
		{
			this.tableName = tableName;
		}

		/// <summary>
		/// Linear scan with exact, case-sensitive name comparison. Returns the first match, or null
		/// if there is none. Fields must have been assigned first.
		/// </summary>
		public TableField GetFieldByName(string columnName)
		{
			foreach (TableField field in fields)
			{
				if (field.ColumnName == columnName) return field;
			}
			return null;
		}

		public ForeignKeyCollection GetGeneratedFKs()
		{
			EnsureGeneratedFKsCollectionIsInitialized();
			return generatedFKs;
		}

		/// <summary>
		/// Keeps only the foreign keys whose parent table is part of this generation run. The
		/// result is built once and cached. The check uses a direct name search over
		/// generatedTables, not IsTableGeneratedAlgorithm.
		/// </summary>
		private void EnsureGeneratedFKsCollectionIsInitialized()
		{
			if (generatedFKs != null) return;
			generatedFKs = new ForeignKeyCollection();
			foreach (ForeignKey fk in foreignKeys)
			{
				if (IsTableGenerated(generatedTables, fk.ParentTableName))
					generatedFKs.Add(fk);
			}
		}

		private static bool IsTableGenerated(Table[] allGeneratedTables, string tableName)
		{
			foreach (Table table in allGeneratedTables)
			{
				if (table.TableName == tableName) return true;
			}
			return false;
		}

		public Table[] GeneratedTables
		{
			get { return generatedTables; }
			set { generatedTables = value; }
		}

		public TableField[] Fields
		{
			get { return fields; }
			set { fields = value; }
		}

		public int NumberOfPrimaryKeyFields
		{
			get { return numberOfPrimaryKeyFields; }
			set { numberOfPrimaryKeyFields = value; }
		}

		public string TableName
		{
			get { return tableName; }
		}

		public string TableType
		{
			get { return tableType; }
			set { tableType = value; }
		}

		public ForeignKeyCollection ForeignKeys
		{
			get { return foreignKeys; }
		}

		public bool IsView
		{
			get; set;
		}

		public bool IsTableGenerated(string tableName)
		{
			if (IsTableGeneratedAlgorithm != null) return IsTableGeneratedAlgorithm(tableName);
			return ExistsGeneratedTableWithSpecifiedTableName(tableName);
		}

		private bool ExistsGeneratedTableWithSpecifiedTableName(string tableName)
		{
			// Exact name match against every generated table. Returns false for an empty array.
			return Array.Exists(generatedTables, t => t.tableName == tableName);
		}

		private int GetIndexOfGeneratedTable(string tableName)
		{
			for (int i = 0; i < generatedTables.Length; i++)
			{
				if (generatedTables[i].tableName == tableName) return i;
			}
			// -1 signals that no generated table has that name.
			return -1;
		}

		public int IndexOfGeneratedTable(string tableName)
		{
			if (IndexOfGeneratedTableAlgorithm != null) return IndexOfGeneratedTableAlgorithm(tableName);
			return GetIndexOfGeneratedTable(tableName);
		}

		/// <summary>
		/// The result is cached on the first call, so tables added to GeneratedTables afterwards
		/// are not picked up.
		/// </summary>
		public Table[] GetChildTables()
		{
			if (childTables == null)
			{
				childTables = GetChildTables(this, generatedTables);
			}
			return childTables;
		}

		public ForeignKey[] GetChildRelations()
		{
			if (childRelations == null)
			{
				childRelations = GetChildRelations(this, generatedTables);
			}
			return childRelations;
		}

		/// <summary>
		/// For each child table, only the foreign keys that are part of the generated set and point
		/// back to this table are collected. A child with two foreign keys to this table
		/// contributes both.
		/// </summary>
		private static ForeignKey[] GetChildRelations(Table parent, Table[] allGeneratedTables)
		{
			List<ForeignKey> childRelations = new List<ForeignKey>();
			ForeignKeyCollection fks;
			foreach (Table table in parent.GetChildTables())
			{
				fks = table.GetGeneratedFKs();
				foreach (ForeignKey fk in fks)
				{
					if (fk.ParentTableName == parent.TableName) childRelations.Add(fk);
				}
			}
			return childRelations.ToArray();
		}

		/// <summary>
		/// Keeps the original order of allGeneratedTables. A table with a foreign key to itself is
		/// listed as its own child.
		/// </summary>
		private static Table[] GetChildTables(Table parent, Table[] allGeneratedTables)
		{
			string parentTableName = parent.TableName;
			List<Table> childTables = new List<Table>();

			foreach (Table child in allGeneratedTables)
			{
				if (IsChild(parentTableName, child))
				{
					childTables.Add(child);
				}
			}

			return childTables.ToArray();
		}

		/// <summary>
		/// A table counts as a child if any of its foreign keys, generated or not, names this
		/// parent.
		/// </summary>
		private static bool IsChild(string parentTableName, Table potentialChild)
		{
			foreach (ForeignKey fk in potentialChild.ForeignKeys)
			{
				if (fk.ParentTableName == parentTableName)
					return true;
			}
			return false;
		}

		#region IDbTable Members

		ICatalog IDbTable.Catalog
		{
			get { throw new NotSupportedException(); }
		}

		IEntity IDbTable.NewEntity()
		{
			throw new NotSupportedException();
		}

		IObjectReader IDbTable.NewEntityReader()
		{
			throw new NotSupportedException();
		}

		public IDbTable Clone(string cloneAlias)
		{
			throw new NotSupportedException();
		}

		IDbTable IDbTable.Clone(string cloneAlias, bool setPrefixedAliases)
		{
			throw new NotSupportedException();
		}

		string[] IDbTable.ParentEntityProperties
		{
			get { throw new NotSupportedException(); }
		}

		string IDbTable.GetParentProperty(DbRelation fk, IDbColumn parentColumn)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Each foreign key is converted once and the array is cached. An empty collection returns
		/// a new, uncached empty array on each read.
		/// </summary>
		DbRelation[] IDbTable.ForeignKeys
		{
			get
			{
				if (ForeignKeys == null) return null;
				if (ForeignKeys.Count == 0) return new DbRelation[0];
				if (fkRelations == null)
				{
					fkRelations = new DbRelation[ForeignKeys.Count];
					for (int i = 0; i < fkRelations.Length; i++)
					{
						fkRelations[i] = ForeignKeys[i].ToDbRelation();
					}
				}
				return fkRelations;
			}
		}

		IDbTable[] IDbTable.GetChildTables()
		{
			return GetChildTables();
		}

		/// <summary>
		/// This wraps GetChildRelations, so it relies on the same caching and on GeneratedTables
		/// having been set.
		/// </summary>
		DbRelation[] IDbTable.GetChildRelations()
		{
			if (childRelationsToThisTable == null)
			{
				ForeignKey[] constraintsToThisTable = GetChildRelations();
				childRelationsToThisTable = new DbRelation[constraintsToThisTable.Length];
				for (int i = 0; i < childRelationsToThisTable.Length; i++)
				{
					childRelationsToThisTable[i] = constraintsToThisTable[i].ToDbRelation();
				}
			}
			return childRelationsToThisTable;
		}

		public string Alias
		{
			get { return TableName; }
		}

		/// <summary>
		/// Built lazily from Fields in field order and then cached. Fields being null gives null,
		/// and no fields gives a new empty collection.
		/// </summary>
		public DbColumnCollection Columns
		{
			get
			{
				if (this.Fields == null) return null;
				if (this.Fields.Length == 0) return new DbColumnCollection();
				if (columns == null)
				{
					columns = new DbColumnCollection(this.Fields.Length);
					foreach (TableField column in this.Fields)
					{
						columns.Add(column);
					}
				}
				return columns;
			}
		}

		/// <summary>
		/// Filters Columns by IsPrimaryKeyPart once and caches the result. It is computed
		/// separately from NumberOfPrimaryKeyFields, which is set from outside.
		/// </summary>
		public DbColumnCollection PrimaryKey
		{
			get
			{
				if (primaryKey == null)
				{
					primaryKey = new DbColumnCollection();
					foreach (IDbColumn column in this.Columns)
					{
						if (column.IsPrimaryKeyPart)
						{
							primaryKey.Add(column);
						}
					}
				}
				return primaryKey;
			}
		}

		public bool ColumnAliasesArePrefixed
		{
			get { return false; }
		}

		public IDbColumnConfiguration GetColumnConfiguration(int index)
		{
			return null;
		}

		public IDbColumnConfiguration GetColumnConfiguration(string columnName)
		{
			return null;
		}

		public IPropertyCollection<string> ExtendedProperties
		{
			get { return null; }
		}

		#endregion

		#region IDbTable Members

		/// <summary>
		/// Alias is the table name, so two tables match when their names are equal.
		/// </summary>
		public bool HasEqualAliasAndNameAs(IDbTable otherTable)
		{
			return Alias == otherTable.Alias;
		}

		#endregion
	}

	public sealed class TableField : IDbColumn
	{
		/// <summary>
		/// Names are always derived from the column name. Types is created only when both the
		/// native type and the mapper are given, otherwise it stays null.
		/// </summary>
		public TableField(Table table, string columnName, IClassItemNamingConvention nameTemplate,
			string nativeDbType, ITypeMapper typeTemplate,
			int precision, int scale, bool isNullable,
			int indexInParentTable, bool autoIncrement, string dbDefaultValue,
			int maxLength,
			bool isPrimaryKeyPart, bool isForeignKeyPart, bool isUniqueConstraintPart,
			bool isAutoGenerated, string sequenceName)
		{
			this.Table = table;
			this.ColumnName = columnName;
			this.Precision = precision;
			this.Scale = scale;
			this.Names = new ClassItemNames(this.ColumnName, nameTemplate);

			if (nativeDbType != null && typeTemplate != null)
			{
				this.Types = new TypeInfo(nativeDbType, typeTemplate, precision, scale);
			}

			this.IsNullable = isNullable;
			this.Index = indexInParentTable;
			this.AutoIncrement = autoIncrement;
			this.DbDefaultValue = dbDefaultValue;
			this.Length = maxLength;
			this.IsPrimaryKeyPart = isPrimaryKeyPart;
			this.IsForeignKeyPart = isForeignKeyPart;
			this.IsUniqueConstraintPart = isUniqueConstraintPart;
			this.IsAutoGenerated = isAutoGenerated;
			this.SequenceName = sequenceName;
			this.ExtendedProperties = null;
		}

		public Table Table { get; private set; }

		public TypeInfo Types { get; private set; }

		public ClassItemNames Names { get; private set; }

		public string ColumnName { get; private set; }

		public int Index { get; private set; }

		public string DbDefaultValue { get; private set; }

		public bool IsForeignKeyPart { get; set; }

		public int Precision { get; private set; }

		public int Scale { get; private set; }

		private int length;
		public int Length
		{
			// Reports the stored length only for variable-length native types, and 0 for every
			// other type.
			get
			{
				if (Types.IsVariableLengthNativeType)
					return length;
				else
					return 0;
            }
            private set
            {
                length = value;
            }
        }

		public string NativeDbTypeWithLength
		{
			get { return Types.NativeDbTypeWithLength(length); }
		}

		public bool IsMaxType
		{
			get
			{
				// True when the reported length is negative, which can happen only for a
				// variable-length type given a negative maxLength.
				return Length < 0;
			}
		}

		object IDbColumn.DefaultValue
		{
			get { return null; }
		}

		object IDbColumn.MinValue
		{
			get { return null; }
		}

		object IDbColumn.MaxValue
		{
			get { return null; }
		}

		string IDbColumn.GetPrefixedAlias()
        {
            throw new NotSupportedException();
        }

        IDbTable IDbColumn.Table
        {
			get { return this.Table; }
			// The table can be assigned only once. The cast throws InvalidCastException for an
			// IDbTable that is not a Table.
			set
			{
				if (this.Table != null) throw new InvalidOperationException("Table is already set.");
				this.Table = (Table)value;
			}
		}

        private DbType? dbType;
        public DbType DbType
        {
            get
            {
                if (!dbType.HasValue)
                {
                    // Parses the mapper's DbType name into the System.Data.DbType enum and caches
                    // the result. A name that is not a member makes Enum.Parse throw
                    // ArgumentException.
                    dbType = (DbType)Enum.Parse(typeof(DbType), this.Types.DbType);
                }
                return dbType.Value;
            }
        }

        public string FullName
        {
            get
            {
                if (this.Table == null) return ColumnName;
                // Qualified with the table name when a table is set. For example, table "Orders"
                // and column "Id" give "Orders.Id".
                return this.Table.TableName + '.' +this.ColumnName;
            }
		}

		public string Alias
		{
			get { return this.ColumnName; }
		}

		public string Prefix
		{
			get { return null; }
		}

		public Type DataType
		{
			get { return this.Types.DataType; }
		}

		public int MaxLengthIfText
		{
			get { return this.Length; }
		}

		public int Ordinal
		{
			get { return this.Index; }
		}

		public string PropertyName
		{
			// The property name is the naming convention's public-member form of the column name.
			get { return Names.PublicMember; }
		}

		public string SequenceName { get; private set; }

		public IPropertyCollection<string> ExtendedProperties { get; private set; }

		public bool IsNullable { get; private set; }

		public bool AutoIncrement { get; private set; }

		public bool IsPrimaryKeyPart { get; private set; }

		public bool IsUniqueConstraintPart { get; private set; }

		public bool IsAutoGenerated { get; private set; }		
	}
}
