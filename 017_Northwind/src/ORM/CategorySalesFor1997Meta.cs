using System;
using System.Collections.Generic;
using System.Data;
using System.Configuration;
using RentaRel.Core;
using RentaRel.BusinessLayer;

namespace Northwind.ORM
{
    /// <summary>
    /// Database meta objects for Data Access are defined in this class. 
    /// </summary>
    [Serializable]
    public sealed class CategorySalesFor1997Meta: SealedDbTable
    {
        /// <summary>
        /// Singleton instance.
        /// </summary>
        public static readonly CategorySalesFor1997Meta Instance;

        #region Sequence/column names override
        /// <summary>
        /// One slot per column, indexed the same way as ColumnNames and MapColumns: 0 is
        /// CATEGORYNAME and 1 is CATEGORYSALES.
        /// </summary>
        private static readonly string[] SequenceNameOverrides = new string[2];
        private static readonly bool?[] AutoIncrementOverrides = new bool?[2];
        //If not empty, will override column names on the following lines.
        private static readonly string[] ColumnNames = new string[2];
        private static readonly DbTableConfiguration ImmutableTableProperties;
        /// <summary>
        /// Order matters: the overrides must be read before MapTable uses them, and MapTable must
        /// run before Instance is created, because every constructor passes
        /// ImmutableTableProperties to the base class.
        /// </summary>
        static CategorySalesFor1997Meta()
        {
            ReadSequenceOverrideFromConfig();
            ReadColumnNamesFromConfig();
            ImmutableTableProperties = MapTable();
            Instance = new CategorySalesFor1997Meta();
        }


        private static void ReadSequenceOverrideFromConfig()
        {
            SequenceNameOverrides[0] = ConfigurationManager.AppSettings["Northwind.CATEGORY_SALES_FOR_1997.CATEGORYNAME.SequenceName"];
            // A sequence name in app settings turns on auto-increment for the column; with no
            // setting the flag stays null and MapColumns falls back to false.
            AutoIncrementOverrides[0] = (SequenceNameOverrides[0] == null) ? (bool?)null: true;

            SequenceNameOverrides[1] = ConfigurationManager.AppSettings["Northwind.CATEGORY_SALES_FOR_1997.CATEGORYSALES.SequenceName"];
            AutoIncrementOverrides[1] = (SequenceNameOverrides[1] == null) ? (bool?)null: true;
        }

        private static void ReadColumnNamesFromConfig()
        {
            // Falls back to the default column name when the catalog has no override.
            ColumnNames[0] = Catalog.GetColumnNameOverride("CATEGORY_SALES_FOR_1997", "CATEGORYNAME") ?? "CATEGORYNAME";
            ColumnNames[1] = Catalog.GetColumnNameOverride("CATEGORY_SALES_FOR_1997", "CATEGORYSALES") ?? "CATEGORYSALES";
        }
        #endregion

        #region Metadata mappings
        private static DbTableConfiguration MapTable()
        {
            DbColumnConfiguration[] columns = MapColumns();
            IDbRelationConfiguration[] relations = MapForeignKeys();
            // Empty key arrays and no foreign keys: the table is mapped for reading the report
            // only, with no primary key to address single rows by.
            var result = new DbTableConfiguration(
                Catalog.GetTableNameOverride("CATEGORY_SALES_FOR_1997") ?? "CATEGORY_SALES_FOR_1997",
                new Northwind.ORM.Catalog(),
                columns,
                new int[0],
                new string[0],
                relations,
                true,
                null
            );

            return result;
        }


        private static DbColumnConfiguration[] MapColumns()
        {
            DbColumnConfiguration[] result = new DbColumnConfiguration[2];

            result[0] = new DbColumnConfiguration(ColumnNames[0], DbType.String, typeof(string), false, 0, AutoIncrementOverrides[0] ?? false, null, 30, false, false, false, "Categoryname", null, null, false, SequenceNameOverrides[0]);
            // Sales are stored as a database decimal but mapped to Int32 and nullable, with the
            // allowed range limited to Int32.MinValue through Int32.MaxValue.
            result[1] = new DbColumnConfiguration(ColumnNames[1], DbType.Decimal, typeof(System.Int32), true, 1, AutoIncrementOverrides[1] ?? false, null, 0, false, false, false, "Categorysales", Int32.MinValue, Int32.MaxValue, false, SequenceNameOverrides[1]);

            return result;
        }


