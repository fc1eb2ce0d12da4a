#pragma warning disable 0169
namespace Northwind.ORM
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Configuration;
    using RentaRel.Core;
    using RentaRel.BusinessLayer;                           
    using FieldPermissionSet = RentaRel.BusinessLayer.FieldPermissionSet;

    /// <summary>The meta class representing the Shippers table in the Northwind database.</summary>
    [Serializable]
    public sealed class ShippersMeta : SealedDbTable
    {
        /// <summary>The singleton (unmodifiable) instance of the ShippersMeta class.</summary>
        public static readonly ShippersMeta Instance;
        private static readonly string[] SequenceNameOverrides = new string[4];
        private static readonly bool?[] AutoIncrementOverrides = new bool?[4];
        private static readonly string[] ColumnNames = new string[4];
        private static readonly DbTableConfiguration ImmutableTableProperties;

        /// <summary>
        /// Order matters: the sequence and column-name overrides must be read before MapTable
        /// builds the column configurations that use them, and Instance must be created last
        /// because its constructor needs ImmutableTableProperties.
        /// </summary>
        static ShippersMeta()
        {
            ReadSequenceOverrideFromConfig();
            ReadColumnNamesFromConfig();
            ImmutableTableProperties = MapTable();
            Instance = new ShippersMeta();
        }

        /// <summary>
        /// An app setting that names a sequence for a column also turns on auto-increment for it;
        /// with no setting the override stays null and MapColumns falls back to false.
        /// </summary>
        private static void ReadSequenceOverrideFromConfig()
        {
            SequenceNameOverrides[0] = ConfigurationManager.AppSettings[@"Northwind.SHIPPERS.SHIPPERID.SequenceName"];
            // For example, a value for Northwind.SHIPPERS.SHIPPERID.SequenceName gives index 0 the
            // sequence name plus true, and a missing key gives null for both.
            AutoIncrementOverrides[0] = SequenceNameOverrides[0] == null ? null : (bool?)true;
            SequenceNameOverrides[1] = ConfigurationManager.AppSettings[@"Northwind.SHIPPERS.COMPANYNAME.SequenceName"];
            AutoIncrementOverrides[1] = SequenceNameOverrides[1] == null ? null : (bool?)true;
            SequenceNameOverrides[2] = ConfigurationManager.AppSettings[@"Northwind.SHIPPERS.PHONE.SequenceName"];
            AutoIncrementOverrides[2] = SequenceNameOverrides[2] == null ? null : (bool?)true;
            SequenceNameOverrides[3] = ConfigurationManager.AppSettings[@"Northwind.SHIPPERS.STATUS.SequenceName"];
            AutoIncrementOverrides[3] = SequenceNameOverrides[3] == null ? null : (bool?)true;
        }

        /// <summary>
        /// Each name falls back to its default when Catalog returns no override; the array index
        /// must match the column's ordinal in MapColumns and the Columns indexes used by the
        /// properties.
        /// </summary>
        private static void ReadColumnNamesFromConfig()
        {
            ColumnNames[0] = Catalog.GetColumnNameOverride("SHIPPERS", "SHIPPERID") ?? @"SHIPPERID";
            ColumnNames[1] = Catalog.GetColumnNameOverride("SHIPPERS", "COMPANYNAME") ?? @"COMPANYNAME";
            ColumnNames[2] = Catalog.GetColumnNameOverride("SHIPPERS", "PHONE") ?? @"PHONE";
            ColumnNames[3] = Catalog.GetColumnNameOverride("SHIPPERS", "STATUS") ?? @"STATUS";
        }

        private static DbTableConfiguration MapTable()
        {
            DbColumnConfiguration[] tableColumns = MapColumns();
            IDbRelationConfiguration[] tableForeignKeys = MapForeignKeys();
            // Index 0 (SHIPPERID) is the only primary-key column, and the table name can also be
            // overridden through Catalog.
            return new DbTableConfiguration(
                Catalog.GetTableNameOverride(@"SHIPPERS") ?? @"SHIPPERS", new Catalog(), tableColumns, new[] {0},
                new string[0], tableForeignKeys, false, null);
        }

        /// <summary>
        /// The array is ordered by ordinal 0 to 3 and must stay aligned with ColumnNames, the
        /// override arrays and the property getters below.
        /// </summary>
        private static DbColumnConfiguration[] MapColumns()
        {
            DbColumnConfiguration[] tableColumns = new DbColumnConfiguration[4];
            // SHIPPERID is stored as Decimal but exposed as Int32 and is limited to the range
            // -999999999 to 999999999.
            tableColumns[0] = new DbColumnConfiguration(
                ColumnNames[0], DbType.Decimal, typeof(Int32), false, 0, AutoIncrementOverrides[0] ?? false,
                null, 0, true, false, false, @"Shipperid", -999999999, 999999999, false, SequenceNameOverrides[0]);
            // COMPANYNAME is required, with a maximum length of 80.
            tableColumns[1] = new DbColumnConfiguration(
                ColumnNames[1], DbType.String, typeof(String), false, 1, AutoIncrementOverrides[1] ?? false,
                null, 80, false, false, false, @"Companyname", null, null, false, SequenceNameOverrides[1]);
            // PHONE is the only nullable column, with a maximum length of 48.
            tableColumns[2] = new DbColumnConfiguration(
                ColumnNames[2], DbType.String, typeof(String), true, 2, AutoIncrementOverrides[2] ?? false,
                null, 48, false, false, false, @"Phone", null, null, false, SequenceNameOverrides[2]);
            // STATUS is stored as Decimal but exposed as Int16 and is limited to the range -999 to
            // 999.
            tableColumns[3] = new DbColumnConfiguration(
                ColumnNames[3], DbType.Decimal, typeof(Int16), false, 3, AutoIncrementOverrides[3] ?? false,
                null, 0, false, false, false, @"Status", -999, 999, false, SequenceNameOverrides[3]);
            return tableColumns;
        }

        /// <summary>
        /// Shippers has no outgoing foreign keys, so this always returns an empty array.
        /// </summary>
        private static IDbRelationConfiguration[] MapForeignKeys()
        {
            List<IDbRelationConfiguration> relConfigurations = new List<IDbRelationConfiguration>();
            return relConfigurations.ToArray();
        }

        /// <summary>Instantiates the ShippersMeta class.</summary>
        public ShippersMeta() : base(ImmutableTableProperties, null, false)
        {
        }

        /// <summary>Instantiates the ShippersMeta class.</summary>
        /// <param name="alias">The table alias to use.</param>
        public ShippersMeta(string alias) : base(ImmutableTableProperties, alias, false)
        {
        }

        /// <summary>Instantiates the ShippersMeta class.</summary>
        /// <param name="setPrefixedColumnAliases">True to set prefixed aliases to all table's columns. Otherwise, the user is responsible for providing column aliases when specifying table columns in a query.</param>
        public ShippersMeta(bool setPrefixedColumnAliases) : base(ImmutableTableProperties, null, setPrefixedColumnAliases)
        {
        }

        /// <summary>Instantiates the ShippersMeta class.</summary>
        /// <param name="alias">The table alias to use.</param>
        /// <param name="setPrefixedColumnAliases">True to set prefixed aliases to all table's columns. Otherwise, the user is responsible for providing column aliases when specifying table columns in a query.</param>
        public ShippersMeta(string alias, bool setPrefixedColumnAliases) : base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
        {
        }

        /// <summary>Creates a new ShippersEntity instance with the same table alias.</summary>
        public override IEntity NewEntity()
        {
            return new ShippersEntity(this);
        }

        /// <summary>Creates a new instance of EntityReader that will return ShippersEntity rows when used.</summary>
        public override IObjectReader NewEntityReader()
        {
            return new EntityReader<ShippersEntity>();
        }

        /// <summary>Clones the ShippersMeta object to the new ShippersMeta object having the new alias.</summary>
        /// <param name="cloneAlias">Alias of the clone.</param>
        public override IDbTable Clone(string cloneAlias)
        {
            return new ShippersMeta(cloneAlias);
        }

        /// <summary>Clones the ShippersMeta object to the new ShippersMeta object having the new alias.</summary>
        /// <param name="cloneAlias">Alias of the clone.</param>
        /// <param name="setPrefixedAliases">True to set prefixed aliases to all table's columns. Otherwise, the user is responsible for providing column aliases when specifying table columns in a query.</param>
        public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
        {
            return new ShippersMeta(cloneAlias, setPrefixedAliases);
        }

        /// <summary>
        /// Returns the <see cref="IDbColumn"/> that corresponds to this field. If multiple fields map to this entity property, returns the first one.
        /// </summary>
        public IDbColumn Shipperid
        {
            get { return base.Columns[0]; }
        }

        /// <summary>
        /// Returns the <see cref="IDbColumn"/> that corresponds to this field. If multiple fields map to this entity property, returns the first one.
        /// </summary>
        public IDbColumn Companyname
        {
            get { return base.Columns[1]; }
        }

        /// <summary>
        /// Returns the <see cref="IDbColumn"/> that corresponds to this field. If multiple fields map to this entity property, returns the first one.
        /// </summary>
        public IDbColumn Phone
        {
            get { return base.Columns[2]; }
        }

        /// <summary>
        /// Returns the <see cref="IDbColumn"/> that corresponds to this field. If multiple fields map to this entity property, returns the first one.
        /// </summary>
        public IDbColumn Status
        {
            get { return base.Columns[3]; }
        }

	    /// <summary>
	    /// Orders is the single child table; a new OrdersMeta is built on every call.
	    /// </summary>
	    public override IDbTable[] GetChildTables()
	    {
		    IDbTable[] childTables = new IDbTable[] { new OrdersMeta()};
		    return childTables;
	    }
	
	    public override DbRelation[] GetChildRelations()
	    {
		    // The child relation is Orders.FK_Shipvia, taken from a fresh OrdersMeta each time.
		    DbRelation[] childTables = new DbRelation[]  { new OrdersMeta().FK_Shipvia};
		    return childTables;
	    }
    }
}
