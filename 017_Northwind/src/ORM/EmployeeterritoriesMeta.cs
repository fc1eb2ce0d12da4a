/*
 * Describes the EMPLOYEETERRITORIES table to RentaRel.Core as four integer columns and two
 * relations, one to EmployeesMeta and one to TerritoriesMeta. The static constructor builds one
 * shared DbTableConfiguration. It first reads sequence overrides from app settings and resolves
 * column names through Catalog, then assembles the columns and relations, and only then creates
 * Instance. Every constructor and Clone hands that same configuration to the base class, so they
 * differ only in alias and prefixed-alias flag. The accessors read base collections by fixed
 * positions, which must match the order used when the configuration was built.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;

using RentaRel.Core;

namespace Northwind.ORM 
{
  [Serializable]
  public sealed class EmployeeterritoriesMeta : SealedDbTable 
  {
    #region Meta table configuration

    public static readonly EmployeeterritoriesMeta Instance;
    /// <summary>
    /// Indexed in the same column order as ColumnNames and MapColumns; an entry is null when its
    /// app setting is absent.
    /// </summary>
    private static readonly string[] SequenceNameOverrides;
    /// <summary>
    /// True where a sequence name was configured, otherwise null; MapColumns turns null into false,
    /// so a column auto-increments only through a configured sequence.
    /// </summary>
    private static readonly bool?[] AutoIncrementOverrides;
    private static readonly string[] ColumnNames;
    /// <summary>
    /// Shared by every instance and clone; it is assigned before Instance so the base constructor
    /// never receives null.
    /// </summary>
    private static readonly DbTableConfiguration ImmutableTableProperties;

    /// <summary>
    /// The order matters because MapTable reads both override arrays and ColumnNames through
    /// MapColumns, so the Read methods must fill them first.
    /// </summary>
    static EmployeeterritoriesMeta() 
    {
      SequenceNameOverrides = new string[4];
      AutoIncrementOverrides = new bool?[4];
      ColumnNames = new string[4];

      ReadSequenceOverrideFromConfig();
      ReadColumnNamesFromConfig();
      ImmutableTableProperties = MapTable();

      Instance = new EmployeeterritoriesMeta();
    }

    private static void ReadSequenceOverrideFromConfig()
    {
      SequenceNameOverrides[0] = ConfigurationManager.AppSettings["Northwind.EMPLOYEETERRITORIES.EMPLOYEEID.SequenceName"];
      AutoIncrementOverrides[0] = SequenceNameOverrides[0] != null ? true : (bool?)null;
      SequenceNameOverrides[1] = ConfigurationManager.AppSettings["Northwind.EMPLOYEETERRITORIES.STATUS.SequenceName"];
      AutoIncrementOverrides[1] = SequenceNameOverrides[1] != null ? true : (bool?)null;
      SequenceNameOverrides[2] = ConfigurationManager.AppSettings["Northwind.EMPLOYEETERRITORIES.ID.SequenceName"];
      AutoIncrementOverrides[2] = SequenceNameOverrides[2] != null ? true : (bool?)null;
      SequenceNameOverrides[3] = ConfigurationManager.AppSettings["Northwind.EMPLOYEETERRITORIES.TERRITORIESID.SequenceName"];
      AutoIncrementOverrides[3] = SequenceNameOverrides[3] != null ? true : (bool?)null;
    }

    /// <summary>
    /// Each name is the Catalog override when one is returned, else the upper-case default.
    /// </summary>
    private static void ReadColumnNamesFromConfig()
    {
      ColumnNames[0] = Catalog.GetColumnNameOverride("EMPLOYEETERRITORIES", "EMPLOYEEID") ?? "EMPLOYEEID";
      ColumnNames[1] = Catalog.GetColumnNameOverride("EMPLOYEETERRITORIES", "STATUS") ?? "STATUS";
      ColumnNames[2] = Catalog.GetColumnNameOverride("EMPLOYEETERRITORIES", "ID") ?? "ID";
      ColumnNames[3] = Catalog.GetColumnNameOverride("EMPLOYEETERRITORIES", "TERRITORIESID") ?? "TERRITORIESID";
    }

    private static DbTableConfiguration MapTable()
    {
      var columns = MapColumns();
      var foreignKeys = MapForeignKeys();

      var tableName = Catalog.GetTableNameOverride("EMPLOYEETERRITORIES") ?? "EMPLOYEETERRITORIES";

      // Key index 2 is the Id column, the only column whose ninth flag is true. The parent names
      // follow the relation order of MapForeignKeys.
      var tableConfiguration = new DbTableConfiguration(tableName, new Catalog(), columns, new[] { 2 }, new[] { "EmployeesParent", "TerritoriesParent" }, foreignKeys, false, null);

      return tableConfiguration;
    }

    private static DbColumnConfiguration[] MapColumns()
    {
      var columns = new DbColumnConfiguration[4];

      // A database decimal carried as Int32 in a nine-digit range; the tenth argument is true only
      // for EMPLOYEEID and TERRITORIESID, the child columns of the two relations.
      columns[0] = new DbColumnConfiguration(ColumnNames[0], DbType.Decimal, typeof(Int32), false, 0, AutoIncrementOverrides[0] ?? false, null, 0, false, true, false, "Employeeid", -999999999, 999999999, false, SequenceNameOverrides[0]);
      columns[1] = new DbColumnConfiguration(ColumnNames[1], DbType.Decimal, typeof(Int16), false, 1, AutoIncrementOverrides[1] ?? false, null, 0, false, false, false, "Status", -999, 999, false, SequenceNameOverrides[1]);
      columns[2] = new DbColumnConfiguration(ColumnNames[2], DbType.Decimal, typeof(Int32), false, 2, AutoIncrementOverrides[2] ?? false, null, 0, true, false, false, "Id", -999999999, 999999999, false, SequenceNameOverrides[2]);
      columns[3] = new DbColumnConfiguration(ColumnNames[3], DbType.Decimal, typeof(Int32), false, 3, AutoIncrementOverrides[3] ?? false, null, 0, false, true, false, "Territoriesid", -999999999, 999999999, false, SequenceNameOverrides[3]);

      return columns;
    }

    /// <summary>
    /// List position fixes each relation's index, so FK_Employeeid and GetEmployeesParentProperty
    /// use 0 and the Territories accessors use 1; reordering here means updating them.
    /// </summary>
    private static IDbRelationConfiguration[] MapForeignKeys()
    {
      var foreignKeys = new List<IDbRelationConfiguration>();

      foreignKeys.Add(new DbRelationConfiguration<EmployeesMeta, EmployeeterritoriesMeta>(new[] { Catalog.GetColumnNameOverride("EMPLOYEES", "EMPLOYEEID") ?? "EMPLOYEEID" }, new[] { Catalog.GetColumnNameOverride("EMPLOYEETERRITORIES", "EMPLOYEEID") ?? "EMPLOYEEID" }));
      foreignKeys.Add(new DbRelationConfiguration<TerritoriesMeta, EmployeeterritoriesMeta>(new[] { Catalog.GetColumnNameOverride("TERRITORIES", "ID") ?? "ID" }, new[] { Catalog.GetColumnNameOverride("EMPLOYEETERRITORIES", "TERRITORIESID") ?? "TERRITORIESID" }));

      return foreignKeys.ToArray();
    }

    #endregion

    #region Constructors

    public EmployeeterritoriesMeta() : base(ImmutableTableProperties, null, false) { }
    public EmployeeterritoriesMeta(string alias) : base(ImmutableTableProperties, alias, false) { }
    public EmployeeterritoriesMeta(bool setPrefixedColumnAliases) : base(ImmutableTableProperties, null, setPrefixedColumnAliases) { }
    public EmployeeterritoriesMeta(string alias, bool setPrefixedColumnAliases) : base(ImmutableTableProperties, alias, setPrefixedColumnAliases) { }

    #endregion

    #region Overriden members

    public override IEntity NewEntity()
    {
      return new EmployeeterritoriesEntity(this);
    }

    public override IObjectReader NewEntityReader()
    {
      return new EntityReader<EmployeeterritoriesEntity>();
    }

    public override IDbTable Clone(string cloneAlias)
    {
      return new EmployeeterritoriesMeta(cloneAlias);
    }

    public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
    {
      return new EmployeeterritoriesMeta(cloneAlias, setPrefixedAliases);
    }

    #endregion

    #region Defined database columns

    /// <summary>
    /// Indexes match the ordinals given in MapColumns.
    /// </summary>
    public IDbColumn Employeeid { get { return base.Columns[0]; } }
    public IDbColumn Status { get { return base.Columns[1]; } }
    public IDbColumn Id { get { return base.Columns[2]; } }
    public IDbColumn Territoriesid { get { return base.Columns[3]; } }

    #endregion

    #region Defined database relations

    public DbRelation FK_Employeeid { get { return base.ForeignKeys[0]; } }
    public DbRelation FK_Territoriesid { get { return base.ForeignKeys[1]; } }

    #endregion

    #region Defined relation properties

    /// <summary>
    /// The index selects the relation by its position in MapForeignKeys and in MapTable's parent
    /// name list.
    /// </summary>
    public string GetEmployeesParentProperty(IDbColumn parentColumn) 
    {
      return base.GetParentProperty(0, parentColumn);
    }
    public string GetTerritoriesParentProperty(IDbColumn parentColumn) 
    {
      return base.GetParentProperty(1, parentColumn);
    }

    #endregion

    #region Unused database relations, children

    /// <summary>
    /// No child relations are configured; each call returns a new empty array rather than null.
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
