/*
 * Describes the twelve-column AppSettings table to the data layer as a fixed schema that is built
 * once per process from application settings. The static constructor reads optional sequence names
 * and column-name overrides into three static arrays. It then turns those arrays into column
 * configurations and finally into one table configuration. Every instance, whether created
 * directly or by Clone, passes that same table configuration to the SealedDbTable base and differs
 * only in its alias and prefixed-alias flag. NewEntity and NewEntityReader hand out
 * AppSettingsEntity objects bound to this metadata.
 */
using System;
using System.Configuration;
using System.Data;

using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
	/// <summary>
	/// Provides meta-information about database table.
	/// </summary>
	[System.Serializable]
	internal class AppSettingsMeta : SealedDbTable
	{
		/* ********************************************************************
		 * CONSTANTS, STATIC FIELDS 
		 * ********************************************************************/

		private static readonly DbColumnConfiguration[] ImmutableColumnProperties;
		/// <summary>
		/// Holds the table name, catalog and column set shared by every instance; each constructor
		/// passes it unchanged to the base class.
		/// </summary>
		private static readonly DbTableConfiguration ImmutableTableProperties;

/* ********************************************************************
/* Customizable Portion
 * ********************************************************************/

		private static readonly string[] SequenceNameOverrides = new string[12]; // Do not modify this line!
		/// <summary>
		/// Index i belongs to the column with ordinal i; an entry is true where a sequence name was
		/// configured for that column and null where none was.
		/// </summary>
		private static readonly bool?[] AutoIncrementOverrides = new bool?[12]; // Do not modify this line!
		/// <summary>
		/// Effective database column name per ordinal, either the catalog override or the default
		/// name; after the static constructor no entry is null.
		/// </summary>
		private static readonly string[] ColumnNames = new string[12]; // Do not modify this line!

		/// <summary>
		/// The call order is required: the column builder reads the three arrays filled by the
		/// first two calls, and the table builder reads ImmutableColumnProperties, so moving it
		/// earlier would hand null columns to the table configuration.
		/// </summary>
		static AppSettingsMeta()
		{
			ReadSequenceOverrideFromConfig();
			ReadColumnNamesFromConfig();
			ImmutableColumnProperties = CreateImmutableColumnProperties();
			ImmutableTableProperties = CreateImmutableTableProperties();
		}

		/// <summary>
		/// Reads one optional "AppSettings.&lt;Column&gt;.SequenceName" key per column. A missing
		/// key leaves both the name and the flag null, which the column builder turns into
		/// AutoIncrement false. For example, if only AppSettings.Module.SequenceName is set, index
		/// 3 alone gets a sequence name and a true flag, so the Module column is built as
		/// auto-increment.
		/// </summary>
		private static void ReadSequenceOverrideFromConfig()
		{
			SequenceNameOverrides[0] = ConfigurationManager.AppSettings["AppSettings.AppSettingId.SequenceName"];
			AutoIncrementOverrides[0] = (SequenceNameOverrides[0] == null) ? null : (true as bool?);
			SequenceNameOverrides[1] = ConfigurationManager.AppSettings["AppSettings.ActorId.SequenceName"];
			AutoIncrementOverrides[1] = (SequenceNameOverrides[1] == null) ? null : (true as bool?);
			SequenceNameOverrides[2] = ConfigurationManager.AppSettings["AppSettings.Application.SequenceName"];
			AutoIncrementOverrides[2] = (SequenceNameOverrides[2] == null) ? null : (true as bool?);
			SequenceNameOverrides[3] = ConfigurationManager.AppSettings["AppSettings.Module.SequenceName"];
			AutoIncrementOverrides[3] = (SequenceNameOverrides[3] == null) ? null : (true as bool?);
			SequenceNameOverrides[4] = ConfigurationManager.AppSettings["AppSettings.Context.SequenceName"];
			AutoIncrementOverrides[4] = (SequenceNameOverrides[4] == null) ? null : (true as bool?);
			SequenceNameOverrides[5] = ConfigurationManager.AppSettings["AppSettings.Component.SequenceName"];
			AutoIncrementOverrides[5] = (SequenceNameOverrides[5] == null) ? null : (true as bool?);
			SequenceNameOverrides[6] = ConfigurationManager.AppSettings["AppSettings.PropertyPathString.SequenceName"];
			AutoIncrementOverrides[6] = (SequenceNameOverrides[6] == null) ? null : (true as bool?);
			SequenceNameOverrides[7] = ConfigurationManager.AppSettings["AppSettings.Value.SequenceName"];
			AutoIncrementOverrides[7] = (SequenceNameOverrides[7] == null) ? null : (true as bool?);
			SequenceNameOverrides[8] = ConfigurationManager.AppSettings["AppSettings.Description.SequenceName"];
			AutoIncrementOverrides[8] = (SequenceNameOverrides[8] == null) ? null : (true as bool?);
			SequenceNameOverrides[9] = ConfigurationManager.AppSettings["AppSettings.ValidFrom.SequenceName"];
			AutoIncrementOverrides[9] = (SequenceNameOverrides[9] == null) ? null : (true as bool?);
			SequenceNameOverrides[10] = ConfigurationManager.AppSettings["AppSettings.ValidUntil.SequenceName"];
			AutoIncrementOverrides[10] = (SequenceNameOverrides[10] == null) ? null : (true as bool?);
			SequenceNameOverrides[11] = ConfigurationManager.AppSettings["AppSettings.Status.SequenceName"];
			AutoIncrementOverrides[11] = (SequenceNameOverrides[11] == null) ? null : (true as bool?);
		}

		/// <summary>
		/// A null override falls back to the default name, so a column can be renamed in the
		/// database without touching this class; CatalogPropertyName below keeps the default name,
		/// so the property mapping does not change with the rename.
		/// </summary>
		private static void ReadColumnNamesFromConfig()
		{
			ColumnNames[0] = AppSettingsCatalog.GetColumnNameOverride("AppSettings", "AppSettingId") ?? "AppSettingId";
			ColumnNames[1] = AppSettingsCatalog.GetColumnNameOverride("AppSettings", "ActorId") ?? "ActorId";
			ColumnNames[2] = AppSettingsCatalog.GetColumnNameOverride("AppSettings", "Application") ?? "Application";
			ColumnNames[3] = AppSettingsCatalog.GetColumnNameOverride("AppSettings", "Module") ?? "Module";
			ColumnNames[4] = AppSettingsCatalog.GetColumnNameOverride("AppSettings", "Context") ?? "Context";
			ColumnNames[5] = AppSettingsCatalog.GetColumnNameOverride("AppSettings", "Component") ?? "Component";
			ColumnNames[6] = AppSettingsCatalog.GetColumnNameOverride("AppSettings", "PropertyPathString") ?? "PropertyPathString";
			ColumnNames[7] = AppSettingsCatalog.GetColumnNameOverride("AppSettings", "Value") ?? "Value";
			ColumnNames[8] = AppSettingsCatalog.GetColumnNameOverride("AppSettings", "Description") ?? "Description";
			ColumnNames[9] = AppSettingsCatalog.GetColumnNameOverride("AppSettings", "ValidFrom") ?? "ValidFrom";
			ColumnNames[10] = AppSettingsCatalog.GetColumnNameOverride("AppSettings", "ValidUntil") ?? "ValidUntil";
			ColumnNames[11] = AppSettingsCatalog.GetColumnNameOverride("AppSettings", "Status") ?? "Status";
		}

		/// <summary>
		/// Each configuration gets an Ordinal equal to its array index, and the getters at the end
		/// of the class read Columns by those same positions. Adding or reordering a column means
		/// changing the size 12 in the three static arrays and in this array, the ordinals, and the
		/// getters together.
		/// </summary>
		private static DbColumnConfiguration[] CreateImmutableColumnProperties()
		{
			DbColumnConfiguration[] immutableColumnProperties = new DbColumnConfiguration[12]; // Do not modify this line!

			// The key column is fixed as a non-nullable, auto-increment primary key over the full
			// Int32 range; its AutoIncrement does not come from the config flags, though a
			// configured sequence name is still passed through.
			immutableColumnProperties[0] = new DbColumnConfiguration(
				ColumnNames[0], // Name
				DbType.Int32, // DbType
				typeof(Int32), // DataType
				false, // Nullable
				0, // Ordinal
				true, // AutoIncrement
				null, // DefaultValue
				0, // MaxLength
				true, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraint
				"AppSettingId", // CatalogPropertyName
				Int32.MinValue, // MinValue
				Int32.MaxValue, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[0]); // SequenceName
			// For string columns MaxLength is the only bound, and MinValue and MaxValue stay null;
			// ActorId is nullable and limited to 50 characters.
			immutableColumnProperties[1] = new DbColumnConfiguration(
				ColumnNames[1], // Name
				DbType.AnsiString, // DbType
				typeof(String), // DataType
				true, // Nullable
				1, // Ordinal
				AutoIncrementOverrides[1] ?? false, // AutoIncrement
				null, // DefaultValue
				50, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraint
				"ActorId", // CatalogPropertyName
				null, // MinValue
				null, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[1]); // SequenceName
			// Application, Module and Component are the string columns that may not be null; each
			// allows up to 255 characters.
			immutableColumnProperties[2] = new DbColumnConfiguration(
				ColumnNames[2], // Name
				DbType.AnsiString, // DbType
				typeof(String), // DataType
				false, // Nullable
				2, // Ordinal
				AutoIncrementOverrides[2] ?? false, // AutoIncrement
				null, // DefaultValue
				255, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraint
				"Application", // CatalogPropertyName
				null, // MinValue
				null, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[2]); // SequenceName
			immutableColumnProperties[3] = new DbColumnConfiguration(
				ColumnNames[3], // Name
				DbType.AnsiString, // DbType
				typeof(String), // DataType
				false, // Nullable
				3, // Ordinal
				AutoIncrementOverrides[3] ?? false, // AutoIncrement
				null, // DefaultValue
				255, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraint
				"Module", // CatalogPropertyName
				null, // MinValue
				null, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[3]); // SequenceName
			immutableColumnProperties[4] = new DbColumnConfiguration(
				ColumnNames[4], // Name
				DbType.AnsiString, // DbType
				typeof(String), // DataType
				true, // Nullable
				4, // Ordinal
				AutoIncrementOverrides[4] ?? false, // AutoIncrement
				null, // DefaultValue
				255, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraint
				"Context", // CatalogPropertyName
				null, // MinValue
				null, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[4]); // SequenceName
			immutableColumnProperties[5] = new DbColumnConfiguration(
				ColumnNames[5], // Name
				DbType.AnsiString, // DbType
				typeof(String), // DataType
				false, // Nullable
				5, // Ordinal
				AutoIncrementOverrides[5] ?? false, // AutoIncrement
				null, // DefaultValue
				255, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraint
				"Component", // CatalogPropertyName
				null, // MinValue
				null, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[5]); // SequenceName
			immutableColumnProperties[6] = new DbColumnConfiguration(
				ColumnNames[6], // Name
				DbType.AnsiString, // DbType
				typeof(String), // DataType
				true, // Nullable
				6, // Ordinal
				AutoIncrementOverrides[6] ?? false, // AutoIncrement
				null, // DefaultValue
				255, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraint
				"PropertyPathString", // CatalogPropertyName
				null, // MinValue
				null, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[6]); // SequenceName
			// Value allows up to 4000 characters, the largest limit of any column; the other text
			// columns allow 255 or 50.
			immutableColumnProperties[7] = new DbColumnConfiguration(
				ColumnNames[7], // Name
				DbType.AnsiString, // DbType
				typeof(String), // DataType
				true, // Nullable
				7, // Ordinal
				AutoIncrementOverrides[7] ?? false, // AutoIncrement
				null, // DefaultValue
				4000, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraint
				"Value", // CatalogPropertyName
				null, // MinValue
				null, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[7]); // SequenceName
			immutableColumnProperties[8] = new DbColumnConfiguration(
				ColumnNames[8], // Name
				DbType.AnsiString, // DbType
				typeof(String), // DataType
				true, // Nullable
				8, // Ordinal
				AutoIncrementOverrides[8] ?? false, // AutoIncrement
				null, // DefaultValue
				255, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraint
				"Description", // CatalogPropertyName
				null, // MinValue
				null, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[8]); // SequenceName
			// Both date columns share the bounds 1900-01-01 to 2079-06-06 and use MaxLength 0;
			// ValidFrom is required, while ValidUntil may be null.
			immutableColumnProperties[9] = new DbColumnConfiguration(
				ColumnNames[9], // Name
				DbType.DateTime, // DbType
				typeof(DateTime), // DataType
				false, // Nullable
				9, // Ordinal
				AutoIncrementOverrides[9] ?? false, // AutoIncrement
				null, // DefaultValue
				0, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraint
				"ValidFrom", // CatalogPropertyName
				new DateTime(1900, 1, 1), // MinValue
				new DateTime(2079, 6, 6), // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[9]); // SequenceName
			immutableColumnProperties[10] = new DbColumnConfiguration(
				ColumnNames[10], // Name
				DbType.DateTime, // DbType
				typeof(DateTime), // DataType
				true, // Nullable
				10, // Ordinal
				AutoIncrementOverrides[10] ?? false, // AutoIncrement
				null, // DefaultValue
				0, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraint
				"ValidUntil", // CatalogPropertyName
				new DateTime(1900, 1, 1), // MinValue
				new DateTime(2079, 6, 6), // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[10]); // SequenceName
			// Status is a required byte whose MinValue and MaxValue cover the whole byte range
			// from 0 to 255.
			immutableColumnProperties[11] = new DbColumnConfiguration(
				ColumnNames[11], // Name
				DbType.Byte, // DbType
				typeof(byte), // DataType
				false, // Nullable
				11, // Ordinal
				AutoIncrementOverrides[11] ?? false, // AutoIncrement
				null, // DefaultValue
				0, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraint
				"Status", // CatalogPropertyName
				(byte)0, // MinValue
				(byte)255, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[11]); // SequenceName

			return immutableColumnProperties;
		}

		/// <summary>
		/// The table name falls back to "AppSettings" when the catalog returns no override, and
		/// each call attaches a fresh AppSettingsCatalog.
		/// </summary>
		private static DbTableConfiguration CreateImmutableTableProperties()
		{
			string tableName = AppSettingsCatalog.GetTableNameOverride("AppSettings");
			if (tableName == null)
				tableName = "AppSettings";
			var catalog = new AppSettingsCatalog();

			// The int array names ordinal 0, the AppSettingId column, which is also the only
			// column flagged IsPrimaryKey above.
			return new DbTableConfiguration(tableName, catalog,
				ImmutableColumnProperties, new int[] { 0 }, new string[0], false);
		}

/* ********************************************************************
/* End of Customizable Portion
 * ********************************************************************/

		/* ********************************************************************
		 * CONSTRUCTORS 
		 * ********************************************************************/
		public AppSettingsMeta()
			: base(ImmutableTableProperties, null, false)
		{
		}

		/// <summary>
		/// Every constructor shares the static table configuration; only the alias and the
		/// prefixed-alias flag vary, and the parameterless one uses a null alias and false.
		/// </summary>
		public AppSettingsMeta(string alias)
			: base(ImmutableTableProperties, alias, false)
		{
		}

		public AppSettingsMeta(bool setPrefixedColumnAliases)
			: base(ImmutableTableProperties, null, setPrefixedColumnAliases)
		{
		}

		public AppSettingsMeta(string alias, bool setPrefixedColumnAliases)
			: base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
		{
		}


		/* ********************************************************************
		 * IMPLEMENTATION
		 * ********************************************************************/

		protected override DbRelation[] CreateForeignKeys()
		{
			// Returns an empty array rather than null, matching the columns above, none of which
			// is flagged as a foreign key.
			DbRelation[] foreignKeys = new DbRelation[0];
			return foreignKeys;
		}

		public override IEntity NewEntity()
		{
			// Hands this instance to the new entity, so each entity is tied to the metadata object
			// that created it.
			return new AppSettingsEntity(this);
		}

		public override IObjectReader NewEntityReader()
		{
			// The reader receives the factory method AppSettingsEntity.NewEntity rather than a
			// ready entity, so it can create entities itself.
			return new EntityReader<AppSettingsEntity>(AppSettingsEntity.NewEntity);
		}

		public override IDbTable Clone(string cloneAlias)
		{
			// This overload goes through the alias-only constructor, so the clone always has the
			// prefixed-alias flag false; the two-argument overload below carries that flag over.
			return new AppSettingsMeta(cloneAlias);
		}

		public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
		{
			return new AppSettingsMeta(cloneAlias, setPrefixedAliases);
		}


		/* ********************************************************************
		 * PROPERTIES
		 * ********************************************************************/

		public IDbColumn AppSettingId{get { return Columns[0]; }}
		/// <summary>
		/// Each getter indexes Columns by the ordinal assigned in CreateImmutableColumnProperties;
		/// for example, Value reads index 7, the 4000-character column.
		/// </summary>
		public IDbColumn ActorId{get { return Columns[1]; }}
		public IDbColumn Application{get { return Columns[2]; }}
		public IDbColumn Module{get { return Columns[3]; }}
		public IDbColumn Context{get { return Columns[4]; }}
		public IDbColumn Component{get { return Columns[5]; }}
		public IDbColumn PropertyPathString{get { return Columns[6]; }}
		public IDbColumn Value{get { return Columns[7]; }}
		public IDbColumn Description{get { return Columns[8]; }}
		public IDbColumn ValidFrom{get { return Columns[9]; }}
		public IDbColumn ValidUntil{get { return Columns[10]; }}
		public IDbColumn Status{get { return Columns[11]; }}


		/// <summary>
		/// The table has no child tables, so an empty array is returned rather than null.
		/// </summary>
		public override IDbTable[] GetChildTables()
		{
			IDbTable[] childTables = new IDbTable[0];
			return childTables;
		}

		/// <summary>
		/// There are no child relations either, so this too returns an empty array rather than
		/// null.
		/// </summary>
		public override DbRelation[] GetChildRelations()
		{
			DbRelation[] childTables = new DbRelation[0];
			return childTables;
		}


	}

}
