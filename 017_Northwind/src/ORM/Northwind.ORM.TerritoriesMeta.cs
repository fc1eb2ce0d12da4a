using System;
using System.Data;
using RentaRel.Core;
using System.Configuration;
namespace Northwind.ORM
{
	/// <summary>
	/// Provides meta-data for the <see cref="Northwind.ORM.Territories"/> class, such as the underlying database
	/// table name, columns, references to classes used in all relationships, etc.
	/// </summary>
	[System.Serializable]
	public sealed class TerritoriesMeta: SealedDbTable
	{
		/// <summary>
		/// Each array is indexed by column ordinal, 0 to 3; adding a column means growing all three
		/// arrays and every mapping below.
		/// </summary>
		static string[] SequenceNameOverrides = new string[4];
		
		static bool?[] AutoIncrementOverrides = new bool?[4];
		
		static string[] ColumnNames = new string[4];
		
		// Reads AppSetting overrides for sequence names.
		private static void ReadSequenceOverrideFromConfig()
		{
			SequenceNameOverrides[0] = ConfigurationManager.AppSettings["Northwind.TERRITORIES.TERRITORYDESCRIPTION.SequenceName"];
			// A configured sequence name also turns on auto-increment for that column; with no
			// setting the value stays null so the column falls back to false.
			AutoIncrementOverrides[0] = SequenceNameOverrides[0] == null ? (bool?) null : true;
			SequenceNameOverrides[1] = ConfigurationManager.AppSettings["Northwind.TERRITORIES.REGIONID.SequenceName"];
			AutoIncrementOverrides[1] = SequenceNameOverrides[1] == null ? (bool?) null : true;
			SequenceNameOverrides[2] = ConfigurationManager.AppSettings["Northwind.TERRITORIES.STATUS.SequenceName"];
			AutoIncrementOverrides[2] = SequenceNameOverrides[2] == null ? (bool?) null : true;
			SequenceNameOverrides[3] = ConfigurationManager.AppSettings["Northwind.TERRITORIES.ID.SequenceName"];
			AutoIncrementOverrides[3] = SequenceNameOverrides[3] == null ? (bool?) null : true;
		}
		
		/// <summary>
		/// A catalog override replaces the physical column name; otherwise the default upper-case
		/// name is used.
		/// </summary>
		private static void ReadColumnNamesFromConfig()
		{
			ColumnNames[0] = Catalog.GetColumnNameOverride("TERRITORIES", "TERRITORYDESCRIPTION") ?? "TERRITORYDESCRIPTION";
			ColumnNames[1] = Catalog.GetColumnNameOverride("TERRITORIES", "REGIONID") ?? "REGIONID";
			ColumnNames[2] = Catalog.GetColumnNameOverride("TERRITORIES", "STATUS") ?? "STATUS";
			ColumnNames[3] = Catalog.GetColumnNameOverride("TERRITORIES", "ID") ?? "ID";
		}
		
		/// <summary>
		/// Built once in the static constructor and shared by every TerritoriesMeta instance and
		/// alias clone.
		/// </summary>
		private static readonly DbTableConfiguration ImmutableTableProperties;

		// Table-level Metadata.
		private static DbTableConfiguration MapTable()
		{
			// Columns and relations are mapped before the table name is resolved, and both read
			// the override arrays, so the config readers must have run first.
			DbColumnConfiguration[] columns = MapColumns();
			IDbRelationConfiguration[] relations = MapForeignKeys();

			string nameOverride = Catalog.GetTableNameOverride("TERRITORIES");
			if (nameOverride == null)
			{
				nameOverride = "TERRITORIES";
			}

			// The primary key index 3 points at the ID column; it must follow the column order in
			// MapColumns.
			return new DbTableConfiguration(
				//Meta-Data.
				nameOverride, //physical table name
				new Catalog(), // catalog
				columns, // table columns in order of appearance
				new int[] { 3 }, // primary key index(es)
				new string[] {"RegionParent"}, // Lists names of all parent relationships and entity collections. Allows the business framework to provide optimized code to initialize all parents including chained parents.
				relations,  // defines all foreign key relations where this table is the child
				false,
				null
			);
		}
		
