using System;
using System.Data;
using System.Configuration;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
	#region Entity Class
	/// <summary>
	/// Represents a business entity with a strongly typed properties for accessing fields of the <see cref="VAdmUserPrivilegesMeta">VAdmUserPrivileges</see> table metadata.
	/// </summary> 
	[Serializable]
	class VAdmUserPrivilegesEntity : EntityModelBase
	{
		#region Column Values
		private int? userId;
		protected int? _UserId
		{
			get
			{
				return this.userId;
			}
			set
			{
				// Change tracking only moves an entity from Unchanged to Modified, and only when
				// the value really differs. Null against a value counts as a change, null against
				// null does not, so setting 5 over 5 leaves the state alone. Other states are
				// never touched here.
				if (EntityState == EntityState.Unchanged && 
					((value == null) != (userId == null) ||
					(value != null && value.Value != userId.Value)))
				{
					EntityState = EntityState.Modified;
				}
				this.userId = value;
			}
		}
		private int? functionId;
		protected int? _FunctionId
		{
			get
			{
				return this.functionId;
			}
			set
			{
				// Same rule as UserId: only an Unchanged entity is flipped to Modified,
				// and only on a real change, including null against a value.
				if (EntityState == EntityState.Unchanged && 
					((value == null) != (functionId == null) ||
					(value != null && value.Value != functionId.Value)))
				{
					EntityState = EntityState.Modified;
				}
				this.functionId = value;
			}
		}
		#endregion
		#region Constructors
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmUserPrivilegesEntity">VAdmUserPrivilegesEntity</see> class.
		/// </summary>
		public VAdmUserPrivilegesEntity() : base(new VAdmUserPrivilegesMeta())
		{
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmUserPrivilegesEntity">VAdmUserPrivilegesEntity</see> class.
		/// </summary>
		/// <param name="dbTable">Specifies that a clone of this table should be created and assigned to the EntityTable property. 
		/// The clone preserves the original alias.</param>
		public VAdmUserPrivilegesEntity(VAdmUserPrivilegesMeta dbTable) : base(dbTable)
		{
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmUserPrivilegesEntity">VAdmUserPrivilegesEntity</see> class.
		/// </summary>
		public VAdmUserPrivilegesEntity(DataRow row) : base(new VAdmUserPrivilegesMeta())
		{
			FromDataRow(row);
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmUserPrivilegesEntity">VAdmUserPrivilegesEntity</see> class.
		/// </summary>
		/// <param name="dbTable">Specifies that a clone of this table should be created and assigned to the EntityTable property. 
		/// The clone preserves the original alias.</param>
		public VAdmUserPrivilegesEntity(VAdmUserPrivilegesMeta dbTable, DataRow row) : base(dbTable)
		{
			FromDataRow(row);
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmUserPrivilegesEntity">VAdmUserPrivilegesEntity</see> class.
		/// </summary>
		public VAdmUserPrivilegesEntity(VAdmUserPrivilegesEntity existing) : base(existing.Table)
		{
			FromExistingEntity(existing);
		}
		
		/// <summary>
		/// Writes straight to the fields, skipping the setters, so the given entityState is kept as
		/// passed and not changed by the tracking rule.
		/// </summary>
		private VAdmUserPrivilegesEntity(IDbTable table, EntityState entityState, 
			int? userId, 
			int? functionId)
			  : base(table, DbTableClass, entityState)
		{
			this.userId = userId;
			this.functionId = functionId;
		}
		#endregion
		#region Methods
		
		protected void Init(int? userId, 
			int? functionId)
		{
			// Goes through the setters, so on an Unchanged entity differing values flip it to
			// Modified.
			_UserId = userId;
			_FunctionId = functionId;
		}
		
		#region Primary Key Methods
		/// <summary>
		/// The view has no primary key, matching the empty PrimaryKeys list in the table
		/// configuration.
		/// </summary>
		public override object[] GetPrimaryKeyValue()
		{
			return null;
		}
		#endregion // Primary Key Methods
		#region FromDataRow
		public override void FromDataRow(DataRow row)
		{
			object value;
			// A missing column comes back as DBNull, so it loads null here, as a DBNull cell does.
			value = TryGetColumnValue(row, "UserId");
			_UserId = value == DBNull.Value ? null : (int?)
				Convert.ToInt32(value);
			value = TryGetColumnValue(row, "FunctionId");
			_FunctionId = value == DBNull.Value ? null : (int?)
				Convert.ToInt32(value);
			// Only a row still in DataRowState.Unchanged marks the entity Unchanged, undoing the
			// Modified flag the setters above may have raised. Rows that are Added, Modified or
			// Deleted leave the entity in whatever state the setters left it.
			bool unchanged = row.RowState == DataRowState.Unchanged;
			if (unchanged)
				EntityState = EntityState.Unchanged;
		}
		private static object TryGetColumnValue(DataRow row, string columnName)
		{
			// The lookup uses the fixed property name, not ColumnNames, so a configured column
			// name override is not seen by this overload.
			int ordinal = row.Table.Columns.IndexOf(columnName);			
			if (ordinal < 0)
				return DBNull.Value;
			return row[ordinal];
		}
		private static object GetColumnValue(DataRow row, IDbColumn column)
		{
			// The alias is tried before the column name, so tables built with prefixed aliases
			// still resolve. A column with neither name throws rather than loading a default.
			int ordinal = row.Table.Columns.IndexOf(column.Alias);
			if (ordinal < 0)
				ordinal = row.Table.Columns.IndexOf(column.ColumnName);
			if (ordinal < 0)
				throw new ArgumentException("DataTable doesn't contain the specified column (" + column.ColumnName + ").");
			return row[ordinal];
		}
		public override void FromDataRow(DataRow row, IDbTable fieldMetaData)
		{
			IDbColumn fieldMeta;
			object value;
			fieldMeta = fieldMetaData.Columns.GetByPropertyName(Table.UserId.PropertyName);
			// A field with no metadata is treated as DBNull and so loads null, unlike a missing
			// DataRow column, which throws in GetColumnValue.
			value = fieldMeta != null ? GetColumnValue(row, fieldMeta) : DBNull.Value;
			_UserId = value == DBNull.Value ? null : (int?)
				Convert.ToInt32(value);
			fieldMeta = fieldMetaData.Columns.GetByPropertyName(Table.FunctionId.PropertyName);
			value = fieldMeta != null ? GetColumnValue(row, fieldMeta) : DBNull.Value;
			_FunctionId = value == DBNull.Value ? null : (int?)
				Convert.ToInt32(value);
			bool unchanged = row.RowState == DataRowState.Unchanged;
			if (unchanged)
				EntityState = EntityState.Unchanged;
		}
		public static explicit operator VAdmUserPrivilegesEntity(DataRow row)
		{
			return new VAdmUserPrivilegesEntity(row);
		}
		#endregion
		#region ToObjectArray/FromObjectArray
		public override object[] ToObjectArray()
		{
			// Order must match the column ordinals in CreateImmutableColumnProperties and
			// FromObjectArray: 0 is UserId and 1 is FunctionId.
			return new object[2]{
				(object) _UserId,
				(object) _FunctionId
			};
		}
		public override void FromObjectArray(object[] entityValues)
		{
			// Index 0 is UserId and index 1 is FunctionId, the same order ToObjectArray
			// writes. Only null maps to null here. DBNull is passed to Convert.ToInt32, which
			// throws InvalidCastException.
			_UserId = entityValues[0] == null ? null :  (int?)Convert.ToInt32(entityValues[0]);
			_FunctionId = entityValues[1] == null ? null :  (int?)Convert.ToInt32(entityValues[1]);
		}
		#endregion // ToObjectArray/FromObjectArray
		#region GetParent/SetParent
		/// <summary>
		/// Gets a parent <see cref="IEntity" /> entity given a foreign key relation definition.
		/// </summary>
		public override IEntity GetParent(DbRelation foreignKey)
		{
			throw new Exception("No foreign keys are defined in the VAdmUserPrivilegesMeta class.");
		}
		/// <summary>
		/// Sets a parent <see cref="IEntity" /> entity given a foreign key relation definition.
		/// </summary>
		public override void SetParent(DbRelation foreignKey, IEntity entity)
		{
			throw new Exception("No foreign keys are defined in the VAdmUserPrivilegesMeta class.");
		}
		#endregion // GetParent/SetParent
		#endregion // Methods
		#region Properties
		/// <summary>
		/// Gets the table metadata associated with the <see cref="VAdmUserPrivilegesMeta">VAdmUserPrivileges</see> table.
		/// </summary>
		public new VAdmUserPrivilegesMeta Table
		{
			get
			{
				return (VAdmUserPrivilegesMeta)_Table;
			}
		}
		
		/// <summary>
		/// Gets or sets the value of the '<see cref="VAdmUserPrivilegesMeta.UserId">UserId</see>' column mapped to the 'UserId' property of an entity.
		/// </summary>
		public virtual System.Int32 UserId
		{
			get
			{
				int? data = _UserId;
				// When null checks are disabled, an unset value reads as 0, so 0 cannot be told
				// apart from "not set".
				if (data == null)
				{
					if (NullCheckEnabled)
						throw new NoNullAllowedException("VAdmUserPrivilegesEntity.get_UserId: UserId is not set yet.");
					else
						return 0;
				}
				return _UserId.Value;
			}
			set
			{
				_UserId = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the value of the '<see cref="VAdmUserPrivilegesMeta.FunctionId">FunctionId</see>' column mapped to the 'FunctionId' property of an entity.
		/// </summary>
		public virtual System.Int32 FunctionId
		{
			get
			{
				int? data = _FunctionId;
				// When null checks are disabled, an unset value reads as 0, so 0 cannot be told
				// apart from "not set".
				if (data == null)
				{
					if (NullCheckEnabled)
						throw new NoNullAllowedException("VAdmUserPrivilegesEntity.get_FunctionId: FunctionId is not set yet.");
					else
						return 0;
				}
				return _FunctionId.Value;
			}
			set
			{
				_FunctionId = value;
			}
		}
		
		#endregion
		 // Properties
		#region Entity Initializers
		
		public static VAdmUserPrivilegesEntity NewEntity(IDbTable table, EntityState entityState, object[] values)
		{
			// Direct unboxing to int: a null or DBNull value throws NullReferenceException or
			// InvalidCastException, and so does a boxed long or short. Use NewPartialEntity when a
			// value may be missing.
			return new VAdmUserPrivilegesEntity(table, entityState, 				
				(int) values[0],  
				(int) values[1] );
		}
		public static VAdmUserPrivilegesEntity NewPartialEntity(IDbTable table, EntityState entityState, object[] values)
		{
			return new VAdmUserPrivilegesEntity(table, entityState, 				
				CastTo<int>(values[0]), 
				CastTo<int>(values[1]) );
		}
		/// <summary>
		/// Unboxing needs the exact boxed type: a boxed long passed as T = int throws
		/// InvalidCastException. Null and DBNull both give null.
		/// </summary>
		private static T? CastTo<T>(object val) where T : struct
		{
			if (IsNull(val))
				return null;
			else
				return (T) val;
		}
		private static bool IsNull(object val)
		{
			return val == DBNull.Value || val == null;
		}
		private static object ReplaceDbNull(object dbValue)
		{
			return dbValue == DBNull.Value ? null : dbValue;
		}
		#endregion // Entity Initializers
		#region DbTable
		private static readonly System.Type DbTableClass = typeof(VAdmUserPrivilegesMeta);
		#endregion // DbTable
	}
		#endregion // Entity Class
	#region Table Meta Class
	/// <summary>
	/// Provides metadata about the 'VAdmUserPrivileges' table and allows accessing the data in this table using the Business Elements methods.
	/// </summary>
	[Serializable]
	sealed public class VAdmUserPrivilegesMeta : SealedDbTable
	{
		#region DbTable Configuration
		private static readonly string[] SequenceNameOverrides;
		private static readonly bool?[] AutoIncrementOverrides;
		private static readonly string[] ColumnNames;
		private static readonly DbColumnConfiguration[] ImmutableColumnProperties;
		private static readonly DbTableConfiguration ImmutableTableProperties;
		static VAdmUserPrivilegesMeta()
		{
			// Each array has one slot per column, indexed by ordinal: 0 is UserId and 1 is
			// FunctionId.
			SequenceNameOverrides = new string[2];
			AutoIncrementOverrides = new bool?[2];
			ColumnNames = new string[2];
			// try to read sequence name overrides from the .config file
			ReadSequenceOverrideFromConfig();
			// try to read column name overrides from the .config file
			ReadColumnNamesFromConfig();
			// These must run after both config reads, because the column and table configurations
			// copy the override arrays as they stand at this point.
			ImmutableColumnProperties = CreateImmutableColumnProperties();
			ImmutableTableProperties = CreateImmutableTableProperties();
		}
		/// <summary>
		/// Reads the sequence name overrides.
		/// </summary>
		private static void ReadSequenceOverrideFromConfig()
		{
			SequenceNameOverrides[0] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmUserPrivileges.UserId.SequenceName"];
			// Any configured sequence name, even an empty string, turns auto-increment on. With no
			// setting, the slot stays null and not false.
			AutoIncrementOverrides[0] = SequenceNameOverrides[0] != null ? true : (bool?) null;
			SequenceNameOverrides[1] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmUserPrivileges.FunctionId.SequenceName"];
			AutoIncrementOverrides[1] = SequenceNameOverrides[1] != null ? true : (bool?) null;
		}
		/// <summary>
		/// Reads the column name overrides from the .config file.
		/// </summary>
		private static void ReadColumnNamesFromConfig()
		{
			// Without an override, the column keeps its property name.
			ColumnNames[0] = Catalog.GetColumnNameOverride("VAdmUserPrivileges", "UserId") ?? "UserId";
			ColumnNames[1] = Catalog.GetColumnNameOverride("VAdmUserPrivileges", "FunctionId") ?? "FunctionId";
		}
		
		private static DbColumnConfiguration[] CreateImmutableColumnProperties()
		{
			return new DbColumnConfiguration[2]{
				new DbColumnConfiguration(
					/* ColumnName			*/	ColumnNames[0],
					/* DbType				*/	DbType.Int32,
					/* DataType				*/	typeof(Int32),
					/* Nullable				*/	false,
					/* Ordinal				*/	0,
					/* AutoIncrement		*/	AutoIncrementOverrides[0] == true,
					/* DefaultValue			*/	null,
					/* MaxLength			*/	0,
					/* IsPrimaryKeyPart		*/	false,
					/* IsForeignKeyPart		*/	false,
					/* IsUnique				*/	false,
					/* PropertyName			*/	"UserId",
					/* MinimumValue			*/	Int32.MinValue,
					/* MaximumValue			*/	Int32.MaxValue,
					/* IsAutoGenerated		*/	false,
					/* SequenceName			*/	SequenceNameOverrides[0]),
				new DbColumnConfiguration(
					/* ColumnName			*/	ColumnNames[1],
					/* DbType				*/	DbType.Int32,
					/* DataType				*/	typeof(Int32),
					/* Nullable				*/	false,
					/* Ordinal				*/	1,
					/* AutoIncrement		*/	AutoIncrementOverrides[1] == true,
					/* DefaultValue			*/	null,
					/* MaxLength			*/	0,
					/* IsPrimaryKeyPart		*/	false,
					/* IsForeignKeyPart		*/	false,
					/* IsUnique				*/	false,
					/* PropertyName			*/	"FunctionId",
					/* MinimumValue			*/	Int32.MinValue,
					/* MaximumValue			*/	Int32.MaxValue,
					/* IsAutoGenerated		*/	false,
					/* SequenceName			*/	SequenceNameOverrides[1])
			};
		}
		
		private static DbTableConfiguration CreateImmutableTableProperties()
		{
			return new DbTableConfiguration(
				/* TableName			*/	Catalog.GetTableNameOverride("VAdmUserPrivileges") ?? "VAdmUserPrivileges",
				/* Catalog				*/	new Catalog(),
				/* ColumnProperties		*/	ImmutableColumnProperties,
				/* PrimaryKeys			*/	new int[]{},
				/* PrimaryKeysAsString	*/	new string[0],
				true
			);
		}
		#endregion // DbTable Configuration
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmUserPrivilegesMeta">VAdmUserPrivilegesMeta</see> class.
		/// </summary>
		public VAdmUserPrivilegesMeta() : base(ImmutableTableProperties, null, false)
		{
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmUserPrivilegesMeta">VAdmUserPrivilegesMeta</see> class.
		/// </summary>
		public VAdmUserPrivilegesMeta(string alias) : base(ImmutableTableProperties, 
			alias, false)
		{
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmUserPrivilegesMeta">VAdmUserPrivilegesMeta</see> class.
		/// </summary>
		public VAdmUserPrivilegesMeta(bool setPrefixedColumnAliases) : base(ImmutableTableProperties, 
			null, setPrefixedColumnAliases)
		{
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmUserPrivilegesMeta">VAdmUserPrivilegesMeta</see> class.
		/// </summary>
		public VAdmUserPrivilegesMeta(string alias, bool setPrefixedColumnAliases) : base(ImmutableTableProperties, 
			alias, setPrefixedColumnAliases)
		{
		}
		protected override DbRelation[] CreateForeignKeys()
		{
			var fk = new DbRelation[0];
			return fk;
		}

		/// <summary>	
		/// Gets a new object of type <see cref="VAdmUserPrivilegesEntity">VAdmUserPrivilegesEntity</see> that can be associated with this table.
		/// </summary>
		public override IEntity NewEntity()
		{
			return new VAdmUserPrivilegesEntity(this);
		}

		/// <summary>	
		/// Gets a new object of type <see cref="EntityReader&lt;VAdmUserPrivilegesEntity&gt;">EntityReader&lt;VAdmUserPrivilegesEntity&gt;</see> that can be used to read data into VAdmUserPrivilegesEntity objects.
		/// </summary>
		public override IObjectReader NewEntityReader()
		{
			// The reader fills entities through NewEntity, which needs every value to be present
			// and boxed as int.
			return new EntityReader<VAdmUserPrivilegesEntity>(VAdmUserPrivilegesEntity.NewEntity);
		}

		/// <summary>
		/// Creates a clone of this <see cref="VAdmUserPrivilegesMeta">VAdmUserPrivilegesMeta</see> table using a specified alias.
		/// </summary>
		/// <param name="cloneAlias">The alias to apply to the cloned table. Can be null or empty reference.</param>
		/// <returns>A clone of this <see cref="VAdmUserPrivilegesMeta">VAdmUserPrivilegesMeta</see> table using a specified alias. If the  specified <paramref name="cloneAlias">alias</paramref> is null, the clone will have the same alias as the original object.</returns>
		public override IDbTable Clone(string cloneAlias)
		{
			// The new table is built from the shared static configuration, so nothing but the
			// alias carries over from this instance.
			return new VAdmUserPrivilegesMeta(cloneAlias);
		}
		/// <summary>
		/// Creates a clone of this <see cref="VAdmUserPrivilegesMeta">VAdmUserPrivilegesMeta</see> table using a specified alias.
		/// </summary>
		/// <param name="cloneAlias">The alias to apply to the cloned table. Can be null or empty reference.</param>
		/// <returns>A clone of this <see cref="VAdmUserPrivilegesMeta">VAdmUserPrivilegesMeta</see> table using a specified alias. If the  specified <paramref name="cloneAlias">alias</paramref> is null, the clone will have the same alias as the original object.</returns>
		public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
		{
			return new VAdmUserPrivilegesMeta(cloneAlias, setPrefixedAliases);
		}
		#region Table Fields
		/// <summary>
		/// Gets the metadata describing the 'UserId' column.
		/// </summary>		
		public IDbColumn UserId
		{
			get
			{
				return Columns[0];
			}
		}
		
		/// <summary>
		/// Gets the metadata describing the 'FunctionId' column.
		/// </summary>		
		public IDbColumn FunctionId
		{
			get
			{
				return Columns[1];
			}
		}
		#endregion // Table Fields
		#region GetChildTables/GetChildRelations
		
		public override IDbTable[] GetChildTables()
		{
			return new IDbTable[0];
		}
		
		public override DbRelation[] GetChildRelations()
		{
			return new DbRelation[0];
		}
		#endregion // GetChildTables/GetChildRelations
	}
	#endregion // Table Meta Class
}
