using System;
using System.Data;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
using PostSharp;



namespace Northwind.ORM
{
  /// <summary>
  /// The Business Entity TerritoriesEntity associated with the TERRITORIES table in the database.
  /// </summary>
  /// <remarks>
  /// Contains get and set accessors for each table column mapped to corresponding entity properties.
  /// For each [foreign key] table column or foreign key [reverse foreign key] in this entity
  /// a mapping parent and child entities are defined, exposing their get and set accessors
  /// to work with this entity.
  /// </remarks>
  [Serializable]
  public class TerritoriesEntity : DataObjectBase
  {
    /// <summary>
    /// Backing fields are written directly only by the private constructor; every other write goes
    /// through the underscore properties so that the entity state is kept up to date.
    /// </summary>
    private string territorydescription;
    private int? regionid;
    private short? status;
    private int? id;

    /// <summary>
    /// This is cleared whenever the Regionid value changes, so a cached parent never refers to a
    /// different region than the key.
    /// </summary>
    private RegionEntity regionParent;

    /// <summary>
    /// Provides a strongly typed getter and setter for this entity's setter.
    /// </summary>
    protected string _Territorydescription
    {
      get
      {
        return territorydescription;
      }
      set
      {
        // Only an entity in the Unchanged state is moved to Changed, so an entity that is already
        // New or Changed keeps its state. Setting the same string does not mark the entity as
        // changed.
        if (this.EntityState == EntityState.Unchanged && value != territorydescription) this.EntityState = EntityState.Changed;
        territorydescription = value;
      }
    }
    /// <summary>
    /// Provides a strongly typed getter and setter for this entity's setter.
    /// </summary>
    protected short? _Status
    {
      get
      {
        return status;
      }
      set
      {
        // Two nulls are treated as equal, and null versus 0 counts as a change. Comparing the two
        // values directly is avoided because Value would throw on a null.
        bool notEqual = value.HasValue != status.HasValue ||
          (value.HasValue && value.Value != status.Value);
        if (this.EntityState == EntityState.Unchanged && notEqual) this.EntityState = EntityState.Changed;
        status = value;
      }
    }
    /// <summary>
    /// Provides a strongly typed getter and setter for this entity's setter.
    /// </summary>
    protected int? _Id
    {
      get
      {
        return id;
      }
      set
      {
        bool notEqual = value.HasValue != id.HasValue ||
          (value.HasValue && value.Value != id.Value);
        if (this.EntityState == EntityState.Unchanged && notEqual) this.EntityState = EntityState.Changed;
        id = value;
      }
    }
    /// <summary>
    /// Provides a strongly typed getter and setter for this entity's setter and parent mapping recalculation.
    /// </summary>
    protected int? _Regionid
    {
      get
      {
        return regionid;
      }
      set
      {
        // This compares against the current key through _Regionid, so a repeated assignment
        // returns early and keeps the cached parent.
        bool notEqual = value.HasValue != _Regionid.HasValue ||
          (value.HasValue && value.Value != _Regionid.Value) ;
        // Returning early here is what keeps regionParent: clearing it on an equal write would
        // drop a parent that still matches the key.
        if (!notEqual) return;
        if (notEqual && this.EntityState == EntityState.Unchanged) this.EntityState = EntityState.Changed;
        this.regionid = value;
        // The cached parent belonged to the old key, so it is dropped. RegionParent returns null
        // until a parent is assigned again.
        regionParent = null;
      }
    }

    /// <summary>
    /// Constructs a new TerritoriesEntity with no context table assigned.
    /// </summary>
    public TerritoriesEntity() : base(new TerritoriesMeta())
    {
      // With null checks off, the non-nullable getters return 0 for unset values instead of
      // throwing NoNullAllowedException.
      NullCheckEnabled = false;
    }
    /// <summary>
    /// Constructs a new TerritoriesEntity with no context table assigned.
    /// </summary>
    /// <param name="messageSourceCulture">The culture for the instance's message source used to retrieve localized messages.</param>
    public TerritoriesEntity(System.Globalization.CultureInfo messageSourceCulture) : this()
    {
      // A null culture leaves the message source culture at its default.
      if (messageSourceCulture != null)
        MessageSource.CurrentCulture = messageSourceCulture;
    }
    /// <summary>
    /// Internal, called from new table getters.
    /// </summary>
    /// <param name="dbTable">A database table instance where the entity is bound to.</param>
    protected internal TerritoriesEntity(TerritoriesMeta dbTable) : base(dbTable)
    {
    }
    /// <summary>
    /// Constructs a new TerritoriesEntity with no context table assigned.
    /// </summary>
    public TerritoriesEntity(System.Globalization.CultureInfo messageSourceCulture, int id) : this()
    {
      // Setting the id through _Id marks the entity Changed only if its state is already Unchanged
      // at this point.
      this._Id = id;

      if (messageSourceCulture != null)
        MessageSource.CurrentCulture = messageSourceCulture;
    }
    /// <summary>
    /// Internal, called from new table getters.
    /// </summary>
    /// <param name="dbTable">A database table instance where the entity is bound to.</param>
    protected internal TerritoriesEntity(TerritoriesMeta dbTable, int id) : base(dbTable)
    {
      this._Id = id;
    }


