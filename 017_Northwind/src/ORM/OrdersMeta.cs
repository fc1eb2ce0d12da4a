/*
 * Holds the metadata for the ORDERS table: 22 columns, their database types, sizes and value
 * ranges, plus three foreign keys to the customers, employees and shippers tables and one child
 * relation to order details. The static constructor runs once. It fills three per-column arrays
 * from application settings and catalog name overrides, then builds a single immutable table
 * configuration from them. Every instance, whether the shared Instance or one made with an alias,
 * wraps that same configuration. The array slot, the position passed to each column, the Columns
 * indexer and the ForeignKeys indexer all use the same fixed numbering, so reordering one of them
 * breaks the rest.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml.Serialization;
using System.Data;
using RentaRel.Core;
using Northwind.ORM;

namespace Northwind.ORM
{
    ///<summary>
    ///Represents the metadata of database table ORDERS
    ///</summary>
    [Serializable]
    public sealed class OrdersMeta: SealedDbTable
    {
        /// <summary>
        /// Shared instance with no alias and no prefixed column aliases, created at the end of the
        /// static constructor.
        /// </summary>
        public static readonly OrdersMeta Instance;

        /// <summary>
        /// One slot per column, indexed by column position. A null slot means no sequence name was
        /// configured for that column.
        /// </summary>
        private static readonly string[] SequenceNameOverrides = new string[22];
        /// <summary>
        /// Either null or true, never false. True marks a column whose sequence name setting is
        /// present; null lets MapColumns fall back to its default of false.
        /// </summary>
        private static readonly bool?[] AutoIncrementOverrides = new bool?[22];
        /// <summary>
        /// Physical column names after applying catalog overrides, indexed by column position.
        /// </summary>
        private static readonly string[] ColumnNames = new string[22];

        /// <summary>
        /// The array initializers above run before this body, so the arrays exist when the readers
        /// fill them. Order matters: MapTable reads all three arrays. Instance must come last,
        /// because the base constructor receives ImmutableTableProperties, which is still null
        /// until MapTable returns.
        /// </summary>
        static OrdersMeta()
        {
            ReadSequenceOverrideFromConfig();
            ReadColumnNamesFromConfig();
            ImmutableTableProperties = MapTable();
            Instance = new OrdersMeta();
        }

        /// <summary>
        /// For each column, reads the setting "Northwind.ORDERS.&lt;COLUMN&gt;.SequenceName". A
        /// missing key yields null, which leaves both slots null and keeps the column's defaults.
        /// </summary>
        private static void ReadSequenceOverrideFromConfig()
        {
            SequenceNameOverrides[0] = ConfigurationManager.AppSettings["Northwind.ORDERS.ORDERID.SequenceName"];
            // Example: if a sequence name is configured for ORDERID, slot 0 becomes true, and
            // MapColumns then passes true instead of false as that column's auto-increment flag.
            AutoIncrementOverrides[0] = (SequenceNameOverrides[0] == null) ? null : (bool?)true;
            SequenceNameOverrides[1] = ConfigurationManager.AppSettings["Northwind.ORDERS.EMPLOYEEID.SequenceName"];
            AutoIncrementOverrides[1] = (SequenceNameOverrides[1] == null) ? null : (bool?)true;
            SequenceNameOverrides[2] = ConfigurationManager.AppSettings["Northwind.ORDERS.ORDERDATE.SequenceName"];
            AutoIncrementOverrides[2] = (SequenceNameOverrides[2] == null) ? null : (bool?)true;
            SequenceNameOverrides[3] = ConfigurationManager.AppSettings["Northwind.ORDERS.REQUIREDDATE.SequenceName"];
            AutoIncrementOverrides[3] = (SequenceNameOverrides[3] == null) ? null : (bool?)true;
            SequenceNameOverrides[4] = ConfigurationManager.AppSettings["Northwind.ORDERS.SHIPPEDDATE.SequenceName"];
            AutoIncrementOverrides[4] = (SequenceNameOverrides[4] == null) ? null : (bool?)true;
            SequenceNameOverrides[5] = ConfigurationManager.AppSettings["Northwind.ORDERS.SHIPVIA.SequenceName"];
            AutoIncrementOverrides[5] = (SequenceNameOverrides[5] == null) ? null : (bool?)true;
            SequenceNameOverrides[6] = ConfigurationManager.AppSettings["Northwind.ORDERS.FREIGHT.SequenceName"];
            AutoIncrementOverrides[6] = (SequenceNameOverrides[6] == null) ? null : (bool?)true;
            SequenceNameOverrides[7] = ConfigurationManager.AppSettings["Northwind.ORDERS.SHIPNAME.SequenceName"];
            AutoIncrementOverrides[7] = (SequenceNameOverrides[7] == null) ? null : (bool?)true;
            SequenceNameOverrides[8] = ConfigurationManager.AppSettings["Northwind.ORDERS.SHIPADDRESS.SequenceName"];
            AutoIncrementOverrides[8] = (SequenceNameOverrides[8] == null) ? null : (bool?)true;
            SequenceNameOverrides[9] = ConfigurationManager.AppSettings["Northwind.ORDERS.SHIPCITY.SequenceName"];
            AutoIncrementOverrides[9] = (SequenceNameOverrides[9] == null) ? null : (bool?)true;
            SequenceNameOverrides[10] = ConfigurationManager.AppSettings["Northwind.ORDERS.SHIPREGION.SequenceName"];
            AutoIncrementOverrides[10] = (SequenceNameOverrides[10] == null) ? null : (bool?)true;
            SequenceNameOverrides[11] = ConfigurationManager.AppSettings["Northwind.ORDERS.SHIPPOSTALCODE.SequenceName"];
            AutoIncrementOverrides[11] = (SequenceNameOverrides[11] == null) ? null : (bool?)true;
            SequenceNameOverrides[12] = ConfigurationManager.AppSettings["Northwind.ORDERS.SHIPCOUNTRY.SequenceName"];
            AutoIncrementOverrides[12] = (SequenceNameOverrides[12] == null) ? null : (bool?)true;
            SequenceNameOverrides[13] = ConfigurationManager.AppSettings["Northwind.ORDERS.STATUS.SequenceName"];
            AutoIncrementOverrides[13] = (SequenceNameOverrides[13] == null) ? null : (bool?)true;
            SequenceNameOverrides[14] = ConfigurationManager.AppSettings["Northwind.ORDERS.CUSTOMERSID.SequenceName"];
            AutoIncrementOverrides[14] = (SequenceNameOverrides[14] == null) ? null : (bool?)true;
            SequenceNameOverrides[15] = ConfigurationManager.AppSettings["Northwind.ORDERS.USERID.SequenceName"];
            AutoIncrementOverrides[15] = (SequenceNameOverrides[15] == null) ? null : (bool?)true;
            SequenceNameOverrides[16] = ConfigurationManager.AppSettings["Northwind.ORDERS.BUSINESSUNITID.SequenceName"];
            AutoIncrementOverrides[16] = (SequenceNameOverrides[16] == null) ? null : (bool?)true;
            SequenceNameOverrides[17] = ConfigurationManager.AppSettings["Northwind.ORDERS.TEAMID.SequenceName"];
            AutoIncrementOverrides[17] = (SequenceNameOverrides[17] == null) ? null : (bool?)true;
            SequenceNameOverrides[18] = ConfigurationManager.AppSettings["Northwind.ORDERS.CREATEDBY.SequenceName"];
            AutoIncrementOverrides[18] = (SequenceNameOverrides[18] == null) ? null : (bool?)true;
            SequenceNameOverrides[19] = ConfigurationManager.AppSettings["Northwind.ORDERS.CREATEDON.SequenceName"];
            AutoIncrementOverrides[19] = (SequenceNameOverrides[19] == null) ? null : (bool?)true;
            SequenceNameOverrides[20] = ConfigurationManager.AppSettings["Northwind.ORDERS.UPDATEDBY.SequenceName"];
            AutoIncrementOverrides[20] = (SequenceNameOverrides[20] == null) ? null : (bool?)true;
            SequenceNameOverrides[21] = ConfigurationManager.AppSettings["Northwind.ORDERS.UPDATEDON.SequenceName"];
            AutoIncrementOverrides[21] = (SequenceNameOverrides[21] == null) ? null : (bool?)true;
        }

        /// <summary>
        /// Asks the catalog for a renamed physical column. A null answer falls back to the
        /// upper-case logical name through ??.
        /// </summary>
        private static void ReadColumnNamesFromConfig()
        {
            ColumnNames[0] = Catalog.GetColumnNameOverride("ORDERS", "ORDERID") ?? "ORDERID";
            ColumnNames[1] = Catalog.GetColumnNameOverride("ORDERS", "EMPLOYEEID") ?? "EMPLOYEEID";
            ColumnNames[2] = Catalog.GetColumnNameOverride("ORDERS", "ORDERDATE") ?? "ORDERDATE";
            ColumnNames[3] = Catalog.GetColumnNameOverride("ORDERS", "REQUIREDDATE") ?? "REQUIREDDATE";
            ColumnNames[4] = Catalog.GetColumnNameOverride("ORDERS", "SHIPPEDDATE") ?? "SHIPPEDDATE";
            ColumnNames[5] = Catalog.GetColumnNameOverride("ORDERS", "SHIPVIA") ?? "SHIPVIA";
            ColumnNames[6] = Catalog.GetColumnNameOverride("ORDERS", "FREIGHT") ?? "FREIGHT";
            ColumnNames[7] = Catalog.GetColumnNameOverride("ORDERS", "SHIPNAME") ?? "SHIPNAME";
            ColumnNames[8] = Catalog.GetColumnNameOverride("ORDERS", "SHIPADDRESS") ?? "SHIPADDRESS";
            ColumnNames[9] = Catalog.GetColumnNameOverride("ORDERS", "SHIPCITY") ?? "SHIPCITY";
            ColumnNames[10] = Catalog.GetColumnNameOverride("ORDERS", "SHIPREGION") ?? "SHIPREGION";
            ColumnNames[11] = Catalog.GetColumnNameOverride("ORDERS", "SHIPPOSTALCODE") ?? "SHIPPOSTALCODE";
            ColumnNames[12] = Catalog.GetColumnNameOverride("ORDERS", "SHIPCOUNTRY") ?? "SHIPCOUNTRY";
            ColumnNames[13] = Catalog.GetColumnNameOverride("ORDERS", "STATUS") ?? "STATUS";
            ColumnNames[14] = Catalog.GetColumnNameOverride("ORDERS", "CUSTOMERSID") ?? "CUSTOMERSID";
            ColumnNames[15] = Catalog.GetColumnNameOverride("ORDERS", "USERID") ?? "USERID";
            ColumnNames[16] = Catalog.GetColumnNameOverride("ORDERS", "BUSINESSUNITID") ?? "BUSINESSUNITID";
            ColumnNames[17] = Catalog.GetColumnNameOverride("ORDERS", "TEAMID") ?? "TEAMID";
            ColumnNames[18] = Catalog.GetColumnNameOverride("ORDERS", "CREATEDBY") ?? "CREATEDBY";
            ColumnNames[19] = Catalog.GetColumnNameOverride("ORDERS", "CREATEDON") ?? "CREATEDON";
            ColumnNames[20] = Catalog.GetColumnNameOverride("ORDERS", "UPDATEDBY") ?? "UPDATEDBY";
            ColumnNames[21] = Catalog.GetColumnNameOverride("ORDERS", "UPDATEDON") ?? "UPDATEDON";
        }

        /// <summary>
        /// Builds the immutable table configuration. The table name can be overridden through the
        /// catalog and falls back to "ORDERS". The int array { 0 } names column position 0,
        /// ORDERID. The three parent property names follow the same order as the foreign keys from
        /// MapForeignKeys, which the GetXParentProperty methods rely on through indexes 0 to 2.
        /// </summary>
        private static DbTableConfiguration MapTable()
        {
            DbColumnConfiguration[] columns = MapColumns();
            // Foreign keys resolve their column names through the catalog directly, not through
            // the ColumnNames array.
            IDbRelationConfiguration[] foreignKeys = MapForeignKeys();

            return new DbTableConfiguration(
                Catalog.GetTableNameOverride("ORDERS") ?? "ORDERS",
                new Catalog(),
                columns,
                new int[] { 0 },
                new string[] { "CustomersParent", "EmployeesParent", "ShippersParent" },
                foreignKeys,
                false,
                null);
        }

        /// <summary>
        /// Creates the column descriptors. Each one gets its resolved name, database type, CLR
        /// type, a flag, its position, the auto-increment flag (default false), a size, the entity
        /// property name, a minimum and maximum value, and the sequence name. The position argument
        /// always equals the array slot. The fourth argument is false only for ORDERID, STATUS,
        /// CREATEDBY and CREATEDON.
        /// </summary>
        private static DbColumnConfiguration[] MapColumns()
        {
            var columns = new DbColumnConfiguration[22];
            // ORDERID is the only column with true as the ninth argument. The int columns stored
            // as Decimal are bounded to ±999999999, which is nine digits.
            columns[0] = new DbColumnConfiguration(ColumnNames[0], DbType.Decimal, typeof(int), false, 0, AutoIncrementOverrides[0] ?? false, null, 0, true, false, false, "Orderid", -999999999, 999999999, false, SequenceNameOverrides[0]);
            // EMPLOYEEID, SHIPVIA and CUSTOMERSID are the only columns with true as the tenth
            // argument. They are also the child columns of the three foreign keys.
            columns[1] = new DbColumnConfiguration(ColumnNames[1], DbType.Decimal, typeof(int), true, 1, AutoIncrementOverrides[1] ?? false, null, 0, false, true, false, "Employeeid", -999999999, 999999999, false, SequenceNameOverrides[1]);
            // Date columns use the full DateTime range, and their size argument is 0.
            columns[2] = new DbColumnConfiguration(ColumnNames[2], DbType.DateTime, typeof(DateTime), true, 2, AutoIncrementOverrides[2] ?? false, null, 0, false, false, false, "Orderdate", DateTime.MinValue, DateTime.MaxValue, false, SequenceNameOverrides[2]);
            columns[3] = new DbColumnConfiguration(ColumnNames[3], DbType.DateTime, typeof(DateTime), true, 3, AutoIncrementOverrides[3] ?? false, null, 0, false, false, false, "Requireddate", DateTime.MinValue, DateTime.MaxValue, false, SequenceNameOverrides[3]);
            columns[4] = new DbColumnConfiguration(ColumnNames[4], DbType.DateTime, typeof(DateTime), true, 4, AutoIncrementOverrides[4] ?? false, null, 0, false, false, false, "Shippeddate", DateTime.MinValue, DateTime.MaxValue, false, SequenceNameOverrides[4]);
            columns[5] = new DbColumnConfiguration(ColumnNames[5], DbType.Decimal, typeof(int), true, 5, AutoIncrementOverrides[5] ?? false, null, 0, false, true, false, "Shipvia", -999999999, 999999999, false, SequenceNameOverrides[5]);
            // FREIGHT maps to decimal, with bounds of ±1e15 given as double literals.
            columns[6] = new DbColumnConfiguration(ColumnNames[6], DbType.Decimal, typeof(decimal), true, 6, AutoIncrementOverrides[6] ?? false, null, 0, false, false, false, "Freight", -1e15, 1e15, false, SequenceNameOverrides[6]);
            // String columns carry a size (80 here, then 120, 30, 30, 20 and 30) and null bounds.
            columns[7] = new DbColumnConfiguration(ColumnNames[7], DbType.String, typeof(string), true, 7, AutoIncrementOverrides[7] ?? false, null, 80, false, false, false, "Shipname", null, null, false, SequenceNameOverrides[7]);
            columns[8] = new DbColumnConfiguration(ColumnNames[8], DbType.String, typeof(string), true, 8, AutoIncrementOverrides[8] ?? false, null, 120, false, false, false, "Shipaddress", null, null, false, SequenceNameOverrides[8]);
            columns[9] = new DbColumnConfiguration(ColumnNames[9], DbType.String, typeof(string), true, 9, AutoIncrementOverrides[9] ?? false, null, 30, false, false, false, "Shipcity", null, null, false, SequenceNameOverrides[9]);
            columns[10] = new DbColumnConfiguration(ColumnNames[10], DbType.String, typeof(string), true, 10, AutoIncrementOverrides[10] ?? false, null, 30, false, false, false, "Shipregion", null, null, false, SequenceNameOverrides[10]);
            columns[11] = new DbColumnConfiguration(ColumnNames[11], DbType.String, typeof(string), true, 11, AutoIncrementOverrides[11] ?? false, null, 20, false, false, false, "Shippostalcode", null, null, false, SequenceNameOverrides[11]);
            columns[12] = new DbColumnConfiguration(ColumnNames[12], DbType.String, typeof(string), true, 12, AutoIncrementOverrides[12] ?? false, null, 30, false, false, false, "Shipcountry", null, null, false, SequenceNameOverrides[12]);
            // STATUS maps to short and is limited to ±999, well inside the range of short.
            columns[13] = new DbColumnConfiguration(ColumnNames[13], DbType.Decimal, typeof(short), false, 13, AutoIncrementOverrides[13] ?? false, null, 0, false, false, false, "Status", -999, 999, false, SequenceNameOverrides[13]);
            columns[14] = new DbColumnConfiguration(ColumnNames[14], DbType.Decimal, typeof(int), true, 14, AutoIncrementOverrides[14] ?? false, null, 0, false, true, false, "Customersid", -999999999, 999999999, false, SequenceNameOverrides[14]);
            columns[15] = new DbColumnConfiguration(ColumnNames[15], DbType.Decimal, typeof(int), true, 15, AutoIncrementOverrides[15] ?? false, null, 0, false, false, false, "Userid", -999999999, 999999999, false, SequenceNameOverrides[15]);
            columns[16] = new DbColumnConfiguration(ColumnNames[16], DbType.Decimal, typeof(int), true, 16, AutoIncrementOverrides[16] ?? false, null, 0, false, false, false, "Businessunitid", -999999999, 999999999, false, SequenceNameOverrides[16]);
            columns[17] = new DbColumnConfiguration(ColumnNames[17], DbType.Decimal, typeof(int), true, 17, AutoIncrementOverrides[17] ?? false, null, 0, false, false, false, "Teamid", -999999999, 999999999, false, SequenceNameOverrides[17]);
            // CREATEDBY and UPDATEDBY use AnsiString with size 200, while the ship fields use
            // String.
            columns[18] = new DbColumnConfiguration(ColumnNames[18], DbType.AnsiString, typeof(string), false, 18, AutoIncrementOverrides[18] ?? false, null, 200, false, false, false, "Createdby", null, null, false, SequenceNameOverrides[18]);
            columns[19] = new DbColumnConfiguration(ColumnNames[19], DbType.DateTime, typeof(DateTime), false, 19, AutoIncrementOverrides[19] ?? false, null, 0, false, false, false, "Createdon", DateTime.MinValue, DateTime.MaxValue, false, SequenceNameOverrides[19]);
            columns[20] = new DbColumnConfiguration(ColumnNames[20], DbType.AnsiString, typeof(string), true, 20, AutoIncrementOverrides[20] ?? false, null, 200, false, false, false, "Updatedby", null, null, false, SequenceNameOverrides[20]);
            columns[21] = new DbColumnConfiguration(ColumnNames[21], DbType.DateTime, typeof(DateTime), true, 21, AutoIncrementOverrides[21] ?? false, null, 0, false, false, false, "Updatedon", DateTime.MinValue, DateTime.MaxValue, false, SequenceNameOverrides[21]);

            return columns;
        }

        /// <summary>
        /// Each relation takes the parent meta type, this table as the child, the parent key
        /// columns and the matching child columns. The list order (customers, employees, shippers)
        /// fixes the indexes used by the FK_ properties and the GetXParentProperty methods.
        /// </summary>
        private static IDbRelationConfiguration[] MapForeignKeys()
        {
            List<IDbRelationConfiguration> ret = new List<IDbRelationConfiguration>();
            // CUSTOMERSID in ORDERS points to ID in CUSTOMERS. Both names can be overridden
            // separately.
            ret.Add(new DbRelationConfiguration<CustomersMeta, OrdersMeta>(
				new string[] { Catalog.GetColumnNameOverride("CUSTOMERS", "ID") ?? "ID" },
				new string[] { Catalog.GetColumnNameOverride("ORDERS", "CUSTOMERSID") ?? "CUSTOMERSID" }
			));
            ret.Add(new DbRelationConfiguration<EmployeesMeta, OrdersMeta>(
				new string[] { Catalog.GetColumnNameOverride("EMPLOYEES", "EMPLOYEEID") ?? "EMPLOYEEID" },
				new string[] { Catalog.GetColumnNameOverride("ORDERS", "EMPLOYEEID") ?? "EMPLOYEEID" }
			));
            // SHIPVIA refers to SHIPPERID in SHIPPERS, so the child and parent column names differ
            // here.
            ret.Add(new DbRelationConfiguration<ShippersMeta, OrdersMeta>(
				new string[] { Catalog.GetColumnNameOverride("SHIPPERS", "SHIPPERID") ?? "SHIPPERID" },
				new string[] { Catalog.GetColumnNameOverride("ORDERS", "SHIPVIA") ?? "SHIPVIA" }
			));

            return ret.ToArray();
        }

        /// <summary>
        /// Assigned once in the static constructor and passed to the base constructor by every
        /// constructor below.
        /// </summary>
        private static readonly DbTableConfiguration ImmutableTableProperties;
        
        /// <summary>
        /// Default instance: no alias and no prefixed column aliases.
        /// </summary>
        public OrdersMeta()
			 :base(ImmutableTableProperties, null, false)
		{
		}
		
		/// <summary>
		/// Aliased instance. It shares the same configuration and differs only in the alias passed
		/// to the base.
		/// </summary>
		public OrdersMeta(string alias)
			 :base(ImmutableTableProperties, alias, false)
		{
		}
        
        /// <summary>
        /// Same as the default, but asks the base to prefix column aliases.
        /// </summary>
        public OrdersMeta(bool setPrefixedColumnAliases)
			 : base(ImmutableTableProperties, null, setPrefixedColumnAliases)
		{
		}
		
		public OrdersMeta(string alias, bool setPrefixedColumnAliases)
			 : base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
		{
		}
		
        /// <summary>
        /// Passes this instance to the entity, so the entity is tied to this table object and its
        /// alias.
        /// </summary>
        public override IEntity NewEntity()
        {
            return new OrdersEntity(this);
        }

        /// <summary>
        /// Returns a reader for OrdersEntity objects.
        /// </summary>
        public override IObjectReader NewEntityReader()
        {
            return new EntityReader<OrdersEntity>();
        }

        /// <summary>
        /// Returns a new instance with the given alias. This overload always passes false for
        /// prefixed aliases, whatever this instance used.
        /// </summary>
        public override IDbTable Clone(string cloneAlias)
        {
            return new OrdersMeta(cloneAlias);
        }

        /// <summary>
        /// Same as the previous overload, but forwards the caller's prefixed-alias flag.
        /// </summary>
        public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
        {
            return new OrdersMeta(cloneAlias, setPrefixedAliases);
        }

		/// <summary>
		/// Each accessor returns the column at the fixed position assigned in MapColumns. For
		/// example, Orderid is position 0 and Updatedon is position 21.
		/// </summary>
		public IDbColumn Orderid { get { return this.Columns[0]; } }
		public IDbColumn Employeeid { get { return this.Columns[1]; } }
		public IDbColumn Orderdate { get { return this.Columns[2]; } }
		public IDbColumn Requireddate { get { return this.Columns[3]; } }
		public IDbColumn Shippeddate { get { return this.Columns[4]; } }
		public IDbColumn Shipvia { get { return this.Columns[5]; } }
		public IDbColumn Freight { get { return this.Columns[6]; } }
		public IDbColumn Shipname { get { return this.Columns[7]; } }
		public IDbColumn Shipaddress { get { return this.Columns[8]; } }
		public IDbColumn Shipcity { get { return this.Columns[9]; } }
		public IDbColumn Shipregion { get { return this.Columns[10]; } }
		public IDbColumn Shippostalcode { get { return this.Columns[11]; } }
		public IDbColumn Shipcountry { get { return this.Columns[12]; } }
		public IDbColumn Status { get { return this.Columns[13]; } }
		public IDbColumn Customersid { get { return this.Columns[14]; } }
		public IDbColumn Userid { get { return this.Columns[15]; } }
		public IDbColumn Businessunitid { get { return this.Columns[16]; } }
		public IDbColumn Teamid { get { return this.Columns[17]; } }
		public IDbColumn Createdby { get { return this.Columns[18]; } }
		public IDbColumn Createdon { get { return this.Columns[19]; } }
		public IDbColumn Updatedby { get { return this.Columns[20]; } }
		public IDbColumn Updatedon { get { return this.Columns[21]; } }

		/// <summary>
		/// Each index matches the order in MapForeignKeys: 0 is customers, 1 is employees, 2 is
		/// shippers.
		/// </summary>
		public DbRelation FK_Customersid { get { return this.ForeignKeys[0]; } }
		public DbRelation FK_Employeeid { get { return this.ForeignKeys[1]; } }
		public DbRelation FK_Shipvia { get { return this.ForeignKeys[2]; } }

        /// <summary>
        /// Index 0 selects the customers relation and its "CustomersParent" name from MapTable.
        /// </summary>
        public string GetCustomersParentProperty(IDbColumn parentColumn)
        {
            return GetParentProperty(0, parentColumn);
        }

        /// <summary>
        /// Index 1 selects the employees relation and its "EmployeesParent" name.
        /// </summary>
        public string GetEmployeesParentProperty(IDbColumn parentColumn)
        {
            return GetParentProperty(1, parentColumn);
        }

        /// <summary>
        /// Index 2 selects the shippers relation and its "ShippersParent" name.
        /// </summary>
        public string GetShippersParentProperty(IDbColumn parentColumn)
        {
            return GetParentProperty(2, parentColumn);
        }

        /// <summary>
        /// Creates a new OrderDetailsMeta on each call, so callers get unaliased instances rather
        /// than a shared one.
        /// </summary>
        public override IDbTable[] GetChildTables()
        {
            return new IDbTable[]{
                new OrderDetailsMeta()
            };
        }

        /// <summary>
        /// Takes the relation from a new OrderDetailsMeta, in the same order as GetChildTables, so
        /// index 0 matches across both arrays.
        /// </summary>
        public override DbRelation[] GetChildRelations()
        {
            return new DbRelation[]{
                new OrderDetailsMeta().FK_Orderid
            };
        }
    }
}
