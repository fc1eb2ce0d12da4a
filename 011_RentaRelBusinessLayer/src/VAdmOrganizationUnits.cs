using System;
using System.Data;
using System.Configuration;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
	#region Entity Class
	/// <summary>
	/// Represents a business entity with a strongly typed properties for accessing fields of the <see cref="VAdmOrganizationUnitsMeta">VAdmOrganizationUnits</see> table metadata.
	/// </summary> 
	[Serializable]
	class VAdmOrganizationUnitsEntity : EntityModelBase
	{
		#region Column Values
		private int? unitId;
		protected int? _UnitId
		{
			get
			{
				return this.unitId;
			}
			set
			{
				// Change tracking only moves an entity from Unchanged to Modified, and only when
				// the value really differs. Null against a value counts as a change, null against
				// null does not, so setting 5 over 5 leaves the state alone. Other states are
				// never touched here.
				if (EntityState == EntityState.Unchanged && 
					((value == null) != (unitId == null) ||
					(value != null && value.Value != unitId.Value)))
				{
					EntityState = EntityState.Modified;
				}
				this.unitId = value;
			}
		}
		private int? organizationId;
		protected int? _OrganizationId
		{
			get
			{
				return this.organizationId;
			}
			set
			{
				// Same rule as UnitId: only an Unchanged entity is flipped to Modified,
				// and only on a real change, including null against a value.
				if (EntityState == EntityState.Unchanged && 
					((value == null) != (organizationId == null) ||
					(value != null && value.Value != organizationId.Value)))
				{
					EntityState = EntityState.Modified;
				}
				this.organizationId = value;
			}
		}
		#endregion
		#region Constructors
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmOrganizationUnitsEntity">VAdmOrganizationUnitsEntity</see> class.
		/// </summary>
		public VAdmOrganizationUnitsEntity() : base(new VAdmOrganizationUnitsMeta())
		{
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmOrganizationUnitsEntity">VAdmOrganizationUnitsEntity</see> class.
		/// </summary>
		/// <param name="dbTable">Specifies that a clone of this table should be created and assigned to the EntityTable property. 
		/// The clone preserves the original alias.</param>
		public VAdmOrganizationUnitsEntity(VAdmOrganizationUnitsMeta dbTable) : base(dbTable)
		{
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmOrganizationUnitsEntity">VAdmOrganizationUnitsEntity</see> class.
		/// </summary>
		public VAdmOrganizationUnitsEntity(DataRow row) : base(new VAdmOrganizationUnitsMeta())
		{
			FromDataRow(row);
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmOrganizationUnitsEntity">VAdmOrganizationUnitsEntity</see> class.
		/// </summary>
		/// <param name="dbTable">Specifies that a clone of this table should be created and assigned to the EntityTable property. 
		/// The clone preserves the original alias.</param>
		public VAdmOrganizationUnitsEntity(VAdmOrganizationUnitsMeta dbTable, DataRow row) : base(dbTable)
		{
			FromDataRow(row);
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmOrganizationUnitsEntity">VAdmOrganizationUnitsEntity</see> class.
		/// </summary>
		public VAdmOrganizationUnitsEntity(VAdmOrganizationUnitsEntity existing) : base(existing.Table)
		{
			FromExistingEntity(existing);
		}
		
		/// <summary>
		/// Writes straight to the fields, skipping the setters, so the given entityState is kept as
		/// passed and not changed by the tracking rule.
		/// </summary>
		private VAdmOrganizationUnitsEntity(IDbTable table, EntityState entityState, 
			int? unitId, 
			int? organizationId)
			  : base(table, DbTableClass, entityState)
		{
			this.unitId = unitId;
			this.organizationId = organizationId;
		}
		#endregion
		#region Methods
		
		protected void Init(int? unitId, 
			int? organizationId)
		{
			// Goes through the setters, so on an Unchanged entity differing values flip it to
			// Modified.
			_UnitId = unitId;
			_OrganizationId = organizationId;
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
			value = TryGetColumnValue(row, "UnitId");
			_UnitId = value == DBNull.Value ? null : (int?)
				Convert.ToInt32(value);
			value = TryGetColumnValue(row, "OrganizationId");
			_OrganizationId = value == DBNull.Value ? null : (int?)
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
			fieldMeta = fieldMetaData.Columns.GetByPropertyName(Table.UnitId.PropertyName);
			// A field with no metadata is treated as DBNull and so loads null, unlike a missing
			// DataRow column, which throws in GetColumnValue.
			value = fieldMeta != null ? GetColumnValue(row, fieldMeta) : DBNull.Value;
			_UnitId = value == DBNull.Value ? null : (int?)
				Convert.ToInt32(value);
			fieldMeta = fieldMetaData.Columns.GetByPropertyName(Table.OrganizationId.PropertyName);
			value = fieldMeta != null ? GetColumnValue(row, fieldMeta) : DBNull.Value;
			_OrganizationId = value == DBNull.Value ? null : (int?)
				Convert.ToInt32(value);
			bool unchanged = row.RowState == DataRowState.Unchanged;
			if (unchanged)
				EntityState = EntityState.Unchanged;
		}
		public static explicit operator VAdmOrganizationUnitsEntity(DataRow row)
		{
			return new VAdmOrganizationUnitsEntity(row);
		}
		#endregion
		#region ToObjectArray/FromObjectArray
		public override object[] ToObjectArray()
		{
			// Order must match the column ordinals in CreateImmutableColumnProperties and
			// FromObjectArray: 0 is UnitId and 1 is OrganizationId.
			return new object[2]{
				(object) _UnitId,
				(object) _OrganizationId
			};
		}
		public override void FromObjectArray(object[] entityValues)
		{
			// Index 0 is UnitId and index 1 is OrganizationId, the same order ToObjectArray
			// writes. Only null maps to null here. DBNull is passed to Convert.ToInt32, which
			// throws InvalidCastException.
			_UnitId = entityValues[0] == null ? null :  (int?)Convert.ToInt32(entityValues[0]);
			_OrganizationId = entityValues[1] == null ? null :  (int?)Convert.ToInt32(entityValues[1]);
		}
		#endregion // ToObjectArray/FromObjectArray
		#region GetParent/SetParent
		/// <summary>
		/// Gets a parent <see cref="IEntity" /> entity given a foreign key relation definition.
		/// </summary>
		public override IEntity GetParent(DbRelation foreignKey)
		{
			throw new Exception("No foreign keys are defined in the VAdmOrganizationUnitsMeta class.");
		}
		/// <summary>
		/// Sets a parent <see cref="IEntity" /> entity given a foreign key relation definition.
		/// </summary>
		public override void SetParent(DbRelation foreignKey, IEntity entity)
		{
			throw new Exception("No foreign keys are defined in the VAdmOrganizationUnitsMeta class.");
		}
		#endregion // GetParent/SetParent
		#endregion // Methods
		#region Properties
		/// <summary>
		/// Gets the table metadata associated with the <see cref="VAdmOrganizationUnitsMeta">VAdmOrganizationUnits</see> table.
		/// </summary>
		public new VAdmOrganizationUnitsMeta Table
		{
			get
			{
				return (VAdmOrganizationUnitsMeta)_Table;
			}
		}
		
		/// <summary>
		/// Gets or sets the value of the '<see cref="VAdmOrganizationUnitsMeta.UnitId">UnitId</see>' column mapped to the 'UnitId' property of an entity.
		/// </summary>
		public virtual System.Int32 UnitId
		{
			get
			{
				int? data = _UnitId;
				// When null checks are disabled, an unset value reads as 0, so 0 cannot be told
				// apart from "not set".
				if (data == null)
				{
					if (NullCheckEnabled)
						throw new NoNullAllowedException("VAdmOrganizationUnitsEntity.get_UnitId: UnitId is not set yet.");
					else
						return 0;
				}
				return _UnitId.Value;
			}
			set
			{
				_UnitId = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the value of the '<see cref="VAdmOrganizationUnitsMeta.OrganizationId">OrganizationId</see>' column mapped to the 'OrganizationId' property of an entity.
		/// </summary>
		public virtual System.Int32 OrganizationId
		{
			get
			{
				int? data = _OrganizationId;
				// When null checks are disabled, an unset value reads as 0, so 0 cannot be told
				// apart from "not set".
				if (data == null)
				{
					if (NullCheckEnabled)
						throw new NoNullAllowedException("VAdmOrganizationUnitsEntity.get_OrganizationId: OrganizationId is not set yet.");
					else
						return 0;
				}
				return _OrganizationId.Value;
			}
			set
			{
				_OrganizationId = value;
			}
		}
		
		#endregion
		 // Properties
		#region Entity Initializers
		
		public static VAdmOrganizationUnitsEntity NewEntity(IDbTable table, EntityState entityState, object[] values)
		{
			// Direct unboxing to int: a null or DBNull value throws NullReferenceException or
			// InvalidCastException, and so does a boxed long or short. Use NewPartialEntity when a
			// value may be missing.
			return new VAdmOrganizationUnitsEntity(table, entityState, 				
				(int) values[0],  
				(int) values[1] );
		}
		public static VAdmOrganizationUnitsEntity NewPartialEntity(IDbTable table, EntityState entityState, object[] values)
		{
			return new VAdmOrganizationUnitsEntity(table, entityState, 				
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
		private static readonly System.Type DbTableClass = typeof(VAdmOrganizationUnitsMeta);
		#endregion // DbTable
	}
		#endregion // Entity Class
	#region Table Meta Class
	/// <summary>
	/// Provides metadata about the 'VAdmOrganizationUnits' table and allows accessing the data in this table using the Business Elements methods.
	/// </summary>
	[Serializable]
	sealed public class VAdmOrganizationUnitsMeta : SealedDbTable
	{
		#region DbTable Configuration
		private static readonly string[] SequenceNameOverrides;
		private static readonly bool?[] AutoIncrementOverrides;
		private static readonly string[] ColumnNames;
		private static readonly DbColumnConfiguration[] ImmutableColumnProperties;
		private static readonly DbTableConfiguration ImmutableTableProperties;
		static VAdmOrganizationUnitsMeta()
		{
			// Each array has one slot per column, indexed by ordinal: 0 is UnitId and 1 is
			// OrganizationId.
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
			SequenceNameOverrides[0] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmOrganizationUnits.UnitId.SequenceName"];
			// Any configured sequence name, even an empty string, turns auto-increment on. With no
			// setting, the slot stays null and not false.
			AutoIncrementOverrides[0] = SequenceNameOverrides[0] != null ? true : (bool?) null;
			SequenceNameOverrides[1] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmOrganizationUnits.OrganizationId.SequenceName"];
			AutoIncrementOverrides[1] = SequenceNameOverrides[1] != null ? true : (bool?) null;
		}
		/// <summary>
		/// Reads the column name overrides from the .config file.
		/// </summary>
		private static void ReadColumnNamesFromConfig()
		{
			// Without an override, the column keeps its property name.
			ColumnNames[0] = Catalog.GetColumnNameOverride("VAdmOrganizationUnits", "UnitId") ?? "UnitId";
			ColumnNames[1] = Catalog.GetColumnNameOverride("VAdmOrganizationUnits", "OrganizationId") ?? "OrganizationId";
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
					/* PropertyName			*/	"UnitId",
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
					/* PropertyName			*/	"OrganizationId",
					/* MinimumValue			*/	Int32.MinValue,
					/* MaximumValue			*/	Int32.MaxValue,
					/* IsAutoGenerated		*/	false,
					/* SequenceName			*/	SequenceNameOverrides[1])
			};
		}
		
		private static DbTableConfiguration CreateImmutableTableProperties()
		{
			return new DbTableConfiguration(
				/* TableName			*/	Catalog.GetTableNameOverride("VAdmOrganizationUnits") ?? "VAdmOrganizationUnits",
				/* Catalog				*/	new Catalog(),
				/* ColumnProperties		*/	ImmutableColumnProperties,
				/* PrimaryKeys			*/	new int[]{},
				/* PrimaryKeysAsString	*/	new string[0],
				true
			);
		}
		#endregion // DbTable Configuration
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmOrganizationUnitsMeta">VAdmOrganizationUnitsMeta</see> class.
		/// </summary>
		public VAdmOrganizationUnitsMeta() : base(ImmutableTableProperties, null, false)
		{
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmOrganizationUnitsMeta">VAdmOrganizationUnitsMeta</see> class.
		/// </summary>
		public VAdmOrganizationUnitsMeta(string alias) : base(ImmutableTableProperties, 
			alias, false)
		{
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmOrganizationUnitsMeta">VAdmOrganizationUnitsMeta</see> class.
		/// </summary>
		public VAdmOrganizationUnitsMeta(bool setPrefixedColumnAliases) : base(ImmutableTableProperties, 
			null, setPrefixedColumnAliases)
		{
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmOrganizationUnitsMeta">VAdmOrganizationUnitsMeta</see> class.
		/// </summary>
		public VAdmOrganizationUnitsMeta(string alias, bool setPrefixedColumnAliases) : base(ImmutableTableProperties, 
			alias, setPrefixedColumnAliases)
		{
		}
		protected override DbRelation[] CreateForeignKeys()
		{
			var fk = new DbRelation[0];
			return fk;
		}

		/// <summary>	
		/// Gets a new object of type <see cref="VAdmOrganizationUnitsEntity">VAdmOrganizationUnitsEntity</see> that can be associated with this table.
		/// </summary>
		public override IEntity NewEntity()
		{
			return new VAdmOrganizationUnitsEntity(this);
		}

		/// <summary>	
		/// Gets a new object of type <see cref="EntityReader&lt;VAdmOrganizationUnitsEntity&gt;">EntityReader&lt;VAdmOrganizationUnitsEntity&gt;</see> that can be used to read data into VAdmOrganizationUnitsEntity objects.
		/// </summary>
		public override IObjectReader NewEntityReader()
		{
			// The reader fills entities through NewEntity, which needs every value to be present
			// and boxed as int.
			return new EntityReader<VAdmOrganizationUnitsEntity>(VAdmOrganizationUnitsEntity.NewEntity);
		}

		/// <summary>
		/// Creates a clone of this <see cref="VAdmOrganizationUnitsMeta">VAdmOrganizationUnitsMeta</see> table using a specified alias.
		/// </summary>
		/// <param name="cloneAlias">The alias to apply to the cloned table. Can be null or empty reference.</param>
		/// <returns>A clone of this <see cref="VAdmOrganizationUnitsMeta">VAdmOrganizationUnitsMeta</see> table using a specified alias. If the  specified <paramref name="cloneAlias">alias</paramref> is null, the clone will have the same alias as the original object.</returns>
		public override IDbTable Clone(string cloneAlias)
		{
			// The new table is built from the shared static configuration, so nothing but the
			// alias carries over from this instance.
			return new VAdmOrganizationUnitsMeta(cloneAlias);
		}
		/// <summary>
		/// Creates a clone of this <see cref="VAdmOrganizationUnitsMeta">VAdmOrganizationUnitsMeta</see> table using a specified alias.
		/// </summary>
		/// <param name="cloneAlias">The alias to apply to the cloned table. Can be null or empty reference.</param>
		/// <returns>A clone of this <see cref="VAdmOrganizationUnitsMeta">VAdmOrganizationUnitsMeta</see> table using a specified alias. If the  specified <paramref name="cloneAlias">alias</paramref> is null, the clone will have the same alias as the original object.</returns>
		public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
		{
			return new VAdmOrganizationUnitsMeta(cloneAlias, setPrefixedAliases);
		}
		#region Table Fields
		/// <summary>
		/// Gets the metadata describing the 'UnitId' column.
		/// </summary>		
		public IDbColumn UnitId
		{
			get
			{
				return Columns[0];
			}
		}
		
		/// <summary>
		/// Gets the metadata describing the 'OrganizationId' column.
		/// </summary>		
		public IDbColumn OrganizationId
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
