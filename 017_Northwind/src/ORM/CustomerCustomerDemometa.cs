/*
 * Maps the CUSTOMERCUSTOMERDEMO table: four numeric columns, Id as primary key, and foreign keys
 * to CUSTOMERDEMOGRAPHICS and CUSTOMERS. The static constructor reads sequence and column-name
 * overrides from configuration. It then builds one shared DbTableConfiguration, which every
 * instance, including the singleton Instance, passes to its base. Column and foreign-key
 * properties index the base collections by the positions fixed in MapColumns and MapForeignKeys.
 */
using System;
using System.Configuration;
using RentaRel.Core;
using Northwind.BL;

namespace Northwind.ORM
{
	[Serializable]
	public sealed class CustomercustomerdemoMeta : SealedDbTable
	{
		public static readonly CustomercustomerdemoMeta Instance; 
		// DATABASE CATALOG AND COLUMN NAMES CAN BE OVERRIDDEN:
		// override catalog name in the business layer configuration file: ormMappings/addCatalogMapping
		// override column name in the business layer configuration file: ormMappings/addColumnMapping
		private static readonly string[] SequenceNameOverrides;
		/// <summary>
		/// Each array has one slot per column, in MapColumns order: Status, Id, Customersid,
		/// Customerdemographicsid.
		/// </summary>
		private static readonly bool?[] AutoIncrementOverrides;
		private static readonly string[] ColumnNames;
		static CustomercustomerdemoMeta()
		{
			SequenceNameOverrides = new string[4];
			AutoIncrementOverrides = new bool?[4];
			ColumnNames = new string[4];
			// The order of these steps matters. MapTable reads the override arrays through
			// MapColumns, so they must be filled first. ImmutableTableProperties must be set
			// before Instance is constructed, because every constructor passes it to the base.
			ReadSequenceOverrideFromConfig();
			ReadColumnNamesFromConfig();
			ImmutableTableProperties = MapTable();
			// creating instance of this class
 			Instance = new CustomercustomerdemoMeta();
		}
		
		private static void ReadSequenceOverrideFromConfig()
		{
  			SequenceNameOverrides[0] = ConfigurationManager.AppSettings[@"Northwind.CUSTOMERCUSTOMERDEMO.STATUS.SequenceName"];
			// A configured sequence name sets the column's flag to true; a missing app setting
			// leaves it null, which MapColumns turns into false. For example, if ID.SequenceName
			// is set, slot 1 becomes true.
			AutoIncrementOverrides[0] = SequenceNameOverrides[0] == null? (bool?)null : true;
  			SequenceNameOverrides[1] = ConfigurationManager.AppSettings[@"Northwind.CUSTOMERCUSTOMERDEMO.ID.SequenceName"];
			AutoIncrementOverrides[1] = SequenceNameOverrides[1] == null? (bool?)null : true;
  			SequenceNameOverrides[2] = ConfigurationManager.AppSettings[@"Northwind.CUSTOMERCUSTOMERDEMO.CUSTOMERSID.SequenceName"];
			AutoIncrementOverrides[2] = SequenceNameOverrides[2] == null? (bool?)null : true;
  			SequenceNameOverrides[3] = ConfigurationManager.AppSettings[@"Northwind.CUSTOMERCUSTOMERDEMO.CUSTOMERDEMOGRAPHICSID.SequenceName"];
			AutoIncrementOverrides[3] = SequenceNameOverrides[3] == null? (bool?)null : true;
		}

		private static void ReadColumnNamesFromConfig()
		{
			// A name configured in Catalog takes precedence; otherwise the physical name shown
			// here is used.
			ColumnNames[0] = Catalog.GetColumnNameOverride("CUSTOMERCUSTOMERDEMO", "STATUS") ?? @"STATUS";
			ColumnNames[1] = Catalog.GetColumnNameOverride("CUSTOMERCUSTOMERDEMO", "ID") ?? @"ID";
			ColumnNames[2] = Catalog.GetColumnNameOverride("CUSTOMERCUSTOMERDEMO", "CUSTOMERSID") ?? @"CUSTOMERSID";
			ColumnNames[3] = Catalog.GetColumnNameOverride("CUSTOMERCUSTOMERDEMO", "CUSTOMERDEMOGRAPHICSID") ?? @"CUSTOMERDEMOGRAPHICSID";
		}

		// Using singleton instance of immutable table properties because this object will be shared among all instances of CustomercustomerdemoMeta
		private static readonly DbTableConfiguration ImmutableTableProperties;

		private static DbTableConfiguration MapTable()
		{
			DbColumnConfiguration[] columns = MapColumns();
			IDbRelationConfiguration[] foreignKeys = MapForeignKeys();

			string tableNameOverride = Catalog.GetTableNameOverride("CUSTOMERCUSTOMERDEMO");
			DbTableConfiguration config;
			// The primary key is column index 1 (Id). The two parent-property names follow the
			// same order as the foreign keys, matching indexes 0 and 1 in the GetParentProperty
			// calls below.
			config = new DbTableConfiguration(tableNameOverride ?? @"CUSTOMERCUSTOMERDEMO", new Catalog(), columns,  new[] {1}, new[] {@"CustomerdemographicsParent",@"CustomersParent"}, foreignKeys,  false, null);
			return config;
		}

