/*
 * Describes the AppLog table's thirteen columns to the data-access layer. The static constructor
 * first reads optional per-column sequence names from the application settings and optional column
 * names from AppLogCatalog. It then builds one column configuration array and one table
 * configuration, which every instance hands to the SealedDbTable base. Instances differ only in
 * alias and in whether column aliases get a prefix. Column properties read the base Columns by
 * ordinal, so their indexes must match the ordinals used when the configuration is built.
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
	internal class AppLogMeta : SealedDbTable
	{
		/* ********************************************************************
		 * CONSTANTS, STATIC FIELDS 
		 * ********************************************************************/

		private static readonly DbColumnConfiguration[] ImmutableColumnProperties;
		/// <summary>
		/// Built once and shared by all instances and clones, so a change here affects every query
		/// that uses an AppLog meta object.
		/// </summary>
		private static readonly DbTableConfiguration ImmutableTableProperties;

/* ********************************************************************
/* Customizable Portion
 * ********************************************************************/

		private static readonly string[] SequenceNameOverrides = new string[13]; // Do not modify this line!
		/// <summary>
		/// One slot per column ordinal. A slot stays null when no sequence name is configured and
		/// becomes true when one is; column builders then turn null into false with ??.
		/// </summary>
		private static readonly bool?[] AutoIncrementOverrides = new bool?[13]; // Do not modify this line!
		/// <summary>
		/// Physical column names indexed by ordinal. They are filled before the configurations are
		/// built, because the column builders read them.
		/// </summary>
		private static readonly string[] ColumnNames = new string[13]; // Do not modify this line!

		/// <summary>
		/// Static field initializers run before this body, so the three override arrays already
		/// exist when the readers fill them.
		/// </summary>
		static AppLogMeta()
		{
			// Sequence names must be read before the columns are built, since every column passes
			// its SequenceNameOverrides slot and most pass their AutoIncrementOverrides slot.
			ReadSequenceOverrideFromConfig();
			ReadColumnNamesFromConfig();
			// Columns must come before the table, because CreateImmutableTableProperties reads the
			// ImmutableColumnProperties field. In the other order it would receive null.
			ImmutableColumnProperties = CreateImmutableColumnProperties();
			// Runs last and depends on both the column names and the column configuration that the
			// earlier steps set.
			ImmutableTableProperties = CreateImmutableTableProperties();
		}

		private static void ReadSequenceOverrideFromConfig()
		{
			SequenceNameOverrides[0] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.AppLog.LogID.SequenceName"];
			// For example, a configured sequence name for LogID gives true here, and a missing key
			// gives null. LogID itself ignores this slot, though, because its AutoIncrement is
			// fixed to true.
			AutoIncrementOverrides[0] = (SequenceNameOverrides[0] == null) ? null : (true as bool?);
			SequenceNameOverrides[1] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.AppLog.Title.SequenceName"];
			AutoIncrementOverrides[1] = (SequenceNameOverrides[1] == null) ? null : (true as bool?);
			SequenceNameOverrides[2] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.AppLog.Message.SequenceName"];
			AutoIncrementOverrides[2] = (SequenceNameOverrides[2] == null) ? null : (true as bool?);
			SequenceNameOverrides[3] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.AppLog.ActorID.SequenceName"];
			AutoIncrementOverrides[3] = (SequenceNameOverrides[3] == null) ? null : (true as bool?);
			SequenceNameOverrides[4] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.AppLog.ActorName.SequenceName"];
			AutoIncrementOverrides[4] = (SequenceNameOverrides[4] == null) ? null : (true as bool?);
			SequenceNameOverrides[5] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.AppLog.ObjectType.SequenceName"];
			AutoIncrementOverrides[5] = (SequenceNameOverrides[5] == null) ? null : (true as bool?);
			SequenceNameOverrides[6] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.AppLog.ObjectID.SequenceName"];
			AutoIncrementOverrides[6] = (SequenceNameOverrides[6] == null) ? null : (true as bool?);
			SequenceNameOverrides[7] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.AppLog.Category.SequenceName"];
			AutoIncrementOverrides[7] = (SequenceNameOverrides[7] == null) ? null : (true as bool?);
			SequenceNameOverrides[8] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.AppLog.Timestamp.SequenceName"];
			AutoIncrementOverrides[8] = (SequenceNameOverrides[8] == null) ? null : (true as bool?);
			SequenceNameOverrides[9] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.AppLog.MachineName.SequenceName"];
			AutoIncrementOverrides[9] = (SequenceNameOverrides[9] == null) ? null : (true as bool?);
			SequenceNameOverrides[10] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.AppLog.AppDomainName.SequenceName"];
			AutoIncrementOverrides[10] = (SequenceNameOverrides[10] == null) ? null : (true as bool?);
			SequenceNameOverrides[11] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.AppLog.FormattedMessage.SequenceName"];
			AutoIncrementOverrides[11] = (SequenceNameOverrides[11] == null) ? null : (true as bool?);
			SequenceNameOverrides[12] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.AppLog.Status.SequenceName"];
			AutoIncrementOverrides[12] = (SequenceNameOverrides[12] == null) ? null : (true as bool?);
		}

		private static void ReadColumnNamesFromConfig()
		{
			// When the catalog returns null for a column, the default name is used, so
			// ColumnNames[0] is "LogID" unless it is overridden.
			ColumnNames[0] = AppLogCatalog.GetColumnNameOverride("AppLog", "LogID") ?? "LogID";
			ColumnNames[1] = AppLogCatalog.GetColumnNameOverride("AppLog", "Title") ?? "Title";
			ColumnNames[2] = AppLogCatalog.GetColumnNameOverride("AppLog", "Message") ?? "Message";
			ColumnNames[3] = AppLogCatalog.GetColumnNameOverride("AppLog", "ActorID") ?? "ActorID";
			ColumnNames[4] = AppLogCatalog.GetColumnNameOverride("AppLog", "ActorName") ?? "ActorName";
			ColumnNames[5] = AppLogCatalog.GetColumnNameOverride("AppLog", "ObjectType") ?? "ObjectType";
			ColumnNames[6] = AppLogCatalog.GetColumnNameOverride("AppLog", "ObjectID") ?? "ObjectID";
			ColumnNames[7] = AppLogCatalog.GetColumnNameOverride("AppLog", "Category") ?? "Category";
			ColumnNames[8] = AppLogCatalog.GetColumnNameOverride("AppLog", "Timestamp") ?? "Timestamp";
			ColumnNames[9] = AppLogCatalog.GetColumnNameOverride("AppLog", "MachineName") ?? "MachineName";
			ColumnNames[10] = AppLogCatalog.GetColumnNameOverride("AppLog", "AppDomainName") ?? "AppDomainName";
			ColumnNames[11] = AppLogCatalog.GetColumnNameOverride("AppLog", "FormattedMessage") ?? "FormattedMessage";
			ColumnNames[12] = AppLogCatalog.GetColumnNameOverride("AppLog", "Status") ?? "Status";
		}

		private static DbColumnConfiguration[] CreateImmutableColumnProperties()
		{
			DbColumnConfiguration[] immutableColumnProperties = new DbColumnConfiguration[13]; // Do not modify this line!

			// LogID is the only primary-key column. It is not nullable and is always
			// auto-increment, whatever the configuration says, but it still passes any configured
			// sequence name. Its range spans all of Int32.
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
				false, // IsUniqueConstraintPart
				"LogID", // CatalogPropertyName
				Int32.MinValue, // MinValue
				Int32.MaxValue, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[0]); // SequenceName
			// Title is nullable Unicode text, capped at 255 characters. Its auto-increment flag is
			// true only when a sequence name is configured for it.
			immutableColumnProperties[1] = new DbColumnConfiguration(
				ColumnNames[1], // Name
				DbType.String, // DbType
				typeof(String), // DataType
				true, // Nullable
				1, // Ordinal
				AutoIncrementOverrides[1] ?? false, // AutoIncrement
				null, // DefaultValue
				255, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraintPart
				"Title", // CatalogPropertyName
				null, // MinValue
				null, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[1]); // SequenceName
			// A MaxLength of 0 leaves Message and FormattedMessage unbounded (text columns).
			immutableColumnProperties[2] = new DbColumnConfiguration(
				ColumnNames[2], // Name
				DbType.String, // DbType
				typeof(String), // DataType
				true, // Nullable
				2, // Ordinal
				AutoIncrementOverrides[2] ?? false, // AutoIncrement
				null, // DefaultValue
				0, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraintPart
				"Message", // CatalogPropertyName
				null, // MinValue
				null, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[2]); // SequenceName
			// ActorID is stored as non-Unicode text with a limit of 50, shorter than the 255 used
			// for the other bounded text columns.
			immutableColumnProperties[3] = new DbColumnConfiguration(
				ColumnNames[3], // Name
				DbType.AnsiString, // DbType
				typeof(String), // DataType
				true, // Nullable
				3, // Ordinal
				AutoIncrementOverrides[3] ?? false, // AutoIncrement
				null, // DefaultValue
				50, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraintPart
				"ActorID", // CatalogPropertyName
				null, // MinValue
				null, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[3]); // SequenceName
			// ActorName is Unicode text, unlike the ANSI ActorID, so a name in any script can be
			// stored.
			immutableColumnProperties[4] = new DbColumnConfiguration(
				ColumnNames[4], // Name
				DbType.String, // DbType
				typeof(String), // DataType
				true, // Nullable
				4, // Ordinal
				AutoIncrementOverrides[4] ?? false, // AutoIncrement
				null, // DefaultValue
				255, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraintPart
				"ActorName", // CatalogPropertyName
				null, // MinValue
				null, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[4]); // SequenceName
			// ObjectType, ObjectID and Category share one shape: nullable ANSI text of up to 255
			// characters.
			immutableColumnProperties[5] = new DbColumnConfiguration(
				ColumnNames[5], // Name
				DbType.AnsiString, // DbType
				typeof(String), // DataType
				true, // Nullable
				5, // Ordinal
				AutoIncrementOverrides[5] ?? false, // AutoIncrement
				null, // DefaultValue
				255, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraintPart
				"ObjectType", // CatalogPropertyName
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
				false, // IsUniqueConstraintPart
				"ObjectID", // CatalogPropertyName
				null, // MinValue
				null, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[6]); // SequenceName
			immutableColumnProperties[7] = new DbColumnConfiguration(
				ColumnNames[7], // Name
				DbType.AnsiString, // DbType
				typeof(String), // DataType
				true, // Nullable
				7, // Ordinal
				AutoIncrementOverrides[7] ?? false, // AutoIncrement
				null, // DefaultValue
				255, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraintPart
				"Category", // CatalogPropertyName
				null, // MinValue
				null, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[7]); // SequenceName
			// Timestamp is bounded to the datetime range, 1 Jan 1753 through 31 Dec 9999.
			immutableColumnProperties[8] = new DbColumnConfiguration(
				ColumnNames[8], // Name
				DbType.DateTime, // DbType
				typeof(DateTime), // DataType
				true, // Nullable
				8, // Ordinal
				AutoIncrementOverrides[8] ?? false, // AutoIncrement
				null, // DefaultValue
				0, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraintPart
				"Timestamp", // CatalogPropertyName
				new DateTime(1753, 1, 1), // MinValue
				new DateTime(9999, 12, 31), // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[8]); // SequenceName
			// MachineName is ANSI text, while AppDomainName below is Unicode text, both capped at
			// 255.
			immutableColumnProperties[9] = new DbColumnConfiguration(
				ColumnNames[9], // Name
				DbType.AnsiString, // DbType
				typeof(String), // DataType
				true, // Nullable
				9, // Ordinal
				AutoIncrementOverrides[9] ?? false, // AutoIncrement
				null, // DefaultValue
				255, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraintPart
				"MachineName", // CatalogPropertyName
				null, // MinValue
				null, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[9]); // SequenceName
			immutableColumnProperties[10] = new DbColumnConfiguration(
				ColumnNames[10], // Name
				DbType.String, // DbType
				typeof(String), // DataType
				true, // Nullable
				10, // Ordinal
				AutoIncrementOverrides[10] ?? false, // AutoIncrement
				null, // DefaultValue
				255, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraintPart
				"AppDomainName", // CatalogPropertyName
				null, // MinValue
				null, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[10]); // SequenceName
			immutableColumnProperties[11] = new DbColumnConfiguration(
				ColumnNames[11], // Name
				DbType.String, // DbType
				typeof(String), // DataType
				true, // Nullable
				11, // Ordinal
				AutoIncrementOverrides[11] ?? false, // AutoIncrement
				null, // DefaultValue
				0, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraintPart
				"FormattedMessage", // CatalogPropertyName
				null, // MinValue
				null, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[11]); // SequenceName
			// Status is the only column besides LogID that is not nullable. Its bounds of 0 and
			// 255 span the whole byte range, so any byte value passes.
			immutableColumnProperties[12] = new DbColumnConfiguration(
				ColumnNames[12], // Name
				DbType.Byte, // DbType
				typeof(byte), // DataType
				false, // Nullable
				12, // Ordinal
				AutoIncrementOverrides[12] ?? false, // AutoIncrement
				null, // DefaultValue
				0, // MaxLength
				false, // IsPrimaryKey
				false, // IsForeignKey
				false, // IsUniqueConstraintPart
				"Status", // CatalogPropertyName
				(byte)0, // MinValue
				(byte)255, // MaxValue
				false, // IsAutoGenerated
				SequenceNameOverrides[12]); // SequenceName

			// Each slot's position equals the Ordinal it declares, which the property getters
			// below rely on.
			return immutableColumnProperties;
		}

		private static DbTableConfiguration CreateImmutableTableProperties()
		{
			// If no override is configured, the table name falls back to "AppLog".
			string tableName = AppLogCatalog.GetTableNameOverride("AppLog");
			if (tableName == null)
				tableName = "AppLog";
			// Each call makes a new catalog, but the call happens only once, from the static
			// constructor.
			var catalog = new AppLogCatalog();

			// The int array {0} lists ordinal 0, LogID, which is the only column flagged
			// IsPrimaryKey. Both must change together if the key changes.
			return new DbTableConfiguration(tableName, catalog,
				ImmutableColumnProperties, new int[] { 0 }, new string[0], false);
		}

