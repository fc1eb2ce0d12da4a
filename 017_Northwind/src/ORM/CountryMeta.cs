/*
 * Builds one shared description of the COUNTRY table from configuration and exposes it through
 * typed accessors. The static constructor fills per-column sequence and auto-increment settings
 * from application settings and column names from Catalog overrides. It then combines the four
 * columns and the continent foreign key into a single DbTableConfiguration. Every constructor
 * passes that configuration to the base class, so instances differ only by alias and
 * prefixed-alias flag. Column and relation properties read fixed array positions, and the
 * child-table methods link COUNTRY to Employees through three foreign keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;

using RentaRel.Core;

namespace Northwind.ORM
{
    [Serializable]
    public sealed class CountryMeta : SealedDbTable
    {
        #region Table Configurartion

        public static readonly CountryMeta Instance;
        private static readonly string[] SequenceNameOverrides;
        private static readonly bool?[] AutoIncrementOverrides;
        private static readonly string[] ColumnNames;

        private static readonly DbTableConfiguration ImmutableTableProperties;

        /// <summary>
        /// The order here matters: the arrays must exist before the config readers fill them, and
        /// MapTable must run after both readers because MapColumns reads all three arrays. Instance
        /// is created last because every constructor passes ImmutableTableProperties to the base
        /// class, which would still be null before MapTable.
        /// </summary>
        static CountryMeta()
        {
            SequenceNameOverrides = new string[4];
            AutoIncrementOverrides = new bool?[4];
            ColumnNames = new string[4];
            
            ReadSequenceOverrideFromConfig();
            ReadColumnNamesFromConfig();

            ImmutableTableProperties = MapTable();

            Instance = new CountryMeta();
        }

        private static void ReadSequenceOverrideFromConfig()
        {
            SequenceNameOverrides[0] = System.Configuration.ConfigurationManager.AppSettings["Northwind.COUNTRY.ID.SequenceName"];
            // A present setting turns auto-increment on for that column, and a missing one leaves
            // null, which MapColumns turns into false. For example, if only the ID setting exists,
            // column 0 gets auto-increment true with that sequence name, and the other three get
            // false with a null sequence.
            AutoIncrementOverrides[0] = SequenceNameOverrides[0] == null ? (bool?)null : true;
            SequenceNameOverrides[1] = System.Configuration.ConfigurationManager.AppSettings["Northwind.COUNTRY.NAME.SequenceName"];
            AutoIncrementOverrides[1] = SequenceNameOverrides[1] == null ? (bool?)null : true;
            SequenceNameOverrides[2] = System.Configuration.ConfigurationManager.AppSettings["Northwind.COUNTRY.STATUS.SequenceName"];
            AutoIncrementOverrides[2] = SequenceNameOverrides[2] == null ? (bool?)null : true;
            SequenceNameOverrides[3] = System.Configuration.ConfigurationManager.AppSettings["Northwind.COUNTRY.CONTINENTID.SequenceName"];
            AutoIncrementOverrides[3] = SequenceNameOverrides[3] == null ? (bool?)null : true;

        }

        private static void ReadColumnNamesFromConfig()
        {
            // Each column uses the Catalog override when there is one and its default name
            // otherwise. MapForeignKeys repeats the CONTINENTID lookup on its own, so both stay in
            // step.
            ColumnNames[0] = Catalog.GetColumnNameOverride("COUNTRY", "ID") ?? "ID";
            ColumnNames[1] = Catalog.GetColumnNameOverride("COUNTRY", "NAME") ?? "NAME";
            ColumnNames[2] = Catalog.GetColumnNameOverride("COUNTRY", "STATUS") ?? "STATUS";
            ColumnNames[3] = Catalog.GetColumnNameOverride("COUNTRY", "CONTINENTID") ?? "CONTINENTID";

        }

        private static DbTableConfiguration MapTable()
        {
            DbColumnConfiguration[] columns = MapColumns();
            IDbRelationConfiguration[] foreignKeys = MapForeignKeys();

            string tableName = Catalog.GetTableNameOverride("COUNTRY") ?? "COUNTRY";

            // The one name "ContinentParent" is passed next to the one foreign key.
            // GetContinentParentProperty reads that relation as index 0.
            return new DbTableConfiguration(
                tableName, 
                new Catalog(), columns, new int[] { 0 }, 
                new string[] { "ContinentParent" }, foreignKeys, false, null);

        }

        private static DbColumnConfiguration[] MapColumns()
        {
            // The array order fixes the indexes that Id, Name, Status and Continentid read from
            // Columns, and each entry also passes that same index as its fifth argument. Id takes
            // the full long range, and Status is bounded to -999 through +999. Name has length
            // 256, and Continentid is a fixed-length ANSI string of length 3.
            return new DbColumnConfiguration[] {

            new DbColumnConfiguration(
                    ColumnNames[0], System.Data.DbType.Decimal, typeof(long), false, 0, AutoIncrementOverrides[0] ?? false, null, 0, 
                    true, false, false, "Id", long.MinValue, long.MaxValue,
                    false, SequenceNameOverrides[0]),
            new DbColumnConfiguration(
                    ColumnNames[1], System.Data.DbType.String, typeof(string), false, 1, AutoIncrementOverrides[1] ?? false, null, 256, 
                    false, false, false, "Name", null, null,
                    false, SequenceNameOverrides[1]),
            new DbColumnConfiguration(
                    ColumnNames[2], System.Data.DbType.Decimal, typeof(short), false, 2, AutoIncrementOverrides[2] ?? false, null, 0, 
                    false, false, false, "Status", -999, +999,
                    false, SequenceNameOverrides[2]),
            new DbColumnConfiguration(
                    ColumnNames[3], System.Data.DbType.AnsiStringFixedLength, typeof(string), false, 3, AutoIncrementOverrides[3] ?? false, null, 3, 
                    false, true, false, "Continentid", null, null,
                    false, SequenceNameOverrides[3])};
        }

        private static IDbRelationConfiguration[] MapForeignKeys()
        {
            List<IDbRelationConfiguration> result = new List<IDbRelationConfiguration>();

            // The relation pairs CONTINENT.ID with COUNTRY.CONTINENTID. Because it is the only
            // entry, FK_Continentid reads it at ForeignKeys[0].
            result.Add(new DbRelationConfiguration<ContinentMeta, CountryMeta>(
                new string[] { (Catalog.GetColumnNameOverride("CONTINENT", "ID") ?? "ID") },
                new string[] { (Catalog.GetColumnNameOverride("COUNTRY", "CONTINENTID") ?? "CONTINENTID") }));

            return result.ToArray();
        }


        public CountryMeta()
            : base(ImmutableTableProperties, null, false)
        {
        }

        public CountryMeta(string alias)
            : base(ImmutableTableProperties, alias, false)
        {
        }

        public CountryMeta(bool setPrefixedColumnAliases)
            : base(ImmutableTableProperties, null, setPrefixedColumnAliases)
        {
        }

        public CountryMeta(string alias, bool setPrefixedColumnAliases)
            : base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
        {
        }

        #endregion

        #region Entity Factory

        public override IEntity NewEntity()
        {
            return new CountryEntity(this);
        }

        public override IObjectReader NewEntityReader()
        {
            return new EntityReader<CountryEntity>();
        }

        /// <summary>
        /// A clone gets a new instance with the same shared table configuration and the given
        /// alias.
        /// </summary>
        public override IDbTable Clone(string cloneAlias) 
        {
            return new CountryMeta(cloneAlias);
        }
        public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases) 
        {
            return new CountryMeta(cloneAlias, setPrefixedAliases);
        }

        #endregion
        #region Aliased Properties

        public IDbColumn Id
        {
            get { return Columns[0]; } 
        }

        public IDbColumn Name
        {
            get { return Columns[1]; } 
        }

        public IDbColumn Status
        {
            get { return Columns[2]; } 
        }

        public IDbColumn Continentid
        {
            get { return Columns[3]; } 
        }

        public DbRelation FK_Continentid
        {
            get { return ForeignKeys[0]; } 
        }

        public string GetContinentParentProperty(IDbColumn parentColumn)
        {
            return GetParentProperty(0, parentColumn);
        } 
		
		#endregion

        #region Child Table Union

        public override IDbTable[] GetChildTables()
        {
            return new IDbTable[] { new EmployeesMeta() };
        }

        public override DbRelation[] GetChildRelations()
        {
            // A separate EmployeesMeta is built for each of the three relations, which all run
            // from Employees to COUNTRY.
            return new DbRelation[] { (new EmployeesMeta().FK_Bornincountryid), (new EmployeesMeta().FK_Citizenofcountryid), (new EmployeesMeta().FK_Livesincountryid) };
        }

        #endregion
    }

}
