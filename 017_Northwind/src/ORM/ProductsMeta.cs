namespace Northwind.ORM
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using RentaRel.Core;
    using System.Configuration;

    /// <summary>
    /// Represents table PRODUCTS.
    /// </summary>
    [Serializable]
    public sealed class ProductsMeta : SealedDbTable
    {
        /// <summary>
        /// Column sequence overrides.
        /// </summary>
        private static readonly string[] SequenceNameOverrides = new string[11];
        /// <summary>
        /// Null means no override, so MapColumns falls back to false; true is set only when a
        /// sequence name is configured for that column.
        /// </summary>
        private static readonly bool?[] AutoIncrementOverrides = new bool?[11];
        /// <summary>
        /// Index order here must match the column order in MapColumns and the Columns[n] indexes
        /// used by the column properties, from PRODUCTID at 0 to STATUS at 10.
        /// </summary>
        private static readonly string[] ColumnNames = new string[11];

        static ProductsMeta()
        {
            ReadSequenceOverrideFromConfig();
            ReadColumnNamesFromConfig();
            // Built after both config readers have run, because MapTable copies ColumnNames,
            // SequenceNameOverrides and AutoIncrementOverrides into the configuration; reordering
            // these calls would map the default names with no sequences.
            ImmutableTableProperties = MapTable();

            // Created last so the parameterless constructor receives a non-null
            // ImmutableTableProperties; a static field initializer for Instance would run before
            // this constructor body and pass null to the base.
            Instance = new ProductsMeta();
        }

        /// <summary>
        /// Reads one optional app setting per column, keyed as
        /// "Northwind.PRODUCTS.&lt;COLUMN&gt;.SequenceName". A missing key leaves the slot null and
        /// the column non-auto-increment.
        /// </summary>
        private static void ReadSequenceOverrideFromConfig()
        {
            SequenceNameOverrides[0] = ConfigurationManager.AppSettings["Northwind.PRODUCTS.PRODUCTID.SequenceName"];
            // Any configured value, even an empty string, is non-null and so turns auto-increment
            // on for that column.
            AutoIncrementOverrides[0] = SequenceNameOverrides[0] != null ? true : (bool?)null;
            SequenceNameOverrides[1] = ConfigurationManager.AppSettings["Northwind.PRODUCTS.PRODUCTNAME.SequenceName"];
            AutoIncrementOverrides[1] = SequenceNameOverrides[1] != null ? true : (bool?)null;
            SequenceNameOverrides[2] = ConfigurationManager.AppSettings["Northwind.PRODUCTS.SUPPLIERID.SequenceName"];
            AutoIncrementOverrides[2] = SequenceNameOverrides[2] != null ? true : (bool?)null;
            SequenceNameOverrides[3] = ConfigurationManager.AppSettings["Northwind.PRODUCTS.CATEGORYID.SequenceName"];
            AutoIncrementOverrides[3] = SequenceNameOverrides[3] != null ? true : (bool?)null;
            SequenceNameOverrides[4] = ConfigurationManager.AppSettings["Northwind.PRODUCTS.QUANTITYPERUNIT.SequenceName"];
            AutoIncrementOverrides[4] = SequenceNameOverrides[4] != null ? true : (bool?)null;
            SequenceNameOverrides[5] = ConfigurationManager.AppSettings["Northwind.PRODUCTS.UNITPRICE.SequenceName"];
            AutoIncrementOverrides[5] = SequenceNameOverrides[5] != null ? true : (bool?)null;
            SequenceNameOverrides[6] = ConfigurationManager.AppSettings["Northwind.PRODUCTS.UNITSINSTOCK.SequenceName"];
            AutoIncrementOverrides[6] = SequenceNameOverrides[6] != null ? true : (bool?)null;
            SequenceNameOverrides[7] = ConfigurationManager.AppSettings["Northwind.PRODUCTS.UNITSONORDER.SequenceName"];
            AutoIncrementOverrides[7] = SequenceNameOverrides[7] != null ? true : (bool?)null;
            SequenceNameOverrides[8] = ConfigurationManager.AppSettings["Northwind.PRODUCTS.REORDERLEVEL.SequenceName"];
            AutoIncrementOverrides[8] = SequenceNameOverrides[8] != null ? true : (bool?)null;
            SequenceNameOverrides[9] = ConfigurationManager.AppSettings["Northwind.PRODUCTS.DISCONTINUED.SequenceName"];
            AutoIncrementOverrides[9] = SequenceNameOverrides[9] != null ? true : (bool?)null;
            SequenceNameOverrides[10] = ConfigurationManager.AppSettings["Northwind.PRODUCTS.STATUS.SequenceName"];
            AutoIncrementOverrides[10] = SequenceNameOverrides[10] != null ? true : (bool?)null;
        }

        /// <summary>
        /// Each column falls back to its default upper-case name when the catalog returns no
        /// override.
        /// </summary>
        private static void ReadColumnNamesFromConfig()
        {
            ColumnNames[0] = Catalog.GetColumnNameOverride("PRODUCTS", "PRODUCTID") ?? "PRODUCTID";
            ColumnNames[1] = Catalog.GetColumnNameOverride("PRODUCTS", "PRODUCTNAME") ?? "PRODUCTNAME";
            ColumnNames[2] = Catalog.GetColumnNameOverride("PRODUCTS", "SUPPLIERID") ?? "SUPPLIERID";
            ColumnNames[3] = Catalog.GetColumnNameOverride("PRODUCTS", "CATEGORYID") ?? "CATEGORYID";
            ColumnNames[4] = Catalog.GetColumnNameOverride("PRODUCTS", "QUANTITYPERUNIT") ?? "QUANTITYPERUNIT";
            ColumnNames[5] = Catalog.GetColumnNameOverride("PRODUCTS", "UNITPRICE") ?? "UNITPRICE";
            ColumnNames[6] = Catalog.GetColumnNameOverride("PRODUCTS", "UNITSINSTOCK") ?? "UNITSINSTOCK";
            ColumnNames[7] = Catalog.GetColumnNameOverride("PRODUCTS", "UNITSONORDER") ?? "UNITSONORDER";
            ColumnNames[8] = Catalog.GetColumnNameOverride("PRODUCTS", "REORDERLEVEL") ?? "REORDERLEVEL";
            ColumnNames[9] = Catalog.GetColumnNameOverride("PRODUCTS", "DISCONTINUED") ?? "DISCONTINUED";
            ColumnNames[10] = Catalog.GetColumnNameOverride("PRODUCTS", "STATUS") ?? "STATUS";
        }

        /// <summary>
        /// The primary key is given as index {0}, so ColumnNames[0] (PRODUCTID) must stay first.
        /// The two parent property names are listed in the same order as the relations returned by
        /// MapForeignKeys.
        /// </summary>
        private static DbTableConfiguration MapTable()
        {
            DbColumnConfiguration[] columns = MapColumns();
            IDbRelationConfiguration[] foreignKeys = MapForeignKeys();
            // The table name can also be overridden through the catalog, with "PRODUCTS" as the
            // fallback.
            return new DbTableConfiguration(
                Catalog.GetTableNameOverride("PRODUCTS") ?? "PRODUCTS",
                new Catalog(), 
                columns, 
                new []{0}, 
                new [] { "CategoriesParent", "SuppliersParent" }, 
                foreignKeys, 
                false,
                null);
        }

        /// <summary>
        /// Positions in this array are the column indexes used throughout the class, and the fifth
        /// argument of each entry repeats that index, so inserting or moving a column means
        /// renumbering the arrays, this list and the properties together.
        /// </summary>
        private static DbColumnConfiguration[] MapColumns()
        {
            // Whole-number columns are stored as Decimal but exposed as int, short or bool, and
            // the min/max arguments carry the accepted range. For example, Unitsinstock,
            // Unitsonorder and Reorderlevel allow -99999 to 99999, Status allows -999 to 999, and
            // Discontinued, a bool, is bounded to -9 to 9.
            return new [] {
                new DbColumnConfiguration(
                    ColumnNames[0], DbType.Decimal, typeof(int), false, 0, 
                    AutoIncrementOverrides[0] ?? false, null, 0, 
                    true, false, false, "Productid", -999999999, 999999999, 
                    false, SequenceNameOverrides[0]),
                new DbColumnConfiguration(
                    ColumnNames[1], DbType.String, typeof(string), false, 1, 
                    AutoIncrementOverrides[1] ?? false, null, 80, 
                    false, false, false, "Productname", null, null, 
                    false, SequenceNameOverrides[1]),
                new DbColumnConfiguration(
                    ColumnNames[2], DbType.Decimal, typeof(int), true, 2, 
                    AutoIncrementOverrides[2] ?? false, null, 0, 
                    false, true, false, "Supplierid", -999999999, 999999999, 
                    false, SequenceNameOverrides[2]),
                new DbColumnConfiguration(
                    ColumnNames[3], DbType.Decimal, typeof(int), true, 3, 
                    AutoIncrementOverrides[3] ?? false, null, 0, 
                    false, true, false, "Categoryid", -999999999, 999999999, 
                    false, SequenceNameOverrides[3]),
                new DbColumnConfiguration(
                    ColumnNames[4], DbType.String, typeof(string), true, 4, 
                    AutoIncrementOverrides[4] ?? false, null, 40, 
                    false, false, false, "Quantityperunit", null, null, 
                    false, SequenceNameOverrides[4]),
                new DbColumnConfiguration(
                    ColumnNames[5], DbType.Decimal, typeof(decimal), true, 5, 
                    AutoIncrementOverrides[5] ?? false, null, 0, 
                    false, false, false, "Unitprice", 
                    -1E+15, 1E+15, false, SequenceNameOverrides[5]),
                new DbColumnConfiguration(
                    ColumnNames[6], DbType.Decimal, typeof(int), true, 6, 
                    AutoIncrementOverrides[6] ?? false, null, 0, 
                    false, false, false, "Unitsinstock", -99999, 99999, 
                    false, SequenceNameOverrides[6]),
                new DbColumnConfiguration(
                    ColumnNames[7], DbType.Decimal, typeof(int), true, 7, 
                    AutoIncrementOverrides[7] ?? false, null, 0, 
                    false, false, false, "Unitsonorder", -99999, 99999, 
                    false, SequenceNameOverrides[7]),
                new DbColumnConfiguration(
                    ColumnNames[8], DbType.Decimal, typeof(int), true, 8, 
                    AutoIncrementOverrides[8] ?? false, null, 0, 
                    false, false, false, "Reorderlevel", -99999, 99999, 
                    false, SequenceNameOverrides[8]),
                new DbColumnConfiguration(
                    ColumnNames[9], DbType.Decimal, typeof(bool), false, 9, 
                    AutoIncrementOverrides[9] ?? false, null, 0, 
                    false, false, false, "Discontinued", -9, 9, 
                    false, SequenceNameOverrides[9]),
                new DbColumnConfiguration(
                    ColumnNames[10], DbType.Decimal, typeof(short), false, 10, 
                    AutoIncrementOverrides[10] ?? false, null, 0,
                    false, false, false, "Status", -999, 999, 
                    false, SequenceNameOverrides[10])
            };
        }

        /// <summary>
        /// Order matters: index 0 is the categories relation and index 1 the suppliers relation.
        /// FK_Categoryid, FK_Supplierid, GetParentProperty(0/1) and the parent property name array
        /// in MapTable all depend on it.
        /// </summary>
        private static IDbRelationConfiguration[] MapForeignKeys()
        {
            List<IDbRelationConfiguration> relations = new List<IDbRelationConfiguration>();
            // Both sides of the relation resolve column-name overrides separately, so a renamed
            // CATEGORYID in either table is still joined correctly.
            relations.Add(new DbRelationConfiguration<CategoriesMeta, ProductsMeta>(
                new [] { Catalog.GetColumnNameOverride("CATEGORIES", "CATEGORYID") ?? "CATEGORYID" }, 
                new [] { Catalog.GetColumnNameOverride("PRODUCTS", "CATEGORYID") ?? "CATEGORYID" }));
            relations.Add(new DbRelationConfiguration<SuppliersMeta, ProductsMeta>(
                new [] { Catalog.GetColumnNameOverride("SUPPLIERS", "SUPPLIERID") ?? "SUPPLIERID" }, 
                new [] { Catalog.GetColumnNameOverride("PRODUCTS", "SUPPLIERID") ?? "SUPPLIERID" }));
            return relations.ToArray();
        }

        /// <summary>
        /// Gets the metadata object instance.
        /// </summary>
        public static readonly ProductsMeta Instance;

        /// <summary>
        /// Shared by every instance and clone. It is assigned once in the static constructor before
        /// Instance is created.
        /// </summary>
        private static readonly DbTableConfiguration ImmutableTableProperties;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductsMeta"/> class.
        /// </summary>
        public ProductsMeta()
            : base(ImmutableTableProperties, null, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductsMeta"/> class.
        /// </summary>
        /// <param name="alias">DB table alias.</param>
        public ProductsMeta(string alias)
            : base(ImmutableTableProperties, alias, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductsMeta"/> class.
        /// </summary>
        /// <param name="setPrefixedColumnAliases">Initial value of the PrefixColumnNames property.</param>
        public ProductsMeta(bool setPrefixedColumnAliases)
            : base(ImmutableTableProperties, null, setPrefixedColumnAliases)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductsMeta"/> class.
        /// </summary>
        /// <param name="alias">DB table alias.</param>
        /// <param name="setPrefixedColumnAliases">Initial value of the PrefixColumnNames property.</param>
        public ProductsMeta(string alias, bool setPrefixedColumnAliases)
            : base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
        {
        }

        /// <summary>
        /// Creates a new entity based on this DB table.
        /// </summary>
        /// <returns>New entity instance.</returns>
        public override IEntity NewEntity()
        {
            // The entity keeps this instance, so its alias and column prefix settings carry over.
            return new ProductsEntity(this);
        }

        /// <summary>
        /// Returns new instance of reader for current table.
        /// </summary>
        /// <returns>New instance of reader.</returns>
        public override IObjectReader NewEntityReader()
        {
            return new EntityReader<ProductsEntity>();
        }

        /// <summary>
        /// Creates a copy of current DB table alias which represents another query context.
        /// </summary>
        /// <param name="cloneAlias">Alias of cloned table.</param>
        /// <returns>Cloned table.</returns>
        public override IDbTable Clone(string cloneAlias)
        {
            // The clone gets a new alias but not the prefixed-alias setting of this instance,
            // which falls back to false.
            return new ProductsMeta(cloneAlias);
        }

        /// <summary>
        /// Creates a copy of current DB table alias which represents another query context.
        /// </summary>
        /// <param name="cloneAlias">Alias of cloned table.</param>
        /// <param name="setPrefixedAliases">Prefix all aliases for columns in cloned query context.</param>
        /// <returns>Cloned table.</returns>        
        public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
        {
            return new ProductsMeta(cloneAlias, setPrefixedAliases);
        }

        /// <summary>
        /// Gets the Productid column.
        /// </summary>
        public IDbColumn Productid
        {
            // Index 0 matches ColumnNames[0] and the primary-key index in MapTable.
            get { return Columns[0]; }
        }
        
        /// <summary>
        /// Gets the Productname column.
        /// </summary>
        public IDbColumn Productname
        {
            get { return Columns[1]; }
        }
        
        /// <summary>
        /// Gets the Supplierid column.
        /// </summary>
        public IDbColumn Supplierid
        {
            get { return Columns[2]; }
        }
        
        /// <summary>
        /// Gets the Categoryid column.
        /// </summary>
        public IDbColumn Categoryid
        {
            get { return Columns[3]; }
        }
        
        /// <summary>
        /// Gets the Quantityperunit column.
        /// </summary>
        public IDbColumn Quantityperunit
        {
            get { return Columns[4]; }
        }
        
        /// <summary>
        /// Gets the Unitprice column.
        /// </summary>
        public IDbColumn Unitprice
        {
            get { return Columns[5]; }
        }
        
        /// <summary>
        /// Gets the Unitsinstock column.
        /// </summary>
        public IDbColumn Unitsinstock
        {
            get { return Columns[6]; }
        }
        
        /// <summary>
        /// Gets the Unitsonorder column.
        /// </summary>
        public IDbColumn Unitsonorder
        {
            get { return Columns[7]; }
        }
        
        /// <summary>
        /// Gets the Reorderlevel column.
        /// </summary>
        public IDbColumn Reorderlevel
        {
            get { return Columns[8]; }
        }
        
        /// <summary>
        /// Gets the Discontinued column.
        /// </summary>
        public IDbColumn Discontinued
        {
            get { return Columns[9]; }
        }
        
        /// <summary>
        /// Gets the Status column.
        /// </summary>
        public IDbColumn Status
        {
            get { return Columns[10]; }
        }
        
        /// <summary>
        /// CATEGORIES.CATEGORYID = PRODUCTS.CATEGORYID
        /// </summary>
        public DbRelation FK_Categoryid
        {
            // Relies on the categories relation being added first in MapForeignKeys.
            get { return ForeignKeys[0]; }
        }
        
        /// <summary>
        /// SUPPLIERS.SUPPLIERID = PRODUCTS.SUPPLIERID
        /// </summary>
        public DbRelation FK_Supplierid
        {
            // Relies on the suppliers relation being added second in MapForeignKeys.
            get { return ForeignKeys[1]; }
        }
        
        /// <summary>
        /// Gets the CategoriesParent navigation property name by the parentColumn argument.
        /// </summary>
        /// <param name="parentColumn">Column on the other side of the relation.</param>
        /// <returns>Name of the navigation property.</returns>
        public string GetCategoriesParentProperty(IDbColumn parentColumn)
        {
            // Index 0 selects the categories relation, matching the "CategoriesParent" name in
            // MapTable.
            return GetParentProperty(0, parentColumn);
        }

        /// <summary>
        /// Gets the SuppliersParent navigation property name by the parentColumn argument.
        /// </summary>
        /// <param name="parentColumn">Column on the other side of the relation.</param>
        /// <returns>Name of the navigation property.</returns>
        public string GetSuppliersParentProperty(IDbColumn parentColumn)
        {
            // Index 1 selects the suppliers relation, matching the "SuppliersParent" name in
            // MapTable.
            return GetParentProperty(1, parentColumn);
        }        

        /// <summary>
        /// Returns the list of child tables.
        /// </summary>
        /// <returns>List of child tables.</returns>
        public override IDbTable[] GetChildTables()
        {
            // A fresh OrderDetailsMeta is built on each call, so each call returns a new
            // child-table object with no alias.
            return new IDbTable[] { new OrderDetailsMeta() };
        }

        /// <summary>
        /// Returns the list of relations to child tables.
        /// </summary>
        /// <returns>List of child relations.</returns>
        public override DbRelation[] GetChildRelations()
        {
            // The single child relation is taken from OrderDetailsMeta's FK_Productid, in the same
            // order as GetChildTables.
            return new[] { new OrderDetailsMeta().FK_Productid };
        }
    }
}