		private static DbColumnConfiguration[] MapColumns()
		{
			DbColumnConfiguration[] columns = new DbColumnConfiguration[4];
 			// Id is the only column with true in the ninth argument, and the two foreign-key
 			// columns are the only ones with true in the tenth. The bounds are -999 to 999 for the
 			// Int16 Status and -999999999 to 999999999 for the Int32 columns.
 			columns[0] = new DbColumnConfiguration(ColumnNames[0], System.Data.DbType.Decimal, typeof(System.Int16), false, 0, AutoIncrementOverrides[0] ?? false, null, 0, false, false, false, @"Status", -999, 999, false, SequenceNameOverrides[0]);
			columns[1] = new DbColumnConfiguration(ColumnNames[1], System.Data.DbType.Decimal, typeof(System.Int32), false, 1, AutoIncrementOverrides[1] ?? false, null, 0, true, false, false, @"Id", -999999999, 999999999, false, SequenceNameOverrides[1]);
			columns[2] = new DbColumnConfiguration(ColumnNames[2], System.Data.DbType.Decimal, typeof(System.Int32), false, 2, AutoIncrementOverrides[2] ?? false, null, 0, false, true, false, @"Customersid", -999999999, 999999999, false, SequenceNameOverrides[2]);
			columns[3] = new DbColumnConfiguration(ColumnNames[3], System.Data.DbType.Decimal, typeof(System.Int32), false, 3, AutoIncrementOverrides[3] ?? false, null, 0, false, true, false, @"Customerdemographicsid", -999999999, 999999999, false, SequenceNameOverrides[3]);

			return columns;
		}

		private static IDbRelationConfiguration[] MapForeignKeys()
		{
			var foreignKeys = new System.Collections.Generic.List<IDbRelationConfiguration>();
			string[] parentColumnNames;
			string[] childColumnNames;
			// Both column names go through the same override lookup as ReadColumnNamesFromConfig,
			// so a renamed column stays consistent in the relation.
			parentColumnNames = new [] {Catalog.GetColumnNameOverride("CUSTOMERDEMOGRAPHICS", "ID") ?? @"ID"};
			childColumnNames = new [] {Catalog.GetColumnNameOverride("CUSTOMERCUSTOMERDEMO", "CUSTOMERDEMOGRAPHICSID") ?? @"CUSTOMERDEMOGRAPHICSID"};
			// The order of adding fixes the relation indexes: CUSTOMERDEMOGRAPHICS is 0 and
			// CUSTOMERS is 1, which the FK properties and the parent-property getters use.
			foreignKeys.Add(new DbRelationConfiguration<CustomerdemographicsMeta, CustomercustomerdemoMeta>(parentColumnNames, childColumnNames));
			parentColumnNames = new [] {Catalog.GetColumnNameOverride("CUSTOMERS", "ID") ?? @"ID"};
			childColumnNames = new [] {Catalog.GetColumnNameOverride("CUSTOMERCUSTOMERDEMO", "CUSTOMERSID") ?? @"CUSTOMERSID"};
			foreignKeys.Add(new DbRelationConfiguration<CustomersMeta, CustomercustomerdemoMeta>(parentColumnNames, childColumnNames));
			
			return foreignKeys.ToArray(); // converting list to array
		}

		/// <summary>
		/// Every constructor shares ImmutableTableProperties; only the alias and column-alias
		/// prefixing vary.
		/// </summary>
		public CustomercustomerdemoMeta() : base(ImmutableTableProperties, null, false)
		{
		}		
		
		public CustomercustomerdemoMeta(string alias) : base(ImmutableTableProperties, alias, false)
		{
		}		

		public CustomercustomerdemoMeta(bool setPrefixedColumnAliases) : base(ImmutableTableProperties, null, setPrefixedColumnAliases)
		{
		}		

		public CustomercustomerdemoMeta(string alias, bool setPrefixedColumnAliases) : base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
		{
		}		

		public override IEntity NewEntity()
		{
			return new CustomercustomerdemoEntity(this);
		}

		public override IObjectReader NewEntityReader()
		{
			return new EntityReader<CustomercustomerdemoEntity>();
		}

		public override IDbTable Clone(string cloneAlias)
		{
			// This overload leaves prefixed column aliases off.
			return new CustomercustomerdemoMeta(cloneAlias);
		}

		public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
		{
			return new CustomercustomerdemoMeta(cloneAlias, setPrefixedAliases);
		}

		// Columns
		public IDbColumn Status
		{
			// Each getter indexes Columns by its position in MapColumns, so reordering MapColumns
			// changes what these return.
			get { return Columns[0]; }
		}

		public IDbColumn Id
		{
			get { return Columns[1]; }
		}

		public IDbColumn Customersid
		{
			get { return Columns[2]; }
		}

		public IDbColumn Customerdemographicsid
		{
			get { return Columns[3]; }
		}

		// Foreign Keys
		public DbRelation FK_Customerdemographicsid
		{
			get { return ForeignKeys[0]; }
		}

		public DbRelation FK_Customersid
		{
			get { return ForeignKeys[1]; }
		}

		// Parent Properties on EntityMeta (performance improvement)
		public string GetCustomerdemographicsParentProperty(IDbColumn parentColumn)
		{
			// The first argument is the relation index from MapForeignKeys.
			return GetParentProperty(0, parentColumn);
		}

		public string GetCustomersParentProperty(IDbColumn parentColumn)
		{
			return GetParentProperty(1, parentColumn);
		}

		// Child relations
		public override IDbTable[] GetChildTables()
		{
			// Both methods return empty arrays, so no child tables or child relations are reported
			// for this table.
			return new IDbTable[0];
		}

		public override DbRelation[] GetChildRelations()
		{
			return new DbRelation[0];
		}
	}
}
