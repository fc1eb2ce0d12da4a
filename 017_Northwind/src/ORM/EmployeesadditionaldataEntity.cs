using System;
using System.Data;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
using RentaRel.Core;


namespace Northwind.ORM
{
	///<summary>
	/// <para>Represents a business entity, fetched data, a form, or a report.
	/// Class is used for strongly typed representation of employeesadditionaldata which is one-to-one-related to Employees by key employeeid.
	/// </para>
	/// <para>
	/// Business entity class is the most important class of BusinessLayer, providing base functionality for business logic
	/// and state-like access to data. It is derived from <see cref="DataObjectBase"/> class, which defines common
	/// properties and operations.
	/// </para>
	/// <para>
	/// Because this entity is derived from <see cref="DataObjectBase"/> class, it has
	/// variable number of  <see cref="DataObjectBase.PropertyChanged"/> and <see cref="DataObjectBase.PropertyChanging"/> event handlers
	/// that can be attached at runtime. Also, depending on the metadata, this entity optionally participates in
	/// audit trail, optimistic locking (concurrency control),  cascade delete policy, archiving, and text localization.
	/// </para>
	/// <para>
	/// This entity is an entry point to speed-optimized lightweight data container, see <see cref="ToObjectArray"/> and <see cref="FromObjectArray"/> methods.
	/// </para>
	/// <para>
	/// This entity uses <see cref="SealedDbTable"/> that does not allow changing DB connection and
	/// some other metadata properties at runtime. If you need to modify metadata properties at runtime,
	/// derive your class from special metadata class that inherits <see cref="SealedDbTable"/> and provides means
	/// for changing metadata properties, set a reference to this class in the entity's constructor, use protected methods of
	/// <see cref="DataObjectBase"/> that accept table class as parameter, and change entity table data at runtime.
	/// </para>
	/// </summary>
	[Serializable]
	public class EmployeesadditionaldataEntity : DataObjectBase
	{
	private System.Nullable<int> employeeid;
	private string xmldata;

	/// <summary>
	/// Gets or sets the stored xmldata value. A change marks a synchronized entity as out of sync.
	/// </summary>
	protected string _Xmldata
	{
		get
		{
			return xmldata;
		}
		set
		{
			if (this.EntityState == EntityState.Synchronized)
			{
				// Only a real change of value moves a synchronized entity to out of sync;
				// assigning the same string leaves the state alone.
				if (value != xmldata)
					this.EntityState = EntityState.OutOfSync;
			}
			xmldata = value;
		}
	}

	/// <summary>
	/// Gets or sets the stored employeeid value. A change marks a synchronized entity as out of sync
	/// and resets the loaded parent entity.
	/// </summary>
	protected System.Nullable<int> _Employeeid
	{
		get
		{
			return employeeid;
		}
		set
		{
			// Both-null counts as unchanged, and two equal values count as unchanged, so
			// re-assigning the same key neither dirties a synchronized entity nor drops the cached
			// parent.
			bool changed = value.HasValue != employeeid.HasValue || (value.HasValue && value.Value != employeeid.Value);
			if (!changed)
				return;
			if (this.EntityState == EntityState.Synchronized)
				this.EntityState = EntityState.OutOfSync;
			employeeid = value;
			// A new key no longer matches the loaded parent, so the cached parent is cleared and
			// must be reloaded or reassigned.
			employeesParent = null;
		}
	}

  #region Constructors
  