/* ********************************************************************
/* End of Customizable Portion
 * ********************************************************************/

		/* ********************************************************************
		 * CONSTRUCTORS 
		 * ********************************************************************/
		public AppLogMeta()
			: base(ImmutableTableProperties, null, false)
		{
		}

		/// <summary>
		/// The alias is passed to the base unchanged, and the shared configuration is reused, so
		/// aliased copies cost no configuration work.
		/// </summary>
		public AppLogMeta(string alias)
			: base(ImmutableTableProperties, alias, false)
		{
		}

		/// <summary>
		/// The flag is passed to the base along with a null alias.
		/// </summary>
		public AppLogMeta(bool setPrefixedColumnAliases)
			: base(ImmutableTableProperties, null, setPrefixedColumnAliases)
		{
		}

		/// <summary>
		/// Both Clone overloads end up here or in the alias-only constructor.
		/// </summary>
		public AppLogMeta(string alias, bool setPrefixedColumnAliases)
			: base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
		{
		}


		/* ********************************************************************
		 * IMPLEMENTATION
		 * ********************************************************************/

		protected override DbRelation[] CreateForeignKeys()
		{
			// A new empty array is returned on each call, since AppLog declares no foreign keys.
			DbRelation[] foreignKeys = new DbRelation[0];
			return foreignKeys;
		}

		public override IEntity NewEntity()
		{
			// The entity receives this meta object, so it shares the alias this instance was built
			// with.
			return new AppLogEntity(this);
		}

		public override IObjectReader NewEntityReader()
		{
			// The reader builds each row's object through AppLogEntity.NewEntity.
			return new EntityReader<AppLogEntity>(AppLogEntity.NewEntity);
		}

		public override IDbTable Clone(string cloneAlias)
		{
			// This clone passes no prefix flag, so it uses the alias-only constructor, which sets
			// the prefix flag to false whatever the source instance had.
			return new AppLogMeta(cloneAlias);
		}

		public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
		{
			// Keeps the caller's choice of prefixed aliases.
			return new AppLogMeta(cloneAlias, setPrefixedAliases);
		}


		/* ********************************************************************
		 * PROPERTIES
		 * ********************************************************************/

		public IDbColumn LogID{get { return Columns[0]; }}
		/// <summary>
		/// Each getter indexes Columns by the ordinal given in CreateImmutableColumnProperties, so
		/// Title is Columns[1]. Reordering the columns there would silently map these properties to
		/// the wrong columns.
		/// </summary>
		public IDbColumn Title{get { return Columns[1]; }}
		public IDbColumn Message{get { return Columns[2]; }}
		public IDbColumn ActorID{get { return Columns[3]; }}
		public IDbColumn ActorName{get { return Columns[4]; }}
		public IDbColumn ObjectType{get { return Columns[5]; }}
		public IDbColumn ObjectID{get { return Columns[6]; }}
		public IDbColumn Category{get { return Columns[7]; }}
		/// <summary>
		/// Timestamp is the only DateTime column. Its bounds are set in the configuration, and
		/// nothing here checks them.
		/// </summary>
		public IDbColumn Timestamp{get { return Columns[8]; }}
		public IDbColumn MachineName{get { return Columns[9]; }}
		public IDbColumn AppDomainName{get { return Columns[10]; }}
		public IDbColumn FormattedMessage{get { return Columns[11]; }}
		/// <summary>
		/// Status is the last ordinal, so Columns holds exactly thirteen entries, matching the
		/// fixed array sizes above.
		/// </summary>
		public IDbColumn Status{get { return Columns[12]; }}


		/// <summary>
		/// No other table refers to AppLog, so an empty array is returned.
		/// </summary>
		public override IDbTable[] GetChildTables()
		{
			IDbTable[] childTables = new IDbTable[0];
			return childTables;
		}

		/// <summary>
		/// As with the child tables, a new empty array is returned each time, because there are no
		/// relations to report.
		/// </summary>
		public override DbRelation[] GetChildRelations()
		{
			DbRelation[] childTables = new DbRelation[0];
			return childTables;
		}


	}

}
