/*
 * Maps the REGION table: a fixed-length description, a status, a two-character country code and
 * the Regionid primary key. The static constructor reads sequence and column-name overrides from
 * configuration, builds one shared table configuration and then creates Instance. The table
 * declares no foreign keys of its own but reports TerritoriesMeta as its child.
 */
using System;
using System.Configuration;
using RentaRel.Core;
using Northwind.BL;

namespace Northwind.ORM
{
	[Serializable]
	public sealed class RegionMeta : SealedDbTable
	{
		public static readonly RegionMeta Instance; 
		// DATABASE CATALOG AND COLUMN NAMES CAN BE OVERRIDDEN:
		// override catalog name in the business layer configuration file: ormMappings/addCatalogMapping
		// override column name in the business layer configuration file: ormMappings/addColumnMapping
		private static readonly string[] SequenceNameOverrides;
		/// <summary>
		/// The slots follow MapColumns order: Regiondescription, Status, CountryId, Regionid.
		/// </summary>
		private static readonly bool?[] AutoIncrementOverrides;
		private static readonly string[] ColumnNames;
		static RegionMeta()
		{
			SequenceNameOverrides = new string[4];
			AutoIncrementOverrides = new bool?[4];
			ColumnNames = new string[4];
			// The overrides must be read before MapTable uses them. The shared configuration must
			// exist before Instance is constructed, because every constructor passes it to the
			// base.
			ReadSequenceOverrideFromConfig();
			ReadColumnNamesFromConfig();
			ImmutableTableProperties = MapTable();
			// creating instance of this class
 			Instance = new RegionMeta();
		}
		
		private static void ReadSequenceOverrideFromConfig()
		{
  			SequenceNameOverrides[0] = ConfigurationManager.AppSettings[@"Northwind.REGION.REGIONDESCRIPTION.SequenceName"];
			// A sequence name in app settings sets the column's slot to true; without one the slot
			// stays null, and MapColumns uses false.
			AutoIncrementOverrides[0] = SequenceNameOverrides[0] == null? (bool?)null : true;
  			SequenceNameOverrides[1] = ConfigurationManager.AppSettings[@"Northwind.REGION.STATUS.SequenceName"];
			AutoIncrementOverrides[1] = SequenceNameOverrides[1] == null? (bool?)null : true;
  			SequenceNameOverrides[2] = ConfigurationManager.AppSettings[@"Northwind.REGION.COUNTRY_ID.SequenceName"];
			AutoIncrementOverrides[2] = SequenceNameOverrides[2] == null? (bool?)null : true;
  			SequenceNameOverrides[3] = ConfigurationManager.AppSettings[@"Northwind.REGION.REGIONID.SequenceName"];
			AutoIncrementOverrides[3] = SequenceNameOverrides[3] == null? (bool?)null : true;
		}

		private static void ReadColumnNamesFromConfig()
		{
			// Configured column names take precedence over the physical names given here.
			ColumnNames[0] = Catalog.GetColumnNameOverride("REGION", "REGIONDESCRIPTION") ?? @"REGIONDESCRIPTION";
			ColumnNames[1] = Catalog.GetColumnNameOverride("REGION", "STATUS") ?? @"STATUS";
			ColumnNames[2] = Catalog.GetColumnNameOverride("REGION", "COUNTRY_ID") ?? @"COUNTRY_ID";
			ColumnNames[3] = Catalog.GetColumnNameOverride("REGION", "REGIONID") ?? @"REGIONID";
		}

		// Using singleton instance of immutable table properties because this object will be shared among all instances of RegionMeta
		private static readonly DbTableConfiguration ImmutableTableProperties;

		private static DbTableConfiguration MapTable()
		{
			DbColumnConfiguration[] columns = MapColumns();
			IDbRelationConfiguration[] foreignKeys = MapForeignKeys();

			string tableNameOverride = Catalog.GetTableNameOverride("REGION");
			DbTableConfiguration config;
			// Column index 3 (Regionid) is the primary key. No parent-property names are given,
			// because MapForeignKeys returns no relations.
			config = new DbTableConfiguration(tableNameOverride ?? @"REGION", new Catalog(), columns,  new[] {3}, new string[0], foreignKeys,  false, null);
			return config;
		}