  /// <summary>
  /// Initializes a new instance of the <see cref="EmployeesadditionaldataEntity"/> class.
  /// </summary>
  public EmployeesadditionaldataEntity() : base(new EmployeesadditionaldataMeta())
  {
    // With the null check off, reading Employeeid before it is set returns 0 instead of throwing.
    this.NullCheckEnabled = false;
    
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="EmployeesadditionaldataEntity"/> class.
  /// </summary>
  /// <param name="messageSourceCulture">Culture to use when fetching localizable texts.</param>
  public EmployeesadditionaldataEntity(System.Globalization.CultureInfo messageSourceCulture) : this()
  {
    if (messageSourceCulture !=  null)
      base.MessageSource.CurrentCulture = messageSourceCulture;
  }

	/// <summary>
	/// Initializes a new instance of the <see cref="EmployeesadditionaldataEntity"/> class.
	/// </summary>
	/// <param name="messageSourceCulture">Culture to use when fetching localizable texts.</param>
	/// <param name="employeeid">Initializes employeeid column value.</param>
	public EmployeesadditionaldataEntity(System.Globalization.CultureInfo messageSourceCulture, int employeeid) : this()
	{
		// The key goes through the tracking setter, so the parent cache is reset on a change; the
		// new entity is not yet synchronized, so its state is left alone.
		_Employeeid = employeeid;
    if (messageSourceCulture !=  null)
      base.MessageSource.CurrentCulture = messageSourceCulture;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="EmployeesadditionaldataEntity"/> class.
	/// </summary>
	protected internal EmployeesadditionaldataEntity(EmployeesadditionaldataMeta dbTable) : base(dbTable)
	{
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="EmployeesadditionaldataEntity"/> class.
	/// </summary>
	/// <param name="dbTable">Metadata to use.</param>
	/// <param name="employeeid">Initializes employeeid column value.</param>
	protected internal EmployeesadditionaldataEntity(EmployeesadditionaldataMeta dbTable, int employeeid) : base(dbTable)
	{
		_Employeeid = employeeid;
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="EmployeesadditionaldataEntity"/> class.
	/// </summary>
	protected internal EmployeesadditionaldataEntity(DataRow row) : base(new EmployeesadditionaldataMeta())
	{
		FromDataRow(row);
	}

	/// <summary>
	/// Initializes a new instance of the <see cref="EmployeesadditionaldataEntity"/> class.
	/// </summary>
	protected internal EmployeesadditionaldataEntity(EmployeesadditionaldataMeta dbTable, DataRow row) : base(dbTable)
	 {
		FromDataRow(row);
	 }

  /// <summary>
  /// Initializes a new instance of the <see cref="EmployeesadditionaldataEntity"/> class by copying values from another instance.
  /// </summary>
  protected internal EmployeesadditionaldataEntity(EmployeesadditionaldataEntity existing)
    : base(existing.Table)
  {
    this.FromExistingEntity(existing);
  }

	/// <summary>
	/// Writes the fields directly and skips the tracking setters, so the state passed in is kept as
	/// given and the loaded values do not mark the entity out of sync.
	/// </summary>
	private EmployeesadditionaldataEntity(IDbTable table, EntityState entityState, System.Nullable<int> employeeid, string xmldata) : base(table, DbTableClass, entityState)
	{
		this.employeeid = employeeid;
		this.xmldata = xmldata;
	}

	private static readonly Type DbTableClass = typeof(EmployeesadditionaldataMeta);
  #endregion

	 #region Low level data access
  
  /// <summary>
  /// Gets a value indicating the primary key value of entity data.
  /// Implementation of <see cref="IEntity.GetPrimaryKeyValue"/> method.
  /// </summary>
  /// <returns>An array containing by default a single value, or a null
  /// reference if entity
  /// has no primary key defined.</returns>
	public override object[] GetPrimaryKeyValue()
	{
		// A missing key yields null rather than an empty array, so callers must check for null
		// before indexing.
		if(_Employeeid.HasValue)
			return new object[] {_Employeeid.Value};
		else
			return null;
	}

	/// <summary>
	/// Sets entity data from DataRow.
	/// Implementation of <see cref="IDataObject.FromDataRow(DataRow)"/> method.
	/// </summary>
	public override void FromDataRow(DataRow row)
	{
		object val;
		
		val = AdoNetUtil.TryGetColumnValue(row, Table.Employeeid.PropertyName);
		// The setters run before the state check below, so a row whose values differ from the
		// current ones can first mark a synchronized entity out of sync.
		_Employeeid = val == DBNull.Value ? (System.Nullable<int>) null : System.Convert.ToInt32(val);
   
		val = AdoNetUtil.TryGetColumnValue(row, Table.Xmldata.PropertyName);
		_Xmldata = val == DBNull.Value ? (string) null : System.Convert.ToString(val);
    
    // Only an unchanged row marks the entity synchronized; an added or modified row leaves the
    // state set by the setters.
    bool noChanges = row.RowState == DataRowState.Unchanged;
    if (noChanges)
      this.EntityState = EntityState.Synchronized;
	}

	/// <summary>
	/// Sets entity data from DataRow.
	/// Implementation of <see cref="IDataObject.FromDataRow(DataRow)"/> method.
	/// </summary>
	public override void FromDataRow(DataRow row, IDbTable fieldMetaData)
	{
		object val;

		// A column that the supplied metadata does not hold is read as DBNull, so that field
		// becomes null instead of failing.
		val = fieldMetaData.Columns.GetByPropertyName(Table.Employeeid.PropertyName) != null ? AdoNetUtil.GetColumnValue(row, fieldMetaData.Columns.GetByPropertyName(Table.Employeeid.PropertyName)) : DBNull.Value; 
		_Employeeid = val == DBNull.Value ? (System.Nullable<int>) null : System.Convert.ToInt32(val);
		val = fieldMetaData.Columns.GetByPropertyName(Table.Xmldata.PropertyName) != null ? AdoNetUtil.GetColumnValue(row, fieldMetaData.Columns.GetByPropertyName(Table.Xmldata.PropertyName)) : DBNull.Value; 
		_Xmldata = val == DBNull.Value ? (string) null : System.Convert.ToString(val);

    bool noChanges = row.RowState == DataRowState.Unchanged;
    if (noChanges)
      this.EntityState = EntityState.Synchronized;
	}

	/// <summary>
	///		Creates employeesadditionaldata entity from a DataRow object.
	/// </summary>
	/// <param name="row">Instance of DataRow object.</param>
	/// <returns>New entity created in memory.</returns>
	public static explicit operator EmployeesadditionaldataEntity(DataRow row)
	{
    return new EmployeesadditionaldataEntity(row);
	}

	/// <summary>
	/// Returns all values stored in an instance of employeesadditionaldata class
	/// as an array of typed values.
	/// </summary>
	/// <returns>An array of current values stored in this entity.</returns>
	public override object[] ToObjectArray()
	{
		object[] data = new object[2];
		// The array order, key at 0 and xmldata at 1, must match FromObjectArray, NewEntity and
		// NewPartialEntity.
		data[0] = this._Employeeid.HasValue?this._Employeeid.Value:(System.Nullable<int>) null;
		data[1] = this._Xmldata;
		return data;
	}

	/// <summary>
	/// Sets values stored in an instance of the object
	/// from a container of typed (but boxed and passed as object) values.
	/// </summary>
	/// <param name="entityValues">Array of object values that 
	/// will be set into this instance.</param>
	public override void FromObjectArray(object[] entityValues)
	{
		// A null element clears the field; any other value goes through Convert, so for example a
		// boxed long 7 becomes 7.
		this._Employeeid = entityValues[0] == null ? (System.Nullable<int>) null : System.Convert.ToInt32(entityValues[0]);
		this._Xmldata = entityValues[1] == null ? (string) null : System.Convert.ToString(entityValues[1]);
	}

	/// <summary>
	/// Retrieves parent entity for the specified foreign key.
	/// </summary>
	/// <param name="foreignKey">Instance of foreign key object that
	/// belongs to this entity's table meta data class.</param>
	/// <returns>
	/// Parent entity of this entity.
	/// </returns>
	public override IEntity GetParent(DbRelation foreignKey)
	{
    // Only the employeeid foreign key is recognized; any other relation throws.
    if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Employeeid))
      return EmployeesParent;
    else
      throw new System.Exception("Provided FK doesn't match any FK defined in the EmployeesadditionaldataMeta class.");
	}

	/// <summary>
	/// Sets parent entity for the specified foreign key.
	/// </summary>
	/// <param name="foreignKey">Instance of foreign key object that
	/// belongs to this entity's table meta data class.</param>
	/// <param name="entity">Parent entity to set.</param>
	public override void SetParent(DbRelation foreignKey, IEntity entity)
	{
    if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Employeeid))
      EmployeesParent = (EmployeesEntity) entity;
    else
      throw new System.Exception("Provided FK doesn't match any FK defined in the EmployeesadditionaldataMeta class.");
	}
	
