using System;
using System.Collections.Generic;
using System.Data;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using System.Data.SqlClient;

namespace Northwind.ORM
{
  /// <summary>
 /// Object that represents the "EMPLOYEETYPE" table in the database. The "EMPLOYEETYPE" ORM table object (DbTable) models the database table "EMPLOYEETYPE" and provides methods
 /// for fetching and deleting data. The table has the following columns in its structure:
 /// Id(Int32, Primary, Not Null),
 /// Name(String, Not Null),
 /// Status(Int16, Not Null).
 /// Rows from this table are returned in a collection of "EmployeetypeEntity" objects.
 /// </summary>
 [Serializable]
    public sealed class EmployeetypeMeta : SealedDbTable
  {
    // ReSharper disable InconsistentNaming
    /// <summary>Returns the single instance (singleton) of this sealed DbTable.</summary>
    public static readonly EmployeetypeMeta Instance;
    // ReSharper restore InconsistentNaming

    #region "Table and column settings from config (declarations)"

    private static readonly string[] SequenceNameOverrides = new string[3];
    private static readonly bool?[] AutoIncrementOverrides = new bool?[3];

    /// <summary>Contains column names for all columns in this table (actually used names, which may be overridden in the catalog).</summary>
    private static readonly string[] ColumnNames = new string[3];

    private static readonly DbTableConfiguration ImmutableTableProperties;

    #endregion
    /// <summary>
    /// The order matters: the config overrides must be read before MapTable uses them, and Instance
    /// must be created last because its constructor needs ImmutableTableProperties.
    /// </summary>
    static EmployeetypeMeta()
    {
      ReadSequenceOverrideFromConfig();
      ReadColumnNamesFromConfig();

      ImmutableTableProperties = MapTable();

      Instance = new EmployeetypeMeta();
    }

    // ReSharper disable InconsistentNaming

    #region "Table and column settings from config"

    private static void ReadSequenceOverrideFromConfig()
    {

      // ReSharper disable  BitwiseOperatorOnEnumWithoutFlags
      // ReSharper disable  ConditionIsAlwaysTrueOrFalse

      //COL:ID(0)	
      SequenceNameOverrides[0] = System.Configuration.ConfigurationManager.AppSettings["Northwind.EMPLOYEETYPE.ID.SequenceName"];
      // A configured sequence name turns auto-increment on for the column; without one the
      // override stays null, and MapColumns then treats the column as not auto-incremented.
      AutoIncrementOverrides[0] = SequenceNameOverrides[0] != null ? true : (bool?)null;

      //COL:NAME(1)	
      SequenceNameOverrides[1] = System.Configuration.ConfigurationManager.AppSettings["Northwind.EMPLOYEETYPE.NAME.SequenceName"];
      AutoIncrementOverrides[1] = SequenceNameOverrides[1] != null ? true : (bool?)null;

      //COL:STATUS(2)	
      SequenceNameOverrides[2] = System.Configuration.ConfigurationManager.AppSettings["Northwind.EMPLOYEETYPE.STATUS.SequenceName"];
      AutoIncrementOverrides[2] = SequenceNameOverrides[2] != null ? true : (bool?)null;
    }

    private static void ReadColumnNamesFromConfig()
    {

      // A catalog override replaces the physical column name; when none is set, the default name
      // is kept.
      ColumnNames[0] = Catalog.GetColumnNameOverride("EMPLOYEETYPE", "ID") ?? "ID";

      ColumnNames[1] = Catalog.GetColumnNameOverride("EMPLOYEETYPE", "NAME") ?? "NAME";

      ColumnNames[2] = Catalog.GetColumnNameOverride("EMPLOYEETYPE", "STATUS") ?? "STATUS";
    }