		private static DbColumnConfiguration[] MapColumns()
		{
			DbColumnConfiguration[] columns = new DbColumnConfiguration[4];
 			// Regiondescription is StringFixedLength with length 100. CountryId, the only column
 			// with the fourth argument true, is AnsiStringFixedLength with length 2. The string
 			// columns pass null bounds, while Status gets -999 to 999 and Regionid gets -999999999
 			// to 999999999.
 			columns[0] = new DbColumnConfiguration(ColumnNames[0], System.Data.DbType.StringFixedLength, typeof(System.String), false, 0, AutoIncrementOverrides[0] ?? false, null, 100, false, false, false, @"Regiondescription", null, null, false, SequenceNameOverrides[0]);
			columns[1] = new DbColumnConfiguration(ColumnNames[1], System.Data.DbType.Decimal, typeof(System.Int16), false, 1, AutoIncrementOverrides[1] ?? false, null, 0, false, false, false, @"Status", -999, 999, false, SequenceNameOverrides[1]);
			columns[2] = new DbColumnConfiguration(ColumnNames[2], System.Data.DbType.AnsiStringFixedLength, typeof(System.String), true, 2, AutoIncrementOverrides[2] ?? false, null, 2, false, false, false, @"CountryId", null, null, false, SequenceNameOverrides[2]);
			columns[3] = new DbColumnConfiguration(ColumnNames[3], System.Data.DbType.Decimal, typeof(System.Int32), false, 3, AutoIncrementOverrides[3] ?? false, null, 0, true, false, false, @"Regionid", -999999999, 999999999, false, SequenceNameOverrides[3]);

			return columns;
		}

		private static IDbRelationConfiguration[] MapForeignKeys()
		{
			// The list stays empty, so an empty array is returned.
			var foreignKeys = new System.Collections.Generic.List<IDbRelationConfiguration>();
			
			return foreignKeys.ToArray(); // converting list to array
		}

		/// <summary>
		/// Every constructor passes the shared ImmutableTableProperties, varying only the alias and
		/// column-alias prefixing.
		/// </summary>
		public RegionMeta() : base(ImmutableTableProperties, null, false)
		{
		}		
		
		public RegionMeta(string alias) : base(ImmutableTableProperties, alias, false)
		{
		}		

		public RegionMeta(bool setPrefixedColumnAliases) : base(ImmutableTableProperties, null, setPrefixedColumnAliases)
		{
		}		

		public RegionMeta(string alias, bool setPrefixedColumnAliases) : base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
		{
		}		

		public override IEntity NewEntity()
		{
			return new RegionEntity(this);
		}

		public override IObjectReader NewEntityReader()
		{
			return new EntityReader<RegionEntity>();
		}

		public override IDbTable Clone(string cloneAlias)
		{
			return new RegionMeta(cloneAlias);
		}

		public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
		{
			return new RegionMeta(cloneAlias, setPrefixedAliases);
		}

		// Columns
		public IDbColumn Regiondescription
		{
			// The getters index Columns in MapColumns order.
			get { return Columns[0]; }
		}

		public IDbColumn Status
		{
			get { return Columns[1]; }
		}

		public IDbColumn CountryId
		{
			get { return Columns[2]; }
		}

		public IDbColumn Regionid
		{
			get { return Columns[3]; }
		}

		// Child relations
		public override IDbTable[] GetChildTables()
		{
			// A new TerritoriesMeta is created on each call. GetChildRelations returns that
			// table's FK_Regionid, which pairs with the child table returned here.
			return new IDbTable[] {new TerritoriesMeta()};
		}

		public override DbRelation[] GetChildRelations()
		{
			return new DbRelation[] {new TerritoriesMeta().FK_Regionid};
		}
	}
}