   #endregion

	#region Properties

	/// <summary>
	/// Provides access to metadata for the entity.
	/// </summary>
	public EmployeesadditionaldataMeta Table
	{
		 get	
		 { 
		 	return (EmployeesadditionaldataMeta) base._Table;
		 }
	}

	/// <summary>
	/// Gets or sets value of Employeeid column in the database.
	/// </summary>
	public virtual int Employeeid
	{
		get
		{
			// When the null check is on, an unset key throws NoNullAllowedException; when it is
			// off, the default constructor's setting, it reads as 0.
			if(_Employeeid == null)
				if (NullCheckEnabled)
          throw new NoNullAllowedException("EmployeesadditionaldataEntity.get_Employeeid: Employeeid is not set yet.");
				else
					return 0;

			return _Employeeid.Value;
		}
		set
		{
			_Employeeid = value;
		}
	}

	/// <summary>
	/// Gets or sets value of Xmldata column in the database.
	/// </summary>
	public virtual string Xmldata
	{
		get
		{

			return _Xmldata;
		}
		set
		{
			_Xmldata = value;
		}
	}

	private EmployeesEntity employeesParent = null;
	/// <summary>
	/// Gets or sets instance of <see cref="EmployeesEntity"/> loaded or assigned as a parent of this entity.
	/// </summary>
	public virtual EmployeesEntity EmployeesParent
	{
		get
		{

			return employeesParent;
		}
		set
		{
			// The key is copied from the parent first, which clears the cache, and the parent is
			// stored afterwards; the reverse order would lose the assigned parent.
			if(value != null)
        _Employeeid = value.Employeeid;
      else
        _Employeeid = null;
			
			employeesParent = value;
		}
	}

