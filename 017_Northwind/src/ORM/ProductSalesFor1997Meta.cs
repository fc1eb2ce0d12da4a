/*
 * Maps the PRODUCT_SALES_FOR_1997 source for the ORM with three columns and no relations. Its
 * static constructor gathers sequence and column name overrides, builds one shared immutable
 * configuration, and then creates Instance. Every constructor and clone reuses that configuration
 * with its own alias settings, and the source reports no child tables.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using RentaRel.Core;
namespace Northwind.ORM
{
	[Serializable]
	public sealed class ProductSalesFor1997Meta : SealedDbTable
	{
		public static readonly ProductSalesFor1997Meta Instance;
        /// <summary>
        /// Each array has three slots in column order CATEGORYNAME, PRODUCTNAME, PRODUCTSALES, and
        /// MapColumns reads them back by those indexes.
        /// </summary>
        private static readonly string[] SequenceNameOverrides = new string[3];
        private static readonly bool?[] AutoIncrementOverrides = new bool?[3];
        private static readonly string[] ColumnNames = new string[3];
        private static readonly DbTableConfiguration ImmutableTableProperties;

        /// <summary>
        /// Overrides are read before MapTable runs, and Instance is created after it, because
        /// constructors pass ImmutableTableProperties to the base class.
        /// </summary>
        static ProductSalesFor1997Meta()
		{
            ReadSequenceOverrideFromConfig();
            ReadColumnNamesFromConfig();
            ImmutableTableProperties = MapTable();
            Instance = new ProductSalesFor1997Meta();
		}

        private static void ReadSequenceOverrideFromConfig()
        {
            SequenceNameOverrides[0] = ConfigurationManager.AppSettings[@"Northwind.PRODUCT_SALES_FOR_1997.CATEGORYNAME.SequenceName"];
            // A configured sequence name marks the column auto-increment. Without one the entry
            // stays null and becomes false in MapColumns.
            AutoIncrementOverrides[0] = SequenceNameOverrides[0] == null ? null : (bool?)true;
            SequenceNameOverrides[1] = ConfigurationManager.AppSettings[@"Northwind.PRODUCT_SALES_FOR_1997.PRODUCTNAME.SequenceName"];
            AutoIncrementOverrides[1] = SequenceNameOverrides[1] == null ? null : (bool?)true;
            SequenceNameOverrides[2] = ConfigurationManager.AppSettings[@"Northwind.PRODUCT_SALES_FOR_1997.PRODUCTSALES.SequenceName"];
            AutoIncrementOverrides[2] = SequenceNameOverrides[2] == null ? null : (bool?)true;
        }

        private static void ReadColumnNamesFromConfig()
        {
            // A null catalog override leaves the upper-case default name.
            ColumnNames[0] = Northwind.ORM.Catalog.GetColumnNameOverride(@"PRODUCT_SALES_FOR_1997", @"CATEGORYNAME") ?? @"CATEGORYNAME";
            ColumnNames[1] = Northwind.ORM.Catalog.GetColumnNameOverride(@"PRODUCT_SALES_FOR_1997", @"PRODUCTNAME") ?? @"PRODUCTNAME";
            ColumnNames[2] = Northwind.ORM.Catalog.GetColumnNameOverride(@"PRODUCT_SALES_FOR_1997", @"PRODUCTSALES") ?? @"PRODUCTSALES";
        }

        private static DbTableConfiguration MapTable()
        {
            var _columns = MapColumns();
            var _fks = MapForeignKeys();
            var alias = Northwind.ORM.Catalog.GetTableNameOverride(@"PRODUCT_SALES_FOR_1997") ?? @"PRODUCT_SALES_FOR_1997";
            var catalog = new Northwind.ORM.Catalog();
            // Both arrays are empty, so no column is listed the way ContinentMeta lists its ID
            // column. The boolean that ContinentMeta passes as false is true here.
            return new DbTableConfiguration(alias, catalog, _columns, new int[] {}, new string[] {}, _fks, true, null);
        }
        private static DbColumnConfiguration[] MapColumns()
        {
            var config = new DbColumnConfiguration[3];

            // Category and product names map to DbType.String, with sizes 30 and 80.
            config[0] = new DbColumnConfiguration(
                ColumnNames[0],
                System.Data.DbType.String,
                typeof(System.String),
                false,
                0,
                AutoIncrementOverrides[0] ?? false,
                null,
                30,
                false,
                false,
                false,
                @"Categoryname",
                null,
                null,
                false,
                SequenceNameOverrides[0]);

            config[1] = new DbColumnConfiguration(
                ColumnNames[1],
                System.Data.DbType.String,
                typeof(System.String),
                false,
                1,
                AutoIncrementOverrides[1] ?? false,
                null,
                80,
                false,
                false,
                false,
                @"Productname",
                null,
                null,
                false,
                SequenceNameOverrides[1]);

            // PRODUCTSALES is a decimal read as Int32 and bounded by int.MinValue and
            // int.MaxValue. It is the only column here whose fourth argument is true.
            config[2] = new DbColumnConfiguration(
                ColumnNames[2],
                System.Data.DbType.Decimal,
                typeof(System.Int32),
                true,
                2,
                AutoIncrementOverrides[2] ?? false,
                null,
                0,
                false,
                false,
                false,
                @"Productsales",
                int.MinValue,
                int.MaxValue,
                false,
                SequenceNameOverrides[2]);

            return config;
        }
        /// <summary>
        /// Returns an empty array, so the mapping carries no relations and defines no foreign key
        /// accessor.
        /// </summary>
        private static IDbRelationConfiguration[] MapForeignKeys()
        {
            var _relations = new System.Collections.Generic.List<IDbRelationConfiguration>();
            return _relations.ToArray();
        }


        /// <summary>
        /// The Clone overloads call these constructors, so every clone shares
        /// ImmutableTableProperties and differs only in alias settings.
        /// </summary>
        public ProductSalesFor1997Meta()
			: base(ImmutableTableProperties, null, false)
		{}
		public ProductSalesFor1997Meta(string alias)
			: base(ImmutableTableProperties, alias, false)
		{}
		public ProductSalesFor1997Meta(bool setPrefixedColumnAliases)
			: base(ImmutableTableProperties, null, setPrefixedColumnAliases)
		{}
		public ProductSalesFor1997Meta(string alias, bool setPrefixedColumnAliases)
			: base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
		{}

		public override IEntity NewEntity()
		{
			return new ProductSalesFor1997Entity(this);
		}

		public override IObjectReader NewEntityReader()
		{
			return new EntityReader<ProductSalesFor1997Entity>();
		}
		
		public override IDbTable Clone(string cloneAlias)
		{
			return new ProductSalesFor1997Meta(cloneAlias);
		}

		public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
		{
			return new ProductSalesFor1997Meta(cloneAlias, setPrefixedAliases);
		}

	
		/// <summary>
		/// Accessors read columns by fixed slot, so they follow the order built in MapColumns.
		/// </summary>
		public IDbColumn Categoryname {
    		get { return Columns[0]; }
		}
		public IDbColumn Productname {
    		get { return Columns[1]; }
		}
		public IDbColumn Productsales {
    		get { return Columns[2]; }
		}

		/// <summary>
		/// Both child methods return new empty arrays, so the source reports no child tables or
		/// relations.
		/// </summary>
		public override IDbTable[] GetChildTables()
		{
			return new IDbTable[] { };
		}

		public override DbRelation[] GetChildRelations()
		{
			return new DbRelation[] { };
		}

	}
}
