using System;
using System.Configuration;
using System.Data;
using System.Linq;
using RentaRel.Core;

namespace Northwind.ORM
{
  /// <summary>
  /// The database table mapping class describing the physical properties of the 'CUSTOMERDEMOGRAPHICS' SQL server table in C# and its relations to other tables.
  /// </summary>
  [Serializable]
  public sealed class CustomerdemographicsMeta : SealedDbTable
  {
    /// <summary>
    /// The singleton instance of this meta-class.
    /// </summary>
    public static readonly CustomerdemographicsMeta Instance;
    /// <summary>
    /// The three arrays below are indexed by column: 0 is CUSTOMERDESC, 1 is STATUS and 2 is ID,
    /// matching MapColumns and the column getters.
    /// </summary>
    private static readonly string[] SequenceNameOverrides;
    private static readonly bool?[] AutoIncrementOverrides;
    private static readonly string[] ColumnNames;
    private static readonly DbTableConfiguration ImmutableTableProperties;

    static CustomerdemographicsMeta()
    {
      // The arrays have to be sized and filled before MapTable reads them, and Instance has to
      // come last because its constructor uses ImmutableTableProperties.
      SequenceNameOverrides = new string[3];
      AutoIncrementOverrides = new bool?[3];
      ColumnNames = new string[3];
      ReadSequenceOverrideFromConfig();
      ReadColumnNamesFromConfig();
      ImmutableTableProperties = MapTable();
      Instance = new CustomerdemographicsMeta();
    }

    private static void ReadSequenceOverrideFromConfig()
    {
      SequenceNameOverrides[0] = ConfigurationManager.AppSettings["Northwind.CUSTOMERDEMOGRAPHICS.CUSTOMERDESC.SequenceName"];
      // Any configured sequence name turns auto-increment on for that column. With no setting the
      // value stays null, and MapColumns treats null as false.
      AutoIncrementOverrides[0] = (SequenceNameOverrides[0] == null) ? (bool?) null : true;
      SequenceNameOverrides[1] = ConfigurationManager.AppSettings["Northwind.CUSTOMERDEMOGRAPHICS.STATUS.SequenceName"];
      AutoIncrementOverrides[1] = (SequenceNameOverrides[1] == null) ? (bool?) null : true;
      SequenceNameOverrides[2] = ConfigurationManager.AppSettings["Northwind.CUSTOMERDEMOGRAPHICS.ID.SequenceName"];
      AutoIncrementOverrides[2] = (SequenceNameOverrides[2] == null) ? (bool?) null : true;
    }

    private static void ReadColumnNamesFromConfig()
    {
      // If no override is configured, the physical name falls back to the default column name.
      ColumnNames[0] = Catalog.GetColumnNameOverride("CUSTOMERDEMOGRAPHICS", "CUSTOMERDESC") ?? "CUSTOMERDESC";
      ColumnNames[1] = Catalog.GetColumnNameOverride("CUSTOMERDEMOGRAPHICS", "STATUS") ?? "STATUS";
      ColumnNames[2] = Catalog.GetColumnNameOverride("CUSTOMERDEMOGRAPHICS", "ID") ?? "ID";
    }

    private static DbTableConfiguration MapTable()
    {
      var columns = MapColumns();
      IDbRelationConfiguration[] foreignKeys = MapForeignKeys();

      // The primary key is column index 2, which is ID.
      return new DbTableConfiguration(
        Catalog.GetTableNameOverride("CUSTOMERDEMOGRAPHICS") ?? "CUSTOMERDEMOGRAPHICS",
        new Catalog(),
        columns,
        new[]{ 2 },
        new string[0],
        foreignKeys,
        false,
        null);
    }
    private static DbColumnConfiguration[] MapColumns()
    {
      var columns = new DbColumnConfiguration[3];
      columns[0] = new DbColumnConfiguration(ColumnNames[0], DbType.String, typeof(string), true, 0, AutoIncrementOverrides[0] ?? false, null, 4000, false, false, false, "Customerdesc", null, null, false, SequenceNameOverrides[0]);
      // The declared range -999 to 999 fits within short.
      columns[1] = new DbColumnConfiguration(ColumnNames[1], DbType.Decimal, typeof(short), false, 1, AutoIncrementOverrides[1] ?? false, null, 0, false, false, false, "Status", -999, 999, false, SequenceNameOverrides[1]);
      // The declared range of plus or minus 999999999 fits within int.
      columns[2] = new DbColumnConfiguration(ColumnNames[2], DbType.Decimal, typeof(int), false, 2, AutoIncrementOverrides[2] ?? false, null, 0, true, false, false, "Id", -999999999, 999999999, false, SequenceNameOverrides[2]);
      return columns;
    }

    private static IDbRelationConfiguration[] MapForeignKeys()
    {
      // This table has no foreign keys, so the list is always empty.
      var relations = new System.Collections.Generic.List<IDbRelationConfiguration>();
      return relations.ToArray();
    }