    #endregion
    /// <summary>
    /// Builds the immutable mapping once for the type; every instance and clone shares it.
    /// </summary>
    private static DbTableConfiguration MapTable()
    {
      DbColumnConfiguration[] columns = MapColumns();

      IDbRelationConfiguration[] foreignKeys = MapForeignKeys();

      // new int[1] holds the single primary-key column index, which is 0 (Id); there are no other
      // keys or unique columns.
      DbTableConfiguration config = new DbTableConfiguration(Catalog.GetTableNameOverride("EMPLOYEETYPE") ?? "EMPLOYEETYPE", new Catalog(),
        columns, new int[1], new string[0], foreignKeys);

      return config;
    }

    /// <summary>
    /// Column indexes 0..2 must match ColumnNames, the override arrays and the Id/Name/Status
    /// accessors below.
    /// </summary>
    private static DbColumnConfiguration[] MapColumns()
    {
      DbColumnConfiguration[] columns = new DbColumnConfiguration[3];

      //Column: Id
      columns[0] = new DbColumnConfiguration(ColumnNames[0], DbType.Decimal, typeof(Int32),
        false, 0, (AutoIncrementOverrides[0] == true),
        null, 0, true, false, false, "Id", -999999999, 999999999, false, SequenceNameOverrides[0]);

      //Column: Name
      columns[1] = new DbColumnConfiguration(ColumnNames[1], DbType.String, typeof(string),
        false, 1, (AutoIncrementOverrides[1] == true),
        null, 256, false, false, false, "Name", null, null, false, SequenceNameOverrides[1]);

      //Column: Status
      columns[2] = new DbColumnConfiguration(ColumnNames[2], DbType.Decimal, typeof(Int16),
        false, 2, (AutoIncrementOverrides[2] == true),
        null, 0, false, false, false, "Status", -999, 999, false, SequenceNameOverrides[2]);

      return columns;
    }

    /// <summary>Returns a mapping of all foreign keys (relationships) that are defined in this table.</summary>
    private static IDbRelationConfiguration[] MapForeignKeys()
    {
      // The table has no foreign keys, so an empty array is returned.
      List<IDbRelationConfiguration> foreignKeys = new List<IDbRelationConfiguration>();
      return foreignKeys.ToArray();
    }

    /// <summary>
    /// All constructors share the static mapping and differ only in alias and column-alias
    /// prefixing.
    /// </summary>
    public EmployeetypeMeta() : base(ImmutableTableProperties, null, false)
    {

    }

    public EmployeetypeMeta(string alias) : base(ImmutableTableProperties, alias, false)
    { }

    public EmployeetypeMeta(bool setPrefixedColumnAliases) : base(ImmutableTableProperties, null, setPrefixedColumnAliases)
    { }

    public EmployeetypeMeta(string alias, bool setPrefixedColumnAliases) : base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
    { }

    public override IEntity NewEntity()
    {
      return new EmployeetypeEntity(this);
    }

    public override IObjectReader NewEntityReader()
    {
      return new EntityReader<EmployeetypeEntity>();
    }

    /// <summary>
    /// Clones get a new alias over the same mapping, so the table can be used more than once in one
    /// query.
    /// </summary>
    public override IDbTable Clone(string cloneAlias)
    {
      return new EmployeetypeMeta(cloneAlias);
    }

    public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
    {
      return new EmployeetypeMeta(cloneAlias, setPrefixedAliases);
    }


    /// <summary>
    /// Each accessor reads by position, so it depends on the column order set in MapColumns.
    /// </summary>
    public IDbColumn Id { get { return base.Columns[0]; } }
    public IDbColumn Name { get { return base.Columns[1]; } }
    public IDbColumn Status { get { return base.Columns[2]; } }



    public override IDbTable[] GetChildTables()
    {
      // Employees is the only child table, linked by its FK_Typeid relation.
      return new IDbTable[] { new EmployeesMeta() };
    }

    public override DbRelation[] GetChildRelations()
    {
      return new DbRelation[] { new EmployeesMeta().FK_Typeid};
    }
    // ReSharper restore InconsistentNaming

  }
}
