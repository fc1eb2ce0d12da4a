using System;
using System.Configuration;
using RentaRel.Core;

namespace Northwind.ORM
{
  /// <summary>
  /// <para>Represents metadata for table Planet.
  /// Class is used to hold immutable metadata of PLANET table.
  /// Some of class properties are dynamically generated into static variables
  /// (and might be potentially loaded from the database).</para>
  /// <para>For information about mapping DB names to application names see PlanetEntity class.</para>
  /// <para>This class contains lots of low-level information about mapping application objects to database columns.
  /// Instances of this class are not used directly and directly by user code.
  /// Class defines common definition for all instances of  <see cref="PlanetEntity"/> entity, so
  /// it uses SealedDbTable base class that blocks changes to some of metadata properties at runtime.
  /// If you need to dynamically change metadata properties at runtime, define similar
  /// table metadata class in your namespace for this purpose, extend it from provider-specific table class,
  /// and set a reference to it in the entity's constructor.
  /// </para>
  /// </summary>
  [Serializable]
  public sealed class PlanetMeta : SealedDbTable
  {
    /// <summary>
    /// Create a new instance of PlanetMeta class and assign it to this static
    /// variable to share its instance by all Planet instances.
    ///</summary>
    public static readonly PlanetMeta Instance;

    private static readonly string[] SequenceNameOverrides = new string[1]; // Specifies whether column has a sequence assigned.

    private static readonly bool?[] AutoIncrementOverrides = new bool?[1]; // Specifies whether column is an auto-increment column.

    private static readonly string[] ColumnNames = new string[1]; // In case of name conflicts with reserved database keywords, column name may be changed from the default name.

    /// <summary>
    /// Is used to initialize table metadata stored in the Instance static property.
    /// </summary>
    static PlanetMeta()
    {
      // Both config readers must fill the override arrays before MapTable reads them.
      ReadSequenceOverrideFromConfig();

      ReadColumnNamesFromConfig();

      // MapTable must finish before the instance below is built, because the constructor passes
      // ImmutableTableProperties to the base class.
      ImmutableTableProperties = MapTable(); // Must be invoked before creating instance of this class.

      Instance = new PlanetMeta();
    }

    /// <summary>
    /// Extracts column sequence from app config, if needed.
    /// Most runtime environments for .NET don't allow Business Layer to read DB sequence names from
    /// the database metadata, so we need sequence to be read statically from the application config settings.
    /// </summary>
    private static void ReadSequenceOverrideFromConfig()
    {
      SequenceNameOverrides[0] = ConfigurationManager.AppSettings["Northwind.PLANET.NAME.SequenceName"];
      // Any configured sequence name, even an empty one, marks the column auto-increment; with no
      // setting the flag stays null, which MapColumns treats as false.
      AutoIncrementOverrides[0] = SequenceNameOverrides[0] != null ? true : (bool?) null;

    }

    ///<summary>
    /// Checks if the specified column name has been overriden in the configuration file in which case configuration 
    /// takes precedence. This is useful if we are overriding table definitions due to name conflicts with reserved SQL keywords.
    ///</summary>
    private static void ReadColumnNamesFromConfig()
    {
      string columnName;

      columnName = Catalog.GetColumnNameOverride("PLANET", "NAME");
      // A configured override wins; otherwise the default column name is used.
      ColumnNames[0] = columnName ?? "NAME";
    }

    /// <summary>
    /// Immutable metadata values that don't have to be instantiated per instance.
    /// </summary>
    private static readonly DbTableConfiguration ImmutableTableProperties;

    // Maps table name and metadata properties.
    private static DbTableConfiguration MapTable()
    {
      DbColumnConfiguration[] columns = MapColumns();

      IDbRelationConfiguration[] foreignKeys = MapForeignKeys();

      // Column index 0, Name, is the primary key; the table name may also be overridden through
      // Catalog.
      return new DbTableConfiguration(Catalog.GetTableNameOverride("PLANET") ?? "PLANET", new Catalog(), columns, new int[] {0}, new string[0], foreignKeys, false, null);
    }