    /// <summary>
    /// Creates a new instance of the <see cref="CustomerdemographicsMeta" /> class.
    /// This constructor should not be used to create an instance of this meta-class. <see cref="Instance">Use the singleton Instance.</see>
    /// </summary>
    public CustomerdemographicsMeta() 
      : base(ImmutableTableProperties, null, false)
    {
    }

    /// <summary>
    /// Creates a new instance of the <see cref="CustomerdemographicsMeta" /> class.
    /// This constructor should not be used to create an instance of this meta-class. <see cref="Instance">Use the singleton Instance.</see>
    /// </summary>
    /// <param name="alias">Use this SQL table alias instead of the one provided by default.</param>
    public CustomerdemographicsMeta(string alias) 
      : base(ImmutableTableProperties, alias, false)
    {
    }

    /// <summary>
    /// Creates a new instance of the <see cref="CustomerdemographicsMeta" /> class.
    /// This constructor should not be used to create an instance of this meta-class. <see cref="Instance">Use the singleton Instance.</see>
    /// </summary>
    /// <param name="setPrefixedColumnAliases">When set to <c>true</c> assigns columns aliases to the underlying DbTable.
    /// This will make underlying column names appear as prefixed with a table column name when a query is executed.</param>
    public CustomerdemographicsMeta(bool setPrefixedColumnAliases) 
      : base(ImmutableTableProperties, null, setPrefixedColumnAliases)
    {
    }

    /// <summary>
    /// Creates a new instance of the <see cref="CustomerdemographicsMeta" /> class.
    /// This constructor should not be used to create an instance of this meta-class. <see cref="Instance">Use the singleton Instance.</see>
    /// </summary>
    /// <param name="alias">Use this SQL table alias instead of the one provided by default.</param>
    /// <param name="setPrefixedColumnAliases">When set to <c>true</c> assigns columns aliases to the underlying DbTable.
    /// This will make underlying column names appear as prefixed with a table column name when a query is executed.</param>
    public CustomerdemographicsMeta(string alias, bool setPrefixedColumnAliases) 
      : base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
    {
    }

    /// <summary>
    /// <para>Overridden by derived classes on the SealedTable instance. Creates a new entity based on type of underlying table.</para>
    /// <para>This call is equivalent to a call to a type safe version of the NewXyzEntity() method, for example NewArtistEntity().</para>
    /// </summary>
    /// <returns>Returns a new instance of an IEntity subclass specific to the underlying table mapping class and the physical table in the database.</returns>
    public override IEntity NewEntity()
    {
      return new CustomerdemographicsEntity(this);
    }

    /// <summary>
    /// Constructs a new entity reader instance for this data object.
    /// </summary>
    public override IObjectReader NewEntityReader()
    {
      return new global::RentaRel.Core.EntityReader<CustomerdemographicsEntity>();
    }

    /// <summary>Implements the IDbTable.Clone method.</summary>
    public override IDbTable Clone(string cloneAlias)
    {
      return new CustomerdemographicsMeta(cloneAlias);
    }

    /// <summary>Implements the IDbTable.Clone method.</summary>
    public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
    {
      return new CustomerdemographicsMeta(cloneAlias, setPrefixedAliases);
    }

    #region Columns


    /// <summary>Gets an instance of a strongly typed database mapping object corresponding to the <see cref="CustomerdemographicsEntity.Customerdesc" /> property of the <see cref="CustomerdemographicsEntity" />. Field is of Varchar2 type with maximum length in characters set to 4000.</summary>
    public IDbColumn Customerdesc
    {
      get
      {
        // The indexes are fixed by MapColumns, so reordering the columns there would break these
        // getters.
        return base.Columns[0];
      }
    }

    /// <summary>Gets an instance of a strongly typed database mapping object corresponding to the <see cref="CustomerdemographicsEntity.Status" /> property of the <see cref="CustomerdemographicsEntity" />. Field is of Number type with numeric precision set to 3.</summary>
    public IDbColumn Status
    {
      get
      {
        return base.Columns[1];
      }
    }

    /// <summary>Gets an instance of a strongly typed database mapping object corresponding to the <see cref="CustomerdemographicsEntity.Id" /> property of the <see cref="CustomerdemographicsEntity" />. Field is of Number type with numeric precision set to 9.</summary>
    public IDbColumn Id
    {
      get
      {
        return base.Columns[2];
      }
    }

    #endregion

    #region Referential constraints


    /// <summary>Overridden. Returns the tables that have a foreign key reference to this table.</summary>
    public override IDbTable[] GetChildTables()
    {
      // Each call creates a new meta instance instead of reusing a singleton.
      return new IDbTable[] { new CustomercustomerdemoMeta() };
    }

    /// <summary>Overridden. Returns the foreign key relations child of this table and parent of other tables.</summary>
    public override DbRelation[] GetChildRelations()
    {
      return new DbRelation[] { new CustomercustomerdemoMeta().FK_Customerdemographicsid };
    }

    #endregion
  }
}