		// Column-level Metadata.
		private static DbColumnConfiguration[] MapColumns()
		{
			// Array positions must equal the ordinals given in each column, since the property
			// getters below read Columns by index.
			DbColumnConfiguration[] columns = new DbColumnConfiguration[4];
			
			columns[0] = new DbColumnConfiguration (
				ColumnNames[0],
				DbType.StringFixedLength, 
				typeof(System.String), 
				false,
				0, //ordinal
				AutoIncrementOverrides[0] ?? false,
				null, // defaultValue
				
				100,	// length
				false,
				false,
				false,
				"Territorydescription",  // member name
				null, //Minimum value
				null, //Maximum value
				false,
				SequenceNameOverrides[0]
			);
			
			// REGIONID is stored as decimal but mapped to Int32 and limited to ±999,999,999, i.e.
			// nine digits, so an Int32 outside that range fails the range check.
			columns[1] = new DbColumnConfiguration (
				ColumnNames[1],
				DbType.Decimal, 
				typeof(System.Int32), 
				false,
				1, //ordinal
				AutoIncrementOverrides[1] ?? false,
				null, // defaultValue
				
				0,	// length
				false,
				true,
				false,
				"Regionid",  // member name
				-999999999, //Minimum value
				999999999, //Maximum value
				false,
				SequenceNameOverrides[1]
			);
			
			// STATUS is limited to ±999, three digits, although Int16 could hold up to 32,767.
			columns[2] = new DbColumnConfiguration (
				ColumnNames[2],
				DbType.Decimal, 
				typeof(System.Int16), 
				false,
				2, //ordinal
				AutoIncrementOverrides[2] ?? false,
				null, // defaultValue
				
				0,	// length
				false,
				false,
				false,
				"Status",  // member name
				-999, //Minimum value
				999, //Maximum value
				false,
				SequenceNameOverrides[2]
			);
			
			// ID is the only column passing true in that position, matching the primary key index
			// 3 given in MapTable.
			columns[3] = new DbColumnConfiguration (
				ColumnNames[3],
				DbType.Decimal, 
				typeof(System.Int32), 
				false,
				3, //ordinal
				AutoIncrementOverrides[3] ?? false,
				null, // defaultValue
				
				0,	// length
				true,
				false,
				false,
				"Id",  // member name
				-999999999, //Minimum value
				999999999, //Maximum value
				false,
				SequenceNameOverrides[3]
			);

			return columns;
		}

		// Relations.
		private static IDbRelationConfiguration[] MapForeignKeys()
		{
			// One relation per parent table; the order here sets the index used by FK_Regionid and
			// GetRegionParentProperty.
			System.Collections.Generic.List<IDbRelationConfiguration> configurations = new System.Collections.Generic.List<IDbRelationConfiguration>();

			// Both parent and child column names honour catalog overrides, so renaming REGIONID in
			// either table must be done through the catalog.
			configurations.Add(
				new DbRelationConfiguration<RegionMeta, TerritoriesMeta>
				(
					new string[] {Catalog.GetColumnNameOverride("REGION", "REGIONID") ?? "REGIONID"}, // parent columns
					new string[] {Catalog.GetColumnNameOverride("TERRITORIES", "REGIONID") ?? "REGIONID"} // child columns
				)
			);

			return configurations.ToArray();
		}

		/// <summary>
		/// Singleton meta-data instance. No need to create new instances, use this static instance instead.
		/// </summary>
		public static readonly TerritoriesMeta Instance;

		/// Initializes a new TerritoriesMeta instance.
		static TerritoriesMeta()
		{
			// Order matters: overrides and column names must be loaded before MapTable reads them,
			// and Instance last so it sees the finished configuration.
			ReadSequenceOverrideFromConfig();
			ReadColumnNamesFromConfig();
			ImmutableTableProperties = MapTable();
			Instance = new TerritoriesMeta();
		}