    // Maps columns, their types and properties, and column mapping to object properties.
    private static DbColumnConfiguration[] MapColumns()
    {
      // AnsiString of length 64 mapped to the Name property; the sequence name from config is
      // passed through as is.
      return new DbColumnConfiguration[] {
        new DbColumnConfiguration(ColumnNames[0], System.Data.DbType.AnsiString, typeof(string), false, 0, AutoIncrementOverrides[0] ?? false, null, 64, true, false, false, "Name", null, null, false, SequenceNameOverrides[0])
      };
    }

    // Maps foreign keys.
    private static IDbRelationConfiguration[] MapForeignKeys()
    {
      System.Collections.Generic.List<IDbRelationConfiguration> relations = new System.Collections.Generic.List<IDbRelationConfiguration>();
      return relations.ToArray();
    }

    ///<summary>
    /// Initializes a new instance of the <see cref="PlanetMeta"/> class.
    /// </summary>
    public PlanetMeta()
      : base(ImmutableTableProperties, null, false)
    {
    }

    ///<summary>
    /// Initializes a new instance of the <see cref="PlanetMeta"/> class specifying alias.
    /// </summary>
    /// <param name="alias">Alias for the table or View in runtime</param>             
    public PlanetMeta(string alias)
      : base(ImmutableTableProperties, alias, false)
    {
    }

    ///<summary>
    /// Initializes a new instance of the <see cref="PlanetMeta"/> class specifying whether to prefix column aliases with it's table name.
    /// prefix off is default if this contrutor is not used.
    /// </summary>
    /// <param name="setPrefixedColumnAliases">Whether to set the tables name as a prefix to the column names</param>
    public PlanetMeta(bool setPrefixedColumnAliases)
      : base(ImmutableTableProperties, null, setPrefixedColumnAliases)
    {
    }

    ///<summary>
    /// Initializes a new instance of the <see cref="PlanetMeta"/> class specifying whether to prefix column aliases with it's table name.
    /// prefix off is default if this contrutor is not used.
    /// </summary>
    /// <param name="alias">Alias for the table itself to use it in the runtime</param>    
    /// <param name="setPrefixedColumnAliases">Whether to set the tables name as a prefix to the column names</param>
    public PlanetMeta(string alias, bool setPrefixedColumnAliases)
      : base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
    {
    }

    /// <summary>
    /// Creates a new instance of PlanetEntity entity that is configured with this meta data.
    /// </summary>
    public override IEntity NewEntity()
    {
      return new PlanetEntity(this);
    }

    /// <summary>
    /// Creates a new instance of LightweightEntity entity that is configured with this meta data
    /// using TypedLightweightReader as an object data container.
    /// </summary>
    public override IObjectReader NewEntityReader()
    {
      return new EntityReader<PlanetEntity>();
    }
    /// <summary>
    /// This overridden method returns clone of this metadata instance by calling its constructor.
    /// If you change constructor, update this method definition accordingly.
    /// </summary>
    /// <param name="cloneAlias">Alias for a cloned instance of meta-data table class object.</param>
    public override IDbTable Clone(string cloneAlias)
    {
      return new PlanetMeta(cloneAlias);
    }

    /// <summary>
    /// This overridden method returns clone of this metadata instance by calling its constructor.
    /// If you change constructor, update this method definition accordingly.
    /// </summary>
    /// <param name="cloneAlias">Alias for a cloned instance of meta-data table class object.</param>
    /// <param name="setPrefixedAliases">Specifies whether to prefix all column field names with its
    /// table prefix. Database field names are overriden, so instead of producing field name like just "Name", after overriding
    /// it would produce "Continent.Name". Prefixes are used when instantiating a table for join statements.
    /// </param>
    public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
    {
      return new PlanetMeta(cloneAlias, setPrefixedAliases);
    }

    // Columns --
    // Direct access for columns is provided only if user did not attempt to use column names
    // as property names, because in that case it won't compile! In that cases,
    // we provide access to columns only via indexers and via GetColumn method.
    public IDbColumn Name { get {return Columns[0]; } }

    /// <summary>
    /// Returns child tables.
    /// </summary>
    public override IDbTable[] GetChildTables()
    {
      return new IDbTable[] {new ContinentMeta() };
    }

    /// <summary>
    /// Returns child relations for tables.
    /// </summary>
    public override DbRelation[] GetChildRelations()
    {
      // Lists the one child relation; it must stay in line with the child tables returned above.
      return new DbRelation[] {new ContinentMeta().FK_Planetid };
    }
  }
}