        private static IDbRelationConfiguration[] MapForeignKeys()
        {
            List<IDbRelationConfiguration> result = new List<IDbRelationConfiguration>();

            return result.ToArray();
        }
        #endregion

        #region Instance constructors
        /// <summary>
        /// Creates an instance of the current class.
        /// </summary>
        public CategorySalesFor1997Meta(): base(ImmutableTableProperties, null, false)
        {
        }


        /// <summary>
        /// Creates an instance of the current class. Overrides table's SQL alias with the specified one.
        /// </summary>
        /// <param name="alias">Overriding SQL alias.</param>
        public CategorySalesFor1997Meta(string alias): base(ImmutableTableProperties, alias, false)
        {
        }


        /// <summary>
        /// Creates an instance of the current class.
        /// </summary>
        /// <param name="setPrefixedColumnAliases">If true, prefixes all column SQL aliases with the table SQL alias.</param>
        public CategorySalesFor1997Meta(bool setPrefixedColumnAliases): base(ImmutableTableProperties, null, setPrefixedColumnAliases)
        {
        }


        /// <summary>
        /// Creates an instance of the current class. The table is bound with SQL alias 
        /// and, if setPrefixedColumnAliases is true, all its columns are bound with 
        /// SQL aliases prefixed with the table SQL alias.
        /// </summary>
        /// <param name="alias">Table SQL alias.</param>
        /// <param name="setPrefixedColumnAliases">If true, prefixes all column SQL aliases with the table SQL alias.</param>
        public CategorySalesFor1997Meta(string alias, bool setPrefixedColumnAliases): base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
        {
        }
        #endregion

        /// <summary>
        /// Creates a new container instance for HPO ORM.
        /// </summary>
        /// <returns>New container instance for HPO ORM.</returns>
        public override IEntity NewEntity() { return new CategorySalesFor1997Entity(this); }


        /// <summary>
        /// Creates an entity reader for the current meta.
        /// </summary>
        public override IObjectReader NewEntityReader() { return new EntityReader<CategorySalesFor1997Entity>(); }


        /// <summary>
        /// Creates an exact copy of the current table meta with the specified alias.
        /// </summary>
        /// <param name="cloneAlias">Table meta alias.</param>
        public override IDbTable Clone(string cloneAlias) { return new CategorySalesFor1997Meta(cloneAlias); }


        /// <summary>
        /// Creates an exact copy of the current table meta with the specified alias.
        /// </summary>
        /// <param name="cloneAlias">Table meta alias.</param>
        /// <param name="setPrefixedAliases">If True, table name will be prefixed for all columns.</param>
        public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases) { return new CategorySalesFor1997Meta(cloneAlias, setPrefixedAliases); }


        #region Columns
        /// <summary>
        /// Returns the table column meta that corresponds to `Categoryname` database column.
        /// </summary>
        public IDbColumn Categoryname { get { return this.Columns[0]; } }


        /// <summary>
        /// Returns the table column meta that corresponds to `Categorysales` database column.
        /// </summary>
        public IDbColumn Categorysales { get { return this.Columns[1]; } }
        #endregion

        #region Table relations
        /// <summary>
        /// Returns all tables that are children, grandchildren or other kind of descendants of the current table's meta.
        /// </summary>
        public override IDbTable[] GetChildTables()
        {
            // The report table has no child tables, so an empty array is returned.
            List<IDbTable> tables = new List<IDbTable>();
            return tables.ToArray();
        }


        /// <summary>
        /// Returns all relations that participate in the creation of the information about child, grandchild and other kind of descendant tables.
        /// </summary>
        public override DbRelation[] GetChildRelations()
        { 
            // Likewise no child relations, matching the empty foreign key list.
            List<DbRelation> relations = new List<DbRelation>();
            return relations.ToArray();
        }
        #endregion
    }
}
