using System;
using System.Data;
using System.Configuration;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
	#region Entity Class
	/// <summary>
	/// Represents a business entity with a strongly typed properties for accessing fields of the <see cref="VAdmOrganizationTeamsMeta">VAdmOrganizationTeams</see> table metadata.
	/// </summary> 
	[Serializable]
	class VAdmOrganizationTeamsEntity : EntityModelBase
	{
		#region Column Values
		private int? organizationId;
		protected int? _OrganizationId
		{
			get
			{
				return this.organizationId;
			}
			set
			{
				// Change tracking only moves an entity from Unchanged to Modified, and only when
				// the value really differs. Null against a value counts as a change, null against
				// null does not, so setting 5 over 5 leaves the state alone. Other states are
				// never touched here.
				if (EntityState == EntityState.Unchanged && 
					((value == null) != (organizationId == null) ||
					(value != null && value.Value != organizationId.Value)))
				{
					EntityState = EntityState.Modified;
				}
				this.organizationId = value;
			}
		}
		private int? teamId;
		protected int? _TeamId
		{
			get
			{
				return this.teamId;
			}
			set
			{
				// Same rule as OrganizationId: only an Unchanged entity is flipped to Modified,
				// and only on a real change, including null against a value.
				if (EntityState == EntityState.Unchanged && 
					((value == null) != (teamId == null) ||
					(value != null && value.Value != teamId.Value)))
				{
					EntityState = EntityState.Modified;
				}
				this.teamId = value;
			}
		}
		#endregion
		#region Constructors
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmOrganizationTeamsEntity">VAdmOrganizationTeamsEntity</see> class.
		/// </summary>
		public VAdmOrganizationTeamsEntity() : base(new VAdmOrganizationTeamsMeta())
		{
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmOrganizationTeamsEntity">VAdmOrganizationTeamsEntity</see> class.
		/// </summary>
		/// <param name="dbTable">Specifies that a clone of this table should be created and assigned to the EntityTable property. 
		/// The clone preserves the original alias.</param>
		public VAdmOrganizationTeamsEntity(VAdmOrganizationTeamsMeta dbTable) : base(dbTable)
		{
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmOrganizationTeamsEntity">VAdmOrganizationTeamsEntity</see> class.
		/// </summary>
		public VAdmOrganizationTeamsEntity(DataRow row) : base(new VAdmOrganizationTeamsMeta())
		{
			FromDataRow(row);
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmOrganizationTeamsEntity">VAdmOrganizationTeamsEntity</see> class.
		/// </summary>
		/// <param name="dbTable">Specifies that a clone of this table should be created and assigned to the EntityTable property. 
		/// The clone preserves the original alias.</param>
		public VAdmOrganizationTeamsEntity(VAdmOrganizationTeamsMeta dbTable, DataRow row) : base(dbTable)
		{
			FromDataRow(row);
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmOrganizationTeamsEntity">VAdmOrganizationTeamsEntity</see> class.
		/// </summary>
		public VAdmOrganizationTeamsEntity(VAdmOrganizationTeamsEntity existing) : base(existing.Table)
		{
			FromExistingEntity(existing);
		}
		
		/// <summary>
		/// Writes straight to the fields, skipping the setters, so the given entityState is kept as
		/// passed and not changed by the tracking rule.
		/// </summary>
		private VAdmOrganizationTeamsEntity(IDbTable table, EntityState entityState, 
			int? organizationId, 
			int? teamId)
			  : base(table, DbTableClass, entityState)
		{
			this.organizationId = organizationId;
			this.teamId = teamId;
		}
		#endregion
		#region Methods
		
		protected void Init(int? organizationId, 
			int? teamId)
		{
			// Goes through the setters, so on an Unchanged entity differing values flip it to
			// Modified.
			_OrganizationId = organizationId;
			_TeamId = teamId;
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
			value = TryGetColumnValue(row, "OrganizationId");
			_OrganizationId = value == DBNull.Value ? null : (int?)
				Convert.ToInt32(value);
			value = TryGetColumnValue(row, "TeamId");
			_TeamId = value == DBNull.Value ? null : (int?)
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
			fieldMeta = fieldMetaData.Columns.GetByPropertyName(Table.OrganizationId.PropertyName);
			// A field with no metadata is treated as DBNull and so loads null, unlike a missing
			// DataRow column, which throws in GetColumnValue.
			value = fieldMeta != null ? GetColumnValue(row, fieldMeta) : DBNull.Value;
			_OrganizationId = value == DBNull.Value ? null : (int?)
				Convert.ToInt32(value);
			fieldMeta = fieldMetaData.Columns.GetByPropertyName(Table.TeamId.PropertyName);
			value = fieldMeta != null ? GetColumnValue(row, fieldMeta) : DBNull.Value;
			_TeamId = value == DBNull.Value ? null : (int?)
				Convert.ToInt32(value);
			bool unchanged = row.RowState == DataRowState.Unchanged;
			if (unchanged)
				EntityState = EntityState.Unchanged;
		}
		public static explicit operator VAdmOrganizationTeamsEntity(DataRow row)
		{
			return new VAdmOrganizationTeamsEntity(row);
		}
		#endregion
		#region ToObjectArray/FromObjectArray
		public override object[] ToObjectArray()
		{
			// Order must match the column ordinals in CreateImmutableColumnProperties and
			// FromObjectArray: 0 is OrganizationId and 1 is TeamId.
			return new object[2]{
				(object) _OrganizationId,
				(object) _TeamId
			};
		}
		public override void FromObjectArray(object[] entityValues)
		{
			// Index 0 is OrganizationId and index 1 is TeamId, the same order ToObjectArray
			// writes. Only null maps to null here. DBNull is passed to Convert.ToInt32, which
			// throws InvalidCastException.
			_OrganizationId = entityValues[0] == null ? null :  (int?)Convert.ToInt32(entityValues[0]);
			_TeamId = entityValues[1] == null ? null :  (int?)Convert.ToInt32(entityValues[1]);
		}
		#endregion // ToObjectArray/FromObjectArray
		#region GetParent/SetParent
		/// <summary>
		/// Gets a parent <see cref="IEntity" /> entity given a foreign key relation definition.
		/// </summary>
		public override IEntity GetParent(DbRelation foreignKey)
		{
			throw new Exception("No foreign keys are defined in the VAdmOrganizationTeamsMeta class.");
		}
		/// <summary>
		/// Sets a parent <see cref="IEntity" /> entity given a foreign key relation definition.
		/// </summary>
		public override void SetParent(DbRelation foreignKey, IEntity entity)
		{
			throw new Exception("No foreign keys are defined in the VAdmOrganizationTeamsMeta class.");
		}
		#endregion // GetParent/SetParent
		#endregion // Methods
		#region Properties
		/// <summary>
		/// Gets the table metadata associated with the <see cref="VAdmOrganizationTeamsMeta">VAdmOrganizationTeams</see> table.
		/// </summary>
		public new VAdmOrganizationTeamsMeta Table
		{
			get
			{
				return (VAdmOrganizationTeamsMeta)_Table;
			}
		}
		
		/// <summary>
		/// Gets or sets the value of the '<see cref="VAdmOrganizationTeamsMeta.OrganizationId">OrganizationId</see>' column mapped to the 'OrganizationId' property of an entity.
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
						throw new NoNullAllowedException("VAdmOrganizationTeamsEntity.get_OrganizationId: OrganizationId is not set yet.");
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
		
		/// <summary>
		/// Gets or sets the value of the '<see cref="VAdmOrganizationTeamsMeta.TeamId">TeamId</see>' column mapped to the 'TeamId' property of an entity.
		/// </summary>
		public virtual System.Int32 TeamId
		{
			get
			{
				int? data = _TeamId;
				// When null checks are disabled, an unset value reads as 0, so 0 cannot be told
				// apart from "not set".
				if (data == null)
				{
					if (NullCheckEnabled)
						throw new NoNullAllowedException("VAdmOrganizationTeamsEntity.get_TeamId: TeamId is not set yet.");
					else
						return 0;
				}
				return _TeamId.Value;
			}
			set
			{
				_TeamId = value;
			}
		}
		
		#endregion
		 // Properties
		#region Entity Initializers
		
		public static VAdmOrganizationTeamsEntity NewEntity(IDbTable table, EntityState entityState, object[] values)
		{
			// Direct unboxing to int: a null or DBNull value throws NullReferenceException or
			// InvalidCastException, and so does a boxed long or short. Use NewPartialEntity when a
			// value may be missing.
			return new VAdmOrganizationTeamsEntity(table, entityState, 				
				(int) values[0],  
				(int) values[1] );
		}
		public static VAdmOrganizationTeamsEntity NewPartialEntity(IDbTable table, EntityState entityState, object[] values)
		{
			return new VAdmOrganizationTeamsEntity(table, entityState, 				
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
		private static readonly System.Type DbTableClass = typeof(VAdmOrganizationTeamsMeta);
		#endregion // DbTable
	}
		#endregion // Entity Class
	#region Table Meta Class
	/// <summary>
	/// Provides metadata about the 'VAdmOrganizationTeams' table and allows accessing the data in this table using the Business Elements methods.
	/// </summary>
	[Serializable]
	sealed public class VAdmOrganizationTeamsMeta : SealedDbTable
	{
		#region DbTable Configuration
		private static readonly string[] SequenceNameOverrides;
		private static readonly bool?[] AutoIncrementOverrides;
		private static readonly string[] ColumnNames;
		private static readonly DbColumnConfiguration[] ImmutableColumnProperties;
		private static readonly DbTableConfiguration ImmutableTableProperties;
		static VAdmOrganizationTeamsMeta()
		{
			// Each array has one slot per column, indexed by ordinal: 0 is OrganizationId and 1 is
			// TeamId.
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
			SequenceNameOverrides[0] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmOrganizationTeams.OrganizationId.SequenceName"];
			// Any configured sequence name, even an empty string, turns auto-increment on. With no
			// setting, the slot stays null and not false.
			AutoIncrementOverrides[0] = SequenceNameOverrides[0] != null ? true : (bool?) null;
			SequenceNameOverrides[1] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmOrganizationTeams.TeamId.SequenceName"];
			AutoIncrementOverrides[1] = SequenceNameOverrides[1] != null ? true : (bool?) null;
		}
		/// <summary>
		/// Reads the column name overrides from the .config file.
		/// </summary>
		private static void ReadColumnNamesFromConfig()
		{
			// Without an override, the column keeps its property name.
			ColumnNames[0] = Catalog.GetColumnNameOverride("VAdmOrganizationTeams", "OrganizationId") ?? "OrganizationId";
			ColumnNames[1] = Catalog.GetColumnNameOverride("VAdmOrganizationTeams", "TeamId") ?? "TeamId";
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
					/* PropertyName			*/	"OrganizationId",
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
					/* PropertyName			*/	"TeamId",
					/* MinimumValue			*/	Int32.MinValue,
					/* MaximumValue			*/	Int32.MaxValue,
					/* IsAutoGenerated		*/	false,
					/* SequenceName			*/	SequenceNameOverrides[1])
			};
		}
		
		private static DbTableConfiguration CreateImmutableTableProperties()
		{
			return new DbTableConfiguration(
				/* TableName			*/	Catalog.GetTableNameOverride("VAdmOrganizationTeams") ?? "VAdmOrganizationTeams",
				/* Catalog				*/	new Catalog(),
				/* ColumnProperties		*/	ImmutableColumnProperties,
				/* PrimaryKeys			*/	new int[]{},
				/* PrimaryKeysAsString	*/	new string[0],
				true
			);
		}
		#endregion // DbTable Configuration
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmOrganizationTeamsMeta">VAdmOrganizationTeamsMeta</see> class.
		/// </summary>
		public VAdmOrganizationTeamsMeta() : base(ImmutableTableProperties, null, false)
		{
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmOrganizationTeamsMeta">VAdmOrganizationTeamsMeta</see> class.
		/// </summary>
		public VAdmOrganizationTeamsMeta(string alias) : base(ImmutableTableProperties, 
			alias, false)
		{
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmOrganizationTeamsMeta">VAdmOrganizationTeamsMeta</see> class.
		/// </summary>
		public VAdmOrganizationTeamsMeta(bool setPrefixedColumnAliases) : base(ImmutableTableProperties, 
			null, setPrefixedColumnAliases)
		{
		}
		/// <summary>
		/// Creates a new instance of the <see cref="VAdmOrganizationTeamsMeta">VAdmOrganizationTeamsMeta</see> class.
		/// </summary>
		public VAdmOrganizationTeamsMeta(string alias, bool setPrefixedColumnAliases) : base(ImmutableTableProperties, 
			alias, setPrefixedColumnAliases)
		{
		}
		protected override DbRelation[] CreateForeignKeys()
		{
			var fk = new DbRelation[0];
			return fk;
		}

		/// <summary>	
		/// Gets a new object of type <see cref="VAdmOrganizationTeamsEntity">VAdmOrganizationTeamsEntity</see> that can be associated with this table.
		/// </summary>
		public override IEntity NewEntity()
		{
			return new VAdmOrganizationTeamsEntity(this);
		}

		/// <summary>	
		/// Gets a new object of type <see cref="EntityReader&lt;VAdmOrganizationTeamsEntity&gt;">EntityReader&lt;VAdmOrganizationTeamsEntity&gt;</see> that can be used to read data into VAdmOrganizationTeamsEntity objects.
		/// </summary>
		public override IObjectReader NewEntityReader()
		{
			// The reader fills entities through NewEntity, which needs every value to be present
			// and boxed as int.
			return new EntityReader<VAdmOrganizationTeamsEntity>(VAdmOrganizationTeamsEntity.NewEntity);
		}

		/// <summary>
		/// Creates a clone of this <see cref="VAdmOrganizationTeamsMeta">VAdmOrganizationTeamsMeta</see> table using a specified alias.
		/// </summary>
		/// <param name="cloneAlias">The alias to apply to the cloned table. Can be null or empty reference.</param>
		/// <returns>A clone of this <see cref="VAdmOrganizationTeamsMeta">VAdmOrganizationTeamsMeta</see> table using a specified alias. If the  specified <paramref name="cloneAlias">alias</paramref> is null, the clone will have the same alias as the original object.</returns>
		public override IDbTable Clone(string cloneAlias)
		{
			// The new table is built from the shared static configuration, so nothing but the
			// alias carries over from this instance.
			return new VAdmOrganizationTeamsMeta(cloneAlias);
		}
		/// <summary>
		/// Creates a clone of this <see cref="VAdmOrganizationTeamsMeta">VAdmOrganizationTeamsMeta</see> table using a specified alias.
		/// </summary>
		/// <param name="cloneAlias">The alias to apply to the cloned table. Can be null or empty reference.</param>
		/// <returns>A clone of this <see cref="VAdmOrganizationTeamsMeta">VAdmOrganizationTeamsMeta</see> table using a specified alias. If the  specified <paramref name="cloneAlias">alias</paramref> is null, the clone will have the same alias as the original object.</returns>
		public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
		{
			return new VAdmOrganizationTeamsMeta(cloneAlias, setPrefixedAliases);
		}
		#region Table Fields
		/// <summary>
		/// Gets the metadata describing the 'OrganizationId' column.
		/// </summary>		
		public IDbColumn OrganizationId
		{
			get
			{
				return Columns[0];
			}
		}
		
		/// <summary>
		/// Gets the metadata describing the 'TeamId' column.
		/// </summary>		
		public IDbColumn TeamId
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