		/// <summary>
		/// Initializes a new TerritoriesMeta instance.
		/// </summary>
		public TerritoriesMeta() : base(ImmutableTableProperties, null, false)
		{
		}
		
		/// <summary>
		/// Initializes a new TerritoriesMeta instance.
		/// </summary>
		/// <param name="alias">Table alias name to use in generated SQL queries.</param>
		public TerritoriesMeta(string alias) : base(ImmutableTableProperties, alias, false)
		{
		}
		
		/// <summary>
		/// Initializes a new TerritoriesMeta instance.
		/// </summary>
		/// <param name="setPrefixedColumnAliases">Set to true to prefix column alias names with this table alias.</param>
		public TerritoriesMeta(bool setPrefixedColumnAliases) : base(ImmutableTableProperties, null, setPrefixedColumnAliases)
		{}
		
		/// <summary>
		/// Initializes a new TerritoriesMeta instance.
		/// </summary>
		/// <param name="alias">Table alias name to use in generated SQL queries.</param>
		/// <param name="setPrefixedColumnAliases">Set to true to prefix column alias names with this table alias.</param>
		public TerritoriesMeta(string alias, bool setPrefixedColumnAliases) : base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
		{}
		
		/// inherited
		public override IEntity NewEntity()
		{
			return new TerritoriesEntity(this);
		}
		
		/// inherited
		public override IObjectReader NewEntityReader()
		{
			return new EntityReader<TerritoriesEntity>();
		}
		
		/// inherited
		public override IDbTable Clone(string cloneAlias)
		{
			// Clones share the immutable table properties and differ only in alias.
			return new TerritoriesMeta(cloneAlias);
		}
		
		public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
		{
			return new TerritoriesMeta(cloneAlias, setPrefixedAliases);
		}
		
		/// Returns physical meta-data for the database column that holds TERRITORYDESCRIPTION values. You can use this object with join expression, sorting orders and SQL query restrictions.
		public IDbColumn Territorydescription
		{
			get {return Columns[0];}
		}
		
		/// Returns physical meta-data for the database column that holds REGIONID values. You can use this object with join expression, sorting orders and SQL query restrictions.
		public IDbColumn Regionid
		{
			get {return Columns[1];}
		}
		
		/// Returns physical meta-data for the database column that holds STATUS values. You can use this object with join expression, sorting orders and SQL query restrictions.
		public IDbColumn Status
		{
			get {return Columns[2];}
		}
		
		/// Returns physical meta-data for the database column that holds ID values. You can use this object with join expression, sorting orders and SQL query restrictions.
		public IDbColumn Id
		{
			get {return Columns[3];}
		}

		/// <summary>
		/// Returns the <see cref="Northwind.ORM.TerritoriesMeta.FK_Regionid"/> foreign key relation between two tables: 
		/// the current table (<see cref="Northwind.ORM.Territories"/> table): child, and <see cref="Northwind.ORM.Region"/>: parent.
		/// </summary>
		public DbRelation FK_Regionid
		{
			// Index 0 is the region relation, the only one added in MapForeignKeys.
			get {return ForeignKeys[0];}
		}

		/// Returns the name of the parent property mapped to the given parent column of the region relation.
		public string GetRegionParentProperty(IDbColumn parentColumn)
		{
			// Uses relation index 0, the same region relation as FK_Regionid.
			return GetParentProperty(0, parentColumn);
		}
		
		
		public override IDbTable[] GetChildTables()
		{
			// A new child meta object is created on every call, so callers get fresh instances,
			// not a shared one.
			return new IDbTable[] {new EmployeeterritoriesMeta()};
		}
		
		public override DbRelation[] GetChildRelations()
		{
			// Must stay aligned with GetChildTables: position 0 here is the relation to the table
			// at position 0 there.
			return new DbRelation[] {new EmployeeterritoriesMeta().FK_Territoriesid};
		}
	}
}