    /// <summary>
    /// Internal constructor for creation of Entity from DataRow.
    /// </summary>
    protected internal TerritoriesEntity(DataRow row) : base(new TerritoriesMeta())
    {
      FromDataRow(row);
    }
    /// <summary>
    /// Internal constructor for creation of Entity from DataRow and TableMapping.
    /// </summary>
    protected internal TerritoriesEntity(TerritoriesMeta dbTable, DataRow row) : base(dbTable)
    {
      FromDataRow(row);
    }
    /// <summary>
    /// Internal copy constructor.
    /// </summary>
    protected internal TerritoriesEntity(TerritoriesEntity existing) : base(existing.Table)
    {
      FromExistingEntity(existing);
    }
    /// <summary>
    /// This writes the fields directly, so the given entityState is kept and the setters cannot
    /// change it.
    /// </summary>
    private TerritoriesEntity(IDbTable table, EntityState entityState, string territorydescription, int? regionid, short? status, int? id) : base(table, DbTableClass, entityState)
    {
      this.territorydescription = territorydescription;
      this.regionid = regionid;
      this.status = status;
      this.id = id;
    }

    /// <summary>
    /// Gets a typed Primary Key of the Entity.
    /// </summary>
    public override object[] GetPrimaryKeyValue()
    {
      // A null key means the entity has no Id yet. An Id of 0 is still returned as a key.
      if (_Id.HasValue) return new object[] {_Id.Value};
      return null;
    }

    /// <summary>
    /// Extracts column values from System.Data.DataRow and sets the entity properties.
    /// </summary>
    /// <param name="row">A DataRow to convert to an entity.</param>
    public override void FromDataRow(DataRow row)
    {
      // The setters run in turn and may mark the entity Changed. The state is reset only after
      // every column has been read.
      var col = AdoNetUtil.TryGetColumnValue(row, Table.Territorydescription.PropertyName);
      _Territorydescription = col == DBNull.Value ? null : Convert.ToString(col);
      col = AdoNetUtil.TryGetColumnValue(row, Table.Regionid.PropertyName);
      // Regionid is assigned before Id, and each change clears the cached RegionParent.
      _Regionid = col == DBNull.Value? (int?) null : Convert.ToInt32(col);
      col = AdoNetUtil.TryGetColumnValue(row, Table.Status.PropertyName);
      _Status = col == DBNull.Value? (short?) null : Convert.ToInt16(col);
      col = AdoNetUtil.TryGetColumnValue(row, Table.Id.PropertyName);
      _Id = col == DBNull.Value? (int?) null : Convert.ToInt32(col);

      // A row that is Added or Modified leaves the entity in whatever state the setters produced,
      // so only a clean row yields a clean entity.
      bool unchanged = (row.RowState == DataRowState.Unchanged);
      if (unchanged) EntityState = EntityState.Unchanged;
    }

    /// <summary>
    /// Extracts column values from System.Data.DataRow and sets the entity properties.
    /// </summary>
    /// <param name="row">A DataRow to convert to an entity.</param>
    /// <param name="fieldMetaData">IDbTable representing context information for the entity.</param>
    public override void FromDataRow(DataRow row, IDbTable fieldMetaData)
    {
      // A column missing from fieldMetaData is read as DBNull, so the matching property is set to
      // null rather than failing.
      var col = fieldMetaData.Columns.GetByPropertyName(Table.Territorydescription.PropertyName);
      var value = col != null? AdoNetUtil.GetColumnValue(row, col) : DBNull.Value;
      _Territorydescription = value == DBNull.Value ? null : Convert.ToString(value);
      col = fieldMetaData.Columns.GetByPropertyName(Table.Regionid.PropertyName);
      value = col != null? AdoNetUtil.GetColumnValue(row, col) : DBNull.Value;
      _Regionid = value == DBNull.Value? (int?) null : Convert.ToInt32(value);
      col = fieldMetaData.Columns.GetByPropertyName(Table.Status.PropertyName);
      value = col != null? AdoNetUtil.GetColumnValue(row, col) : DBNull.Value;
      _Status = value == DBNull.Value? (short?) null : Convert.ToInt16(value);
      col = fieldMetaData.Columns.GetByPropertyName(Table.Id.PropertyName);
      value = col != null? AdoNetUtil.GetColumnValue(row, col) : DBNull.Value;
      _Id = value == DBNull.Value? (int?) null : Convert.ToInt32(value);

      // The state is reset only for an Unchanged row, in the same way as the single-argument
      // overload.
      bool unchanged = (row.RowState == DataRowState.Unchanged);
      if (unchanged) EntityState = EntityState.Unchanged;
    }