	#endregion
	#region Utility methods
	/// <summary>
	/// Creates and initializes new entity from the specified object values.
	/// This method is used internally when loading entities from the database.
	/// Beware that this method creates new entity, even if a table holds
	/// a primary key.
	/// </summary>
	/// <param name="table">Associated meta-data.</param>
	/// <param name="entityState">State of newly created object.</param>
	/// <param name="values">Values to store into fields.</param>
	public static EmployeesadditionaldataEntity NewEntity(IDbTable table, EntityState entityState, Object[] values)
	{ 
		// The direct int cast throws if the key value is null or DBNull, while DBNull xmldata
		// becomes null.
		return new EmployeesadditionaldataEntity(table, entityState, (int) values[0], (string) TypeUtil.ReplaceDbNull(values[1]));
	}

	/// <summary>
	/// Creates and initializes new partial entity from the specified object values.
	/// This method is used internally when loading partial entities from the database.
	/// </summary>
	/// <param name="table">Associated meta-data.</param>
	/// <param name="entityState">State of newly created object.</param>
	/// <param name="values">Values to store into fields.</param>
	public static EmployeesadditionaldataEntity NewPartialEntity(IDbTable table, EntityState entityState, Object[] values)
	{ 
    return new EmployeesadditionaldataEntity(table, entityState, TypeUtil.CastTo<int>(values[0]), (string) TypeUtil.ReplaceDbNull(values[1]));
	}
	#endregion

	#region Message source and metadata

  /// <summary>
  /// Configures localizable text in this entity to use a default message source (provided via Catalog). Implements DataObjectBase.EnsureMessageSource abstract property.
  /// </summary>
  protected override TextSourceInitializer EnsureMessageSource
  {
    get { return Catalog.GetTextSourceInitializer(); }
  }
  
  public override IDataObjectDescriptor GetDataObjectDescriptor()
  {
    return EmployeesadditionaldataEntityDescriptor.Instance;
  }

	public override BusinessRuleCollection Validate(ValidationLevel level)
	{
		// The Meta's field constraints (required, length, range) are checked; only the broken rules are returned.
		BusinessRuleCollection base_brc = OrmUtil.CheckFieldConstraints<EmployeesadditionaldataEntity>(this, OrmUtil.CheckFieldConstraintsFlags.Default);
		return base_brc.GetBrokenRules();
	}

  /// <summary>
  /// Sets metadata information about who modified the entity for the last time.
  /// May update other metadata information accordingly (see remarks on <see cref="DataObjectBase.SetModifiedBy"/> method for details).
  /// </summary>
  public override void SetModifiedBy(IActor actionInitiator)
  {
    base.SetModifiedBy(actionInitiator);
  }

	#endregion Message source and metadata
	}

	/// <summary>
	/// Class is wrapper for the default data object metadata,
	/// sets default properties of the entity describing the table meta-data.
	/// </summary>
  public sealed class EmployeesadditionaldataEntityDescriptor : DataObjectDescriptorWrapper
  {
    static EmployeesadditionaldataEntityDescriptor()
    {
      // Built once in the static constructor and shared by every descriptor wrapper and entity of
      // this type.
      Instance = new DataObjectDescriptor()
      {
        DefaultPropertyName = "Xmldata" ,
        OrderByPropertyName = "Employeeid" ,
        StatusPropertyName = null ,
        CreatedByPropertyName = null ,
        CreatedOnPropertyName = null ,
        UpdatedByPropertyName = null ,
        UpdatedOnPropertyName = null ,
        ChangeTrackingPropertyNames = new string[] { } ,
        OwnerIdPropertyName = null ,
        UnitIdPropertyName = null ,
        TeamIdPropertyName = null ,
        OrganizationIdPropertyName = null ,
        SubtypeIdPropertyName = null ,
        FieldPermissions = new FieldPermissionSet[]
        {
        }
      };
    }

    public EmployeesadditionaldataEntityDescriptor()
      : base(Instance)
    {
    }

    public static readonly IDataObjectDescriptor Instance;
  }

}
