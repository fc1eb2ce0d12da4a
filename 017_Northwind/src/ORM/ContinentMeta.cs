/*
 * Maps the CONTINENT table for the ORM. A static constructor reads per-column sequence overrides
 * from app settings and column name overrides from the catalog, then builds one immutable table
 * configuration shared by every instance, and finally creates Instance. Instances differ only in
 * alias and column-alias prefixing. Columns and the planet foreign key are reached by fixed index,
 * and the country table is reported as the child.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using RentaRel.Core;
namespace Northwind.ORM
{
	[Serializable]
	public sealed class ContinentMeta : SealedDbTable
	{
		public static readonly ContinentMeta Instance;
        /// <summary>
        /// The three static arrays are indexed by column position 0 to 3 (ID, NAME, STATUS,
        /// PLANETID), and MapColumns reads them back by those same indexes.
        /// </summary>
        private static readonly string[] SequenceNameOverrides = new string[4];
        private static readonly bool?[] AutoIncrementOverrides = new bool?[4];
        private static readonly string[] ColumnNames = new string[4];
        private static readonly DbTableConfiguration ImmutableTableProperties;

        /// <summary>
        /// Order matters here. MapTable reads the arrays filled by the two earlier calls, and
        /// Instance comes last because its constructor passes ImmutableTableProperties to the base
        /// class.
        /// </summary>
        static ContinentMeta()
		{
            ReadSequenceOverrideFromConfig();
            ReadColumnNamesFromConfig();
            ImmutableTableProperties = MapTable();
            Instance = new ContinentMeta();
		}

        private static void ReadSequenceOverrideFromConfig()
        {
            SequenceNameOverrides[0] = ConfigurationManager.AppSettings[@"Northwind.CONTINENT.ID.SequenceName"];
            // A column becomes auto-increment only when a sequence name is configured for it. For
            // example, setting Northwind.CONTINENT.ID.SequenceName makes entry 0 true, while a
            // missing setting leaves null, which MapColumns turns into false.
            AutoIncrementOverrides[0] = SequenceNameOverrides[0] == null ? null : (bool?)true;
            SequenceNameOverrides[1] = ConfigurationManager.AppSettings[@"Northwind.CONTINENT.NAME.SequenceName"];
            AutoIncrementOverrides[1] = SequenceNameOverrides[1] == null ? null : (bool?)true;
            SequenceNameOverrides[2] = ConfigurationManager.AppSettings[@"Northwind.CONTINENT.STATUS.SequenceName"];
            AutoIncrementOverrides[2] = SequenceNameOverrides[2] == null ? null : (bool?)true;
            SequenceNameOverrides[3] = ConfigurationManager.AppSettings[@"Northwind.CONTINENT.PLANETID.SequenceName"];
            AutoIncrementOverrides[3] = SequenceNameOverrides[3] == null ? null : (bool?)true;
        }

        private static void ReadColumnNamesFromConfig()
        {
            // Each name falls back to the upper-case default when the catalog returns null for
            // that table and column.
            ColumnNames[0] = Northwind.ORM.Catalog.GetColumnNameOverride(@"CONTINENT", @"ID") ?? @"ID";
            ColumnNames[1] = Northwind.ORM.Catalog.GetColumnNameOverride(@"CONTINENT", @"NAME") ?? @"NAME";
            ColumnNames[2] = Northwind.ORM.Catalog.GetColumnNameOverride(@"CONTINENT", @"STATUS") ?? @"STATUS";
            ColumnNames[3] = Northwind.ORM.Catalog.GetColumnNameOverride(@"CONTINENT", @"PLANETID") ?? @"PLANETID";
        }

        private static DbTableConfiguration MapTable()
        {
            var _columns = MapColumns();
            var _fks = MapForeignKeys();
            var alias = Northwind.ORM.Catalog.GetTableNameOverride(@"CONTINENT") ?? @"CONTINENT";
            var catalog = new Northwind.ORM.Catalog();
            // The int array lists column index 0 (ID). The string array holds one name,
            // PlanetParent, for the one relation from MapForeignKeys.
            return new DbTableConfiguration(alias, catalog, _columns, new int[] {0}, new string[] {@"PlanetParent"}, _fks, false, null);
        }
        private static DbColumnConfiguration[] MapColumns()
        {
            var config = new DbColumnConfiguration[4];

            // Each entry uses its array slot as the index into ColumnNames and the override
            // arrays, and passes that index again as an argument.
            config[0] = new DbColumnConfiguration(
                ColumnNames[0],
                System.Data.DbType.AnsiStringFixedLength,
                typeof(System.String),
                false,
                0,
                AutoIncrementOverrides[0] ?? false,
                null,
                3,
                true,
                false,
                false,
                @"Id",
                null,
                null,
                false,
                SequenceNameOverrides[0]);

            config[1] = new DbColumnConfiguration(
                ColumnNames[1],
                System.Data.DbType.AnsiString,
                typeof(System.String),
                false,
                1,
                AutoIncrementOverrides[1] ?? false,
                null,
                128,
                false,
                false,
                false,
                @"Name",
                null,
                null,
                false,
                SequenceNameOverrides[1]);

            // STATUS is stored as a decimal but exposed as Int16, with -9 and 9 passed as its
            // bounds.
            config[2] = new DbColumnConfiguration(
                ColumnNames[2],
                System.Data.DbType.Decimal,
                typeof(System.Int16),
                false,
                2,
                AutoIncrementOverrides[2] ?? false,
                null,
                0,
                false,
                false,
                false,
                @"Status",
                -9,
                9,
                false,
                SequenceNameOverrides[2]);

            // PLANETID differs from the other columns in its fourth and tenth arguments, both
            // true.
            config[3] = new DbColumnConfiguration(
                ColumnNames[3],
                System.Data.DbType.AnsiString,
                typeof(System.String),
                true,
                3,
                AutoIncrementOverrides[3] ?? false,
                null,
                64,
                false,
                true,
                false,
                @"Planetid",
                null,
                null,
                false,
                SequenceNameOverrides[3]);

            return config;
        }
        private static IDbRelationConfiguration[] MapForeignKeys()
        {
            var _relations = new System.Collections.Generic.List<IDbRelationConfiguration>();
            // Links PLANET.NAME as the parent side to CONTINENT.PLANETID, resolving both names
            // through catalog overrides just as the column names above are resolved.
            _relations.Add(new DbRelationConfiguration<PlanetMeta, ContinentMeta>(new string[] {(Northwind.ORM.Catalog.GetColumnNameOverride(@"PLANET", @"NAME") ?? @"NAME")}, new string[] {(Northwind.ORM.Catalog.GetColumnNameOverride(@"CONTINENT", @"PLANETID") ?? @"PLANETID")}) );
            return _relations.ToArray();
        }


        /// <summary>
        /// The Clone overloads below call these constructors, so a clone gets the new alias but
        /// shares the same configuration.
        /// </summary>
        public ContinentMeta()
			: base(ImmutableTableProperties, null, false)
		{}
		public ContinentMeta(string alias)
			: base(ImmutableTableProperties, alias, false)
		{}
		public ContinentMeta(bool setPrefixedColumnAliases)
			: base(ImmutableTableProperties, null, setPrefixedColumnAliases)
		{}
		public ContinentMeta(string alias, bool setPrefixedColumnAliases)
			: base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
		{}

		public override IEntity NewEntity()
		{
			return new ContinentEntity(this);
		}

		public override IObjectReader NewEntityReader()
		{
			return new EntityReader<ContinentEntity>();
		}
		
		public override IDbTable Clone(string cloneAlias)
		{
			return new ContinentMeta(cloneAlias);
		}

		public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
		{
			return new ContinentMeta(cloneAlias, setPrefixedAliases);
		}

	
		/// <summary>
		/// These accessors depend on the slot order set in MapColumns. Reordering there changes
		/// what Id, Name, Status and Planetid return.
		/// </summary>
		public IDbColumn Id {
    		get { return Columns[0]; }
		}
		public IDbColumn Name {
    		get { return Columns[1]; }
		}
		public IDbColumn Status {
    		get { return Columns[2]; }
		}
		public IDbColumn Planetid {
    		get { return Columns[3]; }
		}
		/// <summary>
		/// Index 0 is the only relation that MapForeignKeys adds.
		/// </summary>
		public DbRelation FK_Planetid {
			get { return ForeignKeys[0]; }
		}

		/// <summary>
		/// Passes relation index 0, the planet relation, to GetParentProperty.
		/// </summary>
		public string GetPlanetParentProperty(IDbColumn parentColumn)
		{
			return GetParentProperty(0, parentColumn);
		}

		/// <summary>
		/// Builds a new CountryMeta on each call. GetChildRelations likewise returns that table's
		/// Continentid foreign key.
		/// </summary>
		public override IDbTable[] GetChildTables()
		{
			return new IDbTable[] {new CountryMeta()};
		}

		public override DbRelation[] GetChildRelations()
		{
			return new DbRelation[] {new CountryMeta().FK_Continentid};
		}

	}
}