    /// <summary>
    /// Converts DataRow to Entity.
    /// </summary>
    /// <param name="row">A DataRow to convert</param>
    public static explicit operator TerritoriesEntity(DataRow row)
    {
      return new TerritoriesEntity(row);
    }

    /// <summary>
    /// Converts an Entity to an array of values.
    /// </summary>
    public override object[] ToObjectArray()
    {
      // The order is Territorydescription, Regionid, Status, Id. FromObjectArray and the NewEntity
      // factories index values in this same order.
      return new object[] {
        _Territorydescription != null? _Territorydescription : null,
        _Regionid != null? _Regionid : null,
        _Status != null? _Status : null,
        _Id != null? _Id : null
            };
    }
    /// <summary>
    /// Initializes the Entity from an array of values.
    /// </summary>
    public override void FromObjectArray(object[] entityValues)
    {
      // This expects at least 4 elements in the ToObjectArray order. A null element clears the
      // property.
      _Territorydescription = entityValues[0] != null? Convert.ToString(entityValues[0]) : null;
      _Regionid = entityValues[1] != null? Convert.ToInt32(entityValues[1]) : (int?) null;
      _Status = entityValues[2] != null? Convert.ToInt16(entityValues[2]) : (short?) null;
      _Id = entityValues[3] != null? Convert.ToInt32(entityValues[3]) : (int?) null;
    }

