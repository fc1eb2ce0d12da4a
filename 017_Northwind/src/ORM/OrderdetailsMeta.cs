/*
 * Describes the ORDER_DETAILS table to RentaRel.Core as eleven columns and two relations, one to
 * OrdersMeta and one to ProductsMeta. The static constructor builds one shared
 * DbTableConfiguration. It first reads per-column sequence overrides from app settings and
 * resolves physical names through Catalog, then assembles columns and relations, and only then
 * creates Instance. All constructors and both Clone overloads reuse that configuration and vary
 * only the alias and prefixed-alias flag. Column, relation and parent-property accessors index
 * base collections by positions that must stay aligned with MapColumns and MapForeignKeys.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;

using RentaRel.Core;

namespace Northwind.ORM 
{
  [Serializable]
  public sealed class OrderDetailsMeta : SealedDbTable 
  {
    #region Meta table configuration

    /// <summary>
    /// Built last in the static constructor, from the finished configuration, with no alias.
    /// </summary>
    public static readonly OrderDetailsMeta Instance;
    /// <summary>
    /// Null where the matching setting is missing; the index order is the column order of
    /// MapColumns.
    /// </summary>
    private static readonly string[] SequenceNameOverrides;
    /// <summary>
    /// True only where a sequence name exists; null becomes false in MapColumns.
    /// </summary>
    private static readonly bool?[] AutoIncrementOverrides;
    private static readonly string[] ColumnNames;
    /// <summary>
    /// Shared by every instance and clone; it must be set before Instance, or the base constructor
    /// would get null.
    /// </summary>
    private static readonly DbTableConfiguration ImmutableTableProperties;

    /// <summary>
    /// The arrays must exist before the Read methods fill them, and MapTable must run after both,
    /// since MapColumns reads all three arrays.
    /// </summary>
    static OrderDetailsMeta() 
    {
      SequenceNameOverrides = new string[11];
      AutoIncrementOverrides = new bool?[11];
      ColumnNames = new string[11];

      ReadSequenceOverrideFromConfig();
      ReadColumnNamesFromConfig();
      ImmutableTableProperties = MapTable();

      Instance = new OrderDetailsMeta();
    }

    private static void ReadSequenceOverrideFromConfig()
    {
      SequenceNameOverrides[0] = ConfigurationManager.AppSettings["Northwind.ORDER_DETAILS.ORDERID.SequenceName"];
      // For example, if the ID setting holds a sequence name, index 6 gets that name and true, and
      // column 6 is configured as auto-increment with that sequence; otherwise both stay null and
      // it is not auto-increment.
      AutoIncrementOverrides[0] = SequenceNameOverrides[0] != null ? true : (bool?)null;
      SequenceNameOverrides[1] = ConfigurationManager.AppSettings["Northwind.ORDER_DETAILS.PRODUCTID.SequenceName"];
      AutoIncrementOverrides[1] = SequenceNameOverrides[1] != null ? true : (bool?)null;
      SequenceNameOverrides[2] = ConfigurationManager.AppSettings["Northwind.ORDER_DETAILS.UNITPRICE.SequenceName"];
      AutoIncrementOverrides[2] = SequenceNameOverrides[2] != null ? true : (bool?)null;
      SequenceNameOverrides[3] = ConfigurationManager.AppSettings["Northwind.ORDER_DETAILS.QUANTITY.SequenceName"];
      AutoIncrementOverrides[3] = SequenceNameOverrides[3] != null ? true : (bool?)null;
      SequenceNameOverrides[4] = ConfigurationManager.AppSettings["Northwind.ORDER_DETAILS.DISCOUNT.SequenceName"];
      AutoIncrementOverrides[4] = SequenceNameOverrides[4] != null ? true : (bool?)null;
      SequenceNameOverrides[5] = ConfigurationManager.AppSettings["Northwind.ORDER_DETAILS.STATUS.SequenceName"];
      AutoIncrementOverrides[5] = SequenceNameOverrides[5] != null ? true : (bool?)null;
      SequenceNameOverrides[6] = ConfigurationManager.AppSettings["Northwind.ORDER_DETAILS.ID.SequenceName"];
      AutoIncrementOverrides[6] = SequenceNameOverrides[6] != null ? true : (bool?)null;
      SequenceNameOverrides[7] = ConfigurationManager.AppSettings["Northwind.ORDER_DETAILS.CREATEDBY.SequenceName"];
      AutoIncrementOverrides[7] = SequenceNameOverrides[7] != null ? true : (bool?)null;
      SequenceNameOverrides[8] = ConfigurationManager.AppSettings["Northwind.ORDER_DETAILS.CREATEDON.SequenceName"];
      AutoIncrementOverrides[8] = SequenceNameOverrides[8] != null ? true : (bool?)null;
      SequenceNameOverrides[9] = ConfigurationManager.AppSettings["Northwind.ORDER_DETAILS.UPDATEDBY.SequenceName"];
      AutoIncrementOverrides[9] = SequenceNameOverrides[9] != null ? true : (bool?)null;
      SequenceNameOverrides[10] = ConfigurationManager.AppSettings["Northwind.ORDER_DETAILS.UPDATEDON.SequenceName"];
      AutoIncrementOverrides[10] = SequenceNameOverrides[10] != null ? true : (bool?)null;
    }

    /// <summary>
    /// An override from Catalog wins; without one the upper-case default is used.
    /// </summary>
    private static void ReadColumnNamesFromConfig()
    {
      ColumnNames[0] = Catalog.GetColumnNameOverride("ORDER_DETAILS", "ORDERID") ?? "ORDERID";
      ColumnNames[1] = Catalog.GetColumnNameOverride("ORDER_DETAILS", "PRODUCTID") ?? "PRODUCTID";
      ColumnNames[2] = Catalog.GetColumnNameOverride("ORDER_DETAILS", "UNITPRICE") ?? "UNITPRICE";
      ColumnNames[3] = Catalog.GetColumnNameOverride("ORDER_DETAILS", "QUANTITY") ?? "QUANTITY";
      ColumnNames[4] = Catalog.GetColumnNameOverride("ORDER_DETAILS", "DISCOUNT") ?? "DISCOUNT";
      ColumnNames[5] = Catalog.GetColumnNameOverride("ORDER_DETAILS", "STATUS") ?? "STATUS";
      ColumnNames[6] = Catalog.GetColumnNameOverride("ORDER_DETAILS", "ID") ?? "ID";
      ColumnNames[7] = Catalog.GetColumnNameOverride("ORDER_DETAILS", "CREATEDBY") ?? "CREATEDBY";
      ColumnNames[8] = Catalog.GetColumnNameOverride("ORDER_DETAILS", "CREATEDON") ?? "CREATEDON";
      ColumnNames[9] = Catalog.GetColumnNameOverride("ORDER_DETAILS", "UPDATEDBY") ?? "UPDATEDBY";
      ColumnNames[10] = Catalog.GetColumnNameOverride("ORDER_DETAILS", "UPDATEDON") ?? "UPDATEDON";
    }

    private static DbTableConfiguration MapTable()
    {
      var columns = MapColumns();
      var foreignKeys = MapForeignKeys();

      // The table name can be overridden through Catalog like the column names.
      var tableName = Catalog.GetTableNameOverride("ORDER_DETAILS") ?? "ORDER_DETAILS";

      // Key index 6 is the Id column, the only column whose ninth flag is true. The parent names
      // line up with the relation order, Orders then Products.
      var tableConfiguration = new DbTableConfiguration(tableName, new Catalog(), columns, new[] { 6 }, new[] { "OrdersParent", "ProductsParent" }, foreignKeys, false, null);

      return tableConfiguration;
    }

    private static DbColumnConfiguration[] MapColumns()
    {
      var columns = new DbColumnConfiguration[11];

      // Arguments per column are physical name, DbType, CLR type, a flag, ordinal, auto-increment,
      // size, more flags, property name, minimum, maximum and sequence name. The tenth argument is
      // true only for ORDERID and PRODUCTID, the child columns of the two relations.
      columns[0] = new DbColumnConfiguration(ColumnNames[0], DbType.Decimal, typeof(Int32), false, 0, AutoIncrementOverrides[0] ?? false, null, 0, false, true, false, "Orderid", -999999999, 999999999, false, SequenceNameOverrides[0]);
      columns[1] = new DbColumnConfiguration(ColumnNames[1], DbType.Decimal, typeof(Int32), false, 1, AutoIncrementOverrides[1] ?? false, null, 0, false, true, false, "Productid", -999999999, 999999999, false, SequenceNameOverrides[1]);
      // Decimal values are bounded to minus and plus 1E+15.
      columns[2] = new DbColumnConfiguration(ColumnNames[2], DbType.Decimal, typeof(Decimal), false, 2, AutoIncrementOverrides[2] ?? false, null, 0, false, false, false, "Unitprice", -1E+15, 1E+15, false, SequenceNameOverrides[2]);
      // Quantity is an Int32 limited to -99999 through 99999.
      columns[3] = new DbColumnConfiguration(ColumnNames[3], DbType.Decimal, typeof(Int32), false, 3, AutoIncrementOverrides[3] ?? false, null, 0, false, false, false, "Quantity", -99999, 99999, false, SequenceNameOverrides[3]);
      // Discount uses a Single database type, with the full Single range as its bounds.
      columns[4] = new DbColumnConfiguration(ColumnNames[4], DbType.Single, typeof(Single), false, 4, AutoIncrementOverrides[4] ?? false, null, 0, false, false, false, "Discount", Single.MinValue, Single.MaxValue, false, SequenceNameOverrides[4]);
      // Status is held as Int16 and limited to -999 through 999.
      columns[5] = new DbColumnConfiguration(ColumnNames[5], DbType.Decimal, typeof(Int16), false, 5, AutoIncrementOverrides[5] ?? false, null, 0, false, false, false, "Status", -999, 999, false, SequenceNameOverrides[5]);
      columns[6] = new DbColumnConfiguration(ColumnNames[6], DbType.Decimal, typeof(Int32), false, 6, AutoIncrementOverrides[6] ?? false, null, 0, true, false, false, "Id", -999999999, 999999999, false, SequenceNameOverrides[6]);
      // The four audit columns, CREATEDBY through UPDATEDON, are the only ones whose fourth
      // argument is true. The two by-columns are AnsiString with size 200 and null bounds.
      columns[7] = new DbColumnConfiguration(ColumnNames[7], DbType.AnsiString, typeof(String), true, 7, AutoIncrementOverrides[7] ?? false, null, 200, false, false, false, "Createdby", null, null, false, SequenceNameOverrides[7]);
      // The on-columns use DateTime with the full DateTime range as bounds.
      columns[8] = new DbColumnConfiguration(ColumnNames[8], DbType.DateTime, typeof(DateTime), true, 8, AutoIncrementOverrides[8] ?? false, null, 0, false, false, false, "Createdon", DateTime.MinValue, DateTime.MaxValue, false, SequenceNameOverrides[8]);
      columns[9] = new DbColumnConfiguration(ColumnNames[9], DbType.AnsiString, typeof(String), true, 9, AutoIncrementOverrides[9] ?? false, null, 200, false, false, false, "Updatedby", null, null, false, SequenceNameOverrides[9]);
      columns[10] = new DbColumnConfiguration(ColumnNames[10], DbType.DateTime, typeof(DateTime), true, 10, AutoIncrementOverrides[10] ?? false, null, 0, false, false, false, "Updatedon", DateTime.MinValue, DateTime.MaxValue, false, SequenceNameOverrides[10]);

      return columns;
    }

    /// <summary>
    /// Relation indexes come from list position, 0 for Orders and 1 for Products, as used by
    /// FK_Orderid, FK_Productid and the parent-property methods. Child-side names use the same
    /// Catalog calls as ReadColumnNamesFromConfig.
    /// </summary>
    private static IDbRelationConfiguration[] MapForeignKeys()
    {
      var foreignKeys = new List<IDbRelationConfiguration>();

      foreignKeys.Add(new DbRelationConfiguration<OrdersMeta, OrderDetailsMeta>(new[] { Catalog.GetColumnNameOverride("ORDERS", "ORDERID") ?? "ORDERID" }, new[] { Catalog.GetColumnNameOverride("ORDER_DETAILS", "ORDERID") ?? "ORDERID" }));
      foreignKeys.Add(new DbRelationConfiguration<ProductsMeta, OrderDetailsMeta>(new[] { Catalog.GetColumnNameOverride("PRODUCTS", "PRODUCTID") ?? "PRODUCTID" }, new[] { Catalog.GetColumnNameOverride("ORDER_DETAILS", "PRODUCTID") ?? "PRODUCTID" }));

      return foreignKeys.ToArray();
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Every constructor passes ImmutableTableProperties; an omitted alias is null and an omitted
    /// prefixed-alias flag is false.
    /// </summary>
    public OrderDetailsMeta() : base(ImmutableTableProperties, null, false) { }
    public OrderDetailsMeta(string alias) : base(ImmutableTableProperties, alias, false) { }
    public OrderDetailsMeta(bool setPrefixedColumnAliases) : base(ImmutableTableProperties, null, setPrefixedColumnAliases) { }
    public OrderDetailsMeta(string alias, bool setPrefixedColumnAliases) : base(ImmutableTableProperties, alias, setPrefixedColumnAliases) { }

    #endregion

    #region Overriden members

    /// <summary>
    /// The entity receives this instance, so an aliased clone yields entities bound to that clone.
    /// </summary>
    public override IEntity NewEntity()
    {
      return new OrderDetailsEntity(this);
    }

    public override IObjectReader NewEntityReader()
    {
      return new EntityReader<OrderDetailsEntity>();
    }

    /// <summary>
    /// A clone is a new instance over the shared configuration; this overload leaves prefixed
    /// aliases off.
    /// </summary>
    public override IDbTable Clone(string cloneAlias)
    {
      return new OrderDetailsMeta(cloneAlias);
    }

    public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
    {
      return new OrderDetailsMeta(cloneAlias, setPrefixedAliases);
    }

    #endregion

    #region Defined database columns

    /// <summary>
    /// Each index equals the ordinal given to the column in MapColumns; adding or reordering
    /// columns there means updating these.
    /// </summary>
    public IDbColumn Orderid { get { return base.Columns[0]; } }
    public IDbColumn Productid { get { return base.Columns[1]; } }
    public IDbColumn Unitprice { get { return base.Columns[2]; } }
    public IDbColumn Quantity { get { return base.Columns[3]; } }
    public IDbColumn Discount { get { return base.Columns[4]; } }
    public IDbColumn Status { get { return base.Columns[5]; } }
    public IDbColumn Id { get { return base.Columns[6]; } }
    public IDbColumn Createdby { get { return base.Columns[7]; } }
    public IDbColumn Createdon { get { return base.Columns[8]; } }
    public IDbColumn Updatedby { get { return base.Columns[9]; } }
    public IDbColumn Updatedon { get { return base.Columns[10]; } }

    #endregion

    #region Defined database relations

    /// <summary>
    /// Positions follow the Add order in MapForeignKeys.
    /// </summary>
    public DbRelation FK_Orderid { get { return base.ForeignKeys[0]; } }
    public DbRelation FK_Productid { get { return base.ForeignKeys[1]; } }

    #endregion

    #region Defined relation properties

    /// <summary>
    /// Index 0 is the Orders relation; GetProductsParentProperty uses index 1 for Products.
    /// </summary>
    public string GetOrdersParentProperty(IDbColumn parentColumn) 
    {
      return base.GetParentProperty(0, parentColumn);
    }
    public string GetProductsParentProperty(IDbColumn parentColumn) 
    {
      return base.GetParentProperty(1, parentColumn);
    }

    #endregion

    #region Unused database relations, children

    /// <summary>
    /// No child relations are configured, so each call returns a fresh empty array rather than
    /// null.
    /// </summary>
    public override IDbTable[] GetChildTables()
    {
      return new IDbTable[]
      {
      };
    }

    public override DbRelation[] GetChildRelations()
    {
      return new DbRelation[]
      {
      };
    }

    #endregion
  }
}