    /// <summary>
    /// Gets parent entity based on foreign key reference.
    /// </summary>
    public override IEntity GetParent(DbRelation foreignKey)
    {
      IEntity parent;
      // Only FK_Regionid is recognised; any other relation throws.
      if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Regionid))
        parent = RegionParent;
      else throw new Exception("Provided FK doesn't match any FK defined in the TerritoriesMeta class.");
      return parent;
    }

    /// <summary>
    /// Sets parent entity based on foreign key reference.
    /// </summary>
    public override void SetParent(DbRelation foreignKey, IEntity entity)
    {
      if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Regionid))
        RegionParent = (RegionEntity)entity;
      else throw new Exception("Provided FK doesn't match any FK defined in the TerritoriesMeta class.");
    }

    /// <summary>
    /// Gets strongly typed context object TerritoriesMeta.
    /// </summary>
    public new TerritoriesMeta Table
    {
      get
      {
        return (TerritoriesMeta)base._Table;
      }
    }

    /// <summary>
    /// Gets or sets a strongly typed value of Territorydescription.
    /// </summary>
    public virtual string Territorydescription
    {
      get
      {
        return _Territorydescription;
      }
      set
      {
        _Territorydescription = value;
      }
    }
    /// <summary>
    /// Gets or sets a strongly typed value of Regionid.
    /// </summary>
    public virtual int Regionid
    {
      get
      {
        // An unset Regionid reads as 0 when null checks are disabled, which cannot be told apart
        // from a real 0.
        if (!_Regionid.HasValue)
        {
          if (NullCheckEnabled) throw new NoNullAllowedException("TerritoriesEntity.get_Regionid: Regionid is not set yet.");
          else return 0;
        }
        return _Regionid.Value;
      }
      set
      {
        _Regionid = value;
      }
    }
    /// <summary>
    /// Gets or sets a strongly typed value of Status.
    /// </summary>
    public virtual short Status
    {
      get
      {
        if (_Status == null)
        {
          if (NullCheckEnabled) throw new NoNullAllowedException("TerritoriesEntity.get_Status: Status is not set yet.");
          else return (short)0;
        }
        return _Status.Value;
      }
      set
      {
        _Status = value;
      }
    }
    /// <summary>
    /// Gets or sets a strongly typed value of Id.
    /// </summary>
    public virtual int Id
    {
      get
      {
        if (!_Id.HasValue)
        {
          if (NullCheckEnabled) throw new NoNullAllowedException("TerritoriesEntity.get_Id: Id is not set yet.");
          else return 0;
        }
        return _Id.Value;
      }
      set
      {
        _Id = value;
      }
    }

    /// <summary>
    /// Gets a single parent instance of type <see cref="RegionEntity"/> associated with the <see cref="Regionid"/> property by the <see cref="Northwind.ORM.TerritoriesMeta.FK_Regionid"/> relation.
    /// </summary>
    public virtual RegionEntity RegionParent
    {
      get
      {
        return regionParent;
      }
      set
      {
        // The parent's Regionid is written to the key before the field is assigned, because the
        // key setter clears regionParent.
        if (value != null)
        {
          _Regionid = value.Regionid;
        }
        else
        {
          _Regionid = null;
          
        }
        // This is assigned last, so the parent is not wiped by the _Regionid setter that runs
        // above.
        regionParent = value;
      }
    }


    /// <summary>
    /// A factory method used by DataObjectBase to instantiate an entity from IDbTable and DataObjectBase.EntityState.
    /// </summary>
    /// <param name="table">>An IDbTable instance to associate the new entity with.</param>
    /// <param name="entityState">EntityState to use for this entity.</param>
    /// <param name="values">An array of values to use for initialization of the new entity.</param>
    /// <returns></returns>
    public static TerritoriesEntity NewEntity(IDbTable table, EntityState entityState, object[] values)
    {
      // The unboxing casts require every value to be non-null and of the exact type. A null or
      // DBNull throws, so use NewPartialEntity for sparse rows.
      return new TerritoriesEntity(table, entityState, (string)values[0], (int) values[1], (short) values[2], (int) values[3]);
    }

    /// <summary>
    /// A factory method used by DataObjectBase to instantiate an entity from IDbTable and DataObjectBase.EntityState.
    /// </summary>
    /// <param name="table">>An IDbTable instance to associate the new entity with.</param>
    /// <param name="entityState">EntityState to use for this entity.</param>
    /// <param name="values">An array of values to use for initialization of the new entity.</param>
    /// <returns></returns>
    public static TerritoriesEntity NewPartialEntity(IDbTable table, EntityState entityState, object[] values)
    {
      // DBNull values are replaced before the casts, for rows where some columns may be empty.
      return new TerritoriesEntity(table, entityState, (string)values[0].ReplaceDbNull(), values[1].CastTo<int>(), values[2].CastTo<short>(), values[3].CastTo<int>());
    }

    /// <summary>
    /// Gets the text source initializer for the entity's message source.
    /// </summary>
    protected override RentaRel.BusinessLayer.TextSourceInitializer EnsureMessageSource
    {
      get {
        return Catalog.GetTextSourceInitializer();
      }
    }

    /// <summary>
    /// Retrieves an aspect descriptor for this object describing its bindable properties and message resource.
    /// </summary>
    /// <returns>
    /// Returns an IDataObjectDescriptor instance.
    /// </returns>
    public override RentaRel.BusinessLayer.IDataObjectDescriptor GetDataObjectDescriptor()
    {
      return TerritoriesEntityDescriptor.Instance;
    }

    /// <summary>
    /// Validates the object and returns the broken rules.
    /// </summary>
    /// <param name="level">Instructs the rule engine which rules to invoke given different validation levels.</param>
    /// <returns>A collection of broken rules.</returns>
    public override BusinessRuleCollection Validate(ValidationLevel level)
    {
      // The Meta's field constraints (required, length, range) are checked. The level does not change which
      // rules run.
      BusinessRuleCollection brc = OrmUtil.CheckFieldConstraints(this, OrmUtil.CheckFieldConstraintsFlags.Default);
      return brc.GetBrokenRules();
    }

    /// <summary>
    /// Sets the <see cref="RentaRel.BusinessLayer.IDataObject.ModifiedBy">ModifiedBy</see> and the <see cref="RentaRel.BusinessLayer.IDataObject.ModifiedOn">ModifiedOn</see> properties of the entity.
    /// </summary>
    /// <param name="actionInitiator">The actor initiating the work operation, or null if not available.</param>
    public override void SetModifiedBy(IActor actionInitiator)
    {
      base.SetModifiedBy(actionInitiator);
    }

    // Static type instance used internally.
    private static readonly Type DbTableClass = typeof(TerritoriesMeta);
  }
}
