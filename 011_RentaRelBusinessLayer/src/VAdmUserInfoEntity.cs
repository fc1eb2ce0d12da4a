/*
 * Holds one row of user information (user, organization, business unit, language and culture
 * codes) as a serializable entity on EntityModelBase. Every tracked write goes through a protected
 * underscore property, which moves EntityState from Synchronized to OutOfSync when the value
 * really changes. The public properties, Init, both FromDataRow overloads and FromObjectArray all
 * write through those properties. Object arrays hold the nine values in one fixed order: UserId,
 * Username, FullName, OrganizationId, OrganizationName, BusinessUnitId, BusinessUnitName,
 * LanguageCode, CultureCode. ToObjectArray, FromObjectArray and the static factories all share
 * that order. The entity reports no primary key, and both parent-relation methods throw.
 */
using System;
using RentaRel.Core;
using System.Data;

namespace RentaRel.BusinessLayer
{
  [Serializable]
  internal class VAdmUserInfoEntity: EntityModelBase
  {
      /// <summary>
      /// The ids are nullable so that "not loaded" stays apart from a real 0.
      /// </summary>
      private int? userId;
      private string username;
      private string fullName;
      private int? organizationId;
      private string organizationName;
      private int? businessUnitId;
      private string businessUnitName;
      private string languageCode;
      private string cultureCode;

      /// <summary>
      /// Compares presence first, then value. On a Synchronized entity holding 7, writing 7 keeps
      /// it Synchronized, while writing 8 or null makes it OutOfSync. Other states are left as they
      /// are, and nothing here sets Synchronized again.
      /// </summary>
      protected int? _UserId
      {
	    	get { return this.userId; }
	    	set
            {
                if(EntityState == EntityState.Synchronized)
                {
                    if((value.HasValue != this.userId.HasValue) || (value.HasValue && value.Value != userId.Value))
                        EntityState = EntityState.OutOfSync;
                }

	    		this.userId = value;
            }
      }

      /// <summary>
      /// String != compares text, so writing "Ann" over "Ann" keeps Synchronized, but "ann" counts
      /// as a change.
      /// </summary>
      protected string _Username
      {
	    	get { return this.username; }
	    	set
            {
                if(EntityState == EntityState.Synchronized)
                {
                    if(value != username)
                        EntityState = EntityState.OutOfSync;
                }

	    		this.username = value;
            }
      }

      protected string _FullName
      {
	    	get { return this.fullName; }
	    	set
            {
                if(EntityState == EntityState.Synchronized)
                {
                    if(value != fullName)
                        EntityState = EntityState.OutOfSync;
                }

	    		this.fullName = value;
            }
      }

      protected int? _OrganizationId
      {
	    	get { return this.organizationId; }
	    	set
            {
                if(EntityState == EntityState.Synchronized)
                {
                    // Same presence-then-value rule as _UserId.
                    if((value.HasValue != this.organizationId.HasValue) || (value.HasValue && value.Value != organizationId.Value))
                        EntityState = EntityState.OutOfSync;
                }

	    		this.organizationId = value;
            }
      }

      protected string _OrganizationName
      {
	    	get { return this.organizationName; }
	    	set
            {
                if(EntityState == EntityState.Synchronized)
                {
                    if(value != organizationName)
                        EntityState = EntityState.OutOfSync;
                }

	    		this.organizationName = value;
            }
      }

      protected int? _BusinessUnitId
      {
	    	get { return this.businessUnitId; }
	    	set
            {
                if(EntityState == EntityState.Synchronized)
                {
                    // Same presence-then-value rule as _UserId.
                    if((value.HasValue != this.businessUnitId.HasValue) || (value.HasValue && value.Value != businessUnitId.Value))
                        EntityState = EntityState.OutOfSync;
                }

	    		this.businessUnitId = value;
            }
      }

      protected string _BusinessUnitName
      {
	    	get { return this.businessUnitName; }
	    	set
            {
                if(EntityState == EntityState.Synchronized)
                {
                    // Same text comparison as _Username; the value is stored whatever the state.
                    if(value != businessUnitName)
                        EntityState = EntityState.OutOfSync;
                }

	    		this.businessUnitName = value;
            }
      }

      protected string _LanguageCode
      {
	    	get { return this.languageCode; }
	    	set
            {
                if(EntityState == EntityState.Synchronized)
                {
                    if(value != languageCode)
                        EntityState = EntityState.OutOfSync;
                }

	    		this.languageCode = value;
            }
      }

      protected string _CultureCode
      {
	    	get { return this.cultureCode; }
	    	set
            {
                if(EntityState == EntityState.Synchronized)
                {
                    if(value != cultureCode)
                        EntityState = EntityState.OutOfSync;
                }

	    		this.cultureCode = value;
            }
      }

    #region -- Constructors --
    
    /// <summary>
    /// Without metadata, each instance gets a new VAdmUserInfoMeta.
    /// </summary>
    public VAdmUserInfoEntity(): base(new VAdmUserInfoMeta()) {}

    public VAdmUserInfoEntity(VAdmUserInfoMeta dbTable) : base(dbTable) {}
    
    /// <summary>
    /// After loading, the state is Synchronized only if the row is Unchanged.
    /// </summary>
    public VAdmUserInfoEntity(DataRow row) : base(new VAdmUserInfoMeta()) {FromDataRow(row);}

    public VAdmUserInfoEntity(VAdmUserInfoMeta dbTable, DataRow row) : base(dbTable) { FromDataRow(row); }

    /// <summary>
    /// Builds on the existing entity's Table, then copies its values with FromExistingEntity.
    /// </summary>
    public VAdmUserInfoEntity(VAdmUserInfoEntity existing): base(existing.Table) {FromExistingEntity(existing);}

    /// <summary>
    /// Writes the backing fields directly, skipping change tracking, and passes the given state and
    /// DbTableClass to the base. Only the static factories call it.
    /// </summary>
    private VAdmUserInfoEntity(IDbTable table, EntityState entityState,
        int? userId, string username, string fullName, int? organizationId, string organizationName, int? businessUnitId, string businessUnitName, string languageCode, string cultureCode)
    : base(table, DbTableClass, entityState)
    {
	    this.userId = userId;
	    this.username = username;
	    this.fullName = fullName;
	    this.organizationId = organizationId;
	    this.organizationName = organizationName;
	    this.businessUnitId = businessUnitId;
	    this.businessUnitName = businessUnitName;
	    this.languageCode = languageCode;
	    this.cultureCode = cultureCode;
    }

    /// <summary>
    /// Uses the tracked setters, so on a Synchronized entity any value that differs marks it
    /// OutOfSync.
    /// </summary>
    protected void Init(int? userId, string username, string fullName, int? organizationId, string organizationName, int? businessUnitId, string businessUnitName, string languageCode, string cultureCode)
    {
	    _UserId = userId;
	    _Username = username;
	    _FullName = fullName;
	    _OrganizationId = organizationId;
	    _OrganizationName = organizationName;
	    _BusinessUnitId = businessUnitId;
	    _BusinessUnitName = businessUnitName;
	    _LanguageCode = languageCode;
	    _CultureCode = cultureCode;
    }

  
    #endregion

    #region -- Entity basics --

    /// <summary>
    /// Returns null because this entity has no key columns.
    /// </summary>
    public override object[] GetPrimaryKeyValue()
    {
	    return null;
    }

    public override void FromDataRow(DataRow row)
    {
        object val;

        // A column that is missing returns DBNull, so its field becomes null, as for a DBNull cell.
        val = TryGetColumnValue(row, "UserId");
        // Convert.ToInt32 rounds fractional numbers (12.6 becomes 13) and throws FormatException
        // for text such as "abc".
        _UserId = (val == DBNull.Value) ? (int?) null : Convert.ToInt32(val);

	    val = TryGetColumnValue(row, "Username");
        _Username = (val == DBNull.Value) ? null : Convert.ToString(val);
        val = TryGetColumnValue(row, "FullName");
        _FullName = (val == DBNull.Value) ? null : Convert.ToString(val);

        val = TryGetColumnValue(row, "OrganizationId");
        _OrganizationId = (val == DBNull.Value) ? (int?) null : Convert.ToInt32(val);

	    val = TryGetColumnValue(row, "OrganizationName");
        _OrganizationName = (val == DBNull.Value) ? null : Convert.ToString(val);

        val = TryGetColumnValue(row, "BusinessUnitId");
        _BusinessUnitId = (val == DBNull.Value) ? (int?) null : Convert.ToInt32(val);

	    val = TryGetColumnValue(row, "BusinessUnitName");
        _BusinessUnitName = (val == DBNull.Value) ? null : Convert.ToString(val);

	    val = TryGetColumnValue(row, "LanguageCode");
        _LanguageCode = (val == DBNull.Value) ? null : Convert.ToString(val);

	    val = TryGetColumnValue(row, "CultureCode");
        _CultureCode = (val == DBNull.Value) ? null : Convert.ToString(val);

        // This comes last because the setter calls above may have marked a Synchronized entity
        // OutOfSync. An Unchanged row resets it, while Added or Modified rows leave whatever the
        // setters left.
        if(row.RowState == DataRowState.Unchanged)
            EntityState = EntityState.Synchronized;
    }

    /// <summary>
    /// A missing column gives DBNull rather than an exception, so partial rows load with nulls.
    /// </summary>
    private static object TryGetColumnValue(DataRow row, string columnName)
    {
        int index = row.Table.Columns.IndexOf(columnName);
        if (index < 0)
            return DBNull.Value;
        return row[index];
    }

    /// <summary>
    /// Looks up the alias first, then the column name. With alias "u_id" and name "UserId" it tries
    /// "u_id", then "UserId", and throws if neither column exists.
    /// </summary>
    private static object GetColumnValue(DataRow row, IDbColumn column)
    {
	    int index = row.Table.Columns.IndexOf(column.Alias);
	    if (index < 0)
		    index = row.Table.Columns.IndexOf(column.ColumnName);
	    if (index < 0)
		    throw new ArgumentException("DataTable doesn't contain the specified column (" + column.ColumnName + ").");
	    return row[index];
    }

    /// <summary>
    /// Each value is found through fieldMetaData by this entity's property name. A property missing
    /// from the metadata becomes null, but a mapped column missing from the row throws.
    /// </summary>
    public override void FromDataRow(DataRow row, IDbTable fieldMetaData)
    {
        IDbColumn column;
        object val;

        column = fieldMetaData.Columns.GetByPropertyName(Table.UserId.PropertyName);
        val = column != null ? GetColumnValue(row, column) : DBNull.Value;
        _UserId = (val == DBNull.Value) ? (int?) null : Convert.ToInt32(val);

        column = fieldMetaData.Columns.GetByPropertyName(Table.Username.PropertyName);
        val = column != null ? GetColumnValue(row, column) : DBNull.Value;
        _Username = (val == DBNull.Value) ? null : Convert.ToString(val);

        column = fieldMetaData.Columns.GetByPropertyName(Table.FullName.PropertyName);
        val = column != null ? GetColumnValue(row, column) : DBNull.Value;
        _FullName = (val == DBNull.Value) ? null : Convert.ToString(val);

        column = fieldMetaData.Columns.GetByPropertyName(Table.OrganizationId.PropertyName);
        val = column != null ? GetColumnValue(row, column) : DBNull.Value;
        _OrganizationId = (val == DBNull.Value) ? (int?) null : Convert.ToInt32(val);

        column = fieldMetaData.Columns.GetByPropertyName(Table.OrganizationName.PropertyName);
        val = column != null ? GetColumnValue(row, column) : DBNull.Value;
        _OrganizationName = (val == DBNull.Value) ? null : Convert.ToString(val);

        column = fieldMetaData.Columns.GetByPropertyName(Table.BusinessUnitId.PropertyName);
        val = column != null ? GetColumnValue(row, column) : DBNull.Value;
        _BusinessUnitId = (val == DBNull.Value) ? (int?) null : Convert.ToInt32(val);

        column = fieldMetaData.Columns.GetByPropertyName(Table.BusinessUnitName.PropertyName);
        val = column != null ? GetColumnValue(row, column) : DBNull.Value;
        _BusinessUnitName = (val == DBNull.Value) ? null : Convert.ToString(val);

        column = fieldMetaData.Columns.GetByPropertyName(Table.LanguageCode.PropertyName);
        val = column != null ? GetColumnValue(row, column) : DBNull.Value;
        _LanguageCode = (val == DBNull.Value) ? null : Convert.ToString(val);

        column = fieldMetaData.Columns.GetByPropertyName(Table.CultureCode.PropertyName);
        val = column != null ? GetColumnValue(row, column) : DBNull.Value;
        _CultureCode = (val == DBNull.Value) ? null : Convert.ToString(val);

        if(row.RowState == DataRowState.Unchanged)
            EntityState = EntityState.Synchronized;
    }

    /// <summary>
    /// Works the same as the DataRow constructor, including the Synchronized rule.
    /// </summary>
    public static explicit operator VAdmUserInfoEntity(DataRow row)
    {
	    return new VAdmUserInfoEntity(row);
    }


    public override object[] ToObjectArray()
    {
	    // Unset ids and strings go out as plain null, not DBNull, in the same fixed order that
	    // FromObjectArray reads.
	    return new object[]{_UserId.HasValue ? (object)_UserId.Value : null, _Username != null ? _Username: null, _FullName != null ? _FullName: null, _OrganizationId.HasValue ? (object)_OrganizationId.Value : null, _OrganizationName != null ? _OrganizationName: null, _BusinessUnitId.HasValue ? (object)_BusinessUnitId.Value : null, _BusinessUnitName != null ? _BusinessUnitName: null, _LanguageCode != null ? _LanguageCode: null, _CultureCode != null ? _CultureCode: null};
    }

    /// <summary>
    /// Needs at least nine entries in ToObjectArray's order. Only null counts as missing: DBNull
    /// throws in Convert.ToInt32, and Convert.ToString turns it into an empty string.
    /// </summary>
    public override void FromObjectArray(object[] entityValues)
    {
        _UserId = (entityValues[0] == null) ? (int?) null : Convert.ToInt32(entityValues[0]);
        _Username = (entityValues[1] == null) ? null : Convert.ToString(entityValues[1]);
        _FullName = (entityValues[2] == null) ? null : Convert.ToString(entityValues[2]);
        _OrganizationId = (entityValues[3] == null) ? (int?) null : Convert.ToInt32(entityValues[3]);
        _OrganizationName = (entityValues[4] == null) ? null : Convert.ToString(entityValues[4]);
        _BusinessUnitId = (entityValues[5] == null) ? (int?) null : Convert.ToInt32(entityValues[5]);
        _BusinessUnitName = (entityValues[6] == null) ? null : Convert.ToString(entityValues[6]);
        _LanguageCode = (entityValues[7] == null) ? null : Convert.ToString(entityValues[7]);
        _CultureCode = (entityValues[8] == null) ? null : Convert.ToString(entityValues[8]);
    }  

    /// <summary>
    /// No relation is handled, so any foreign key throws.
    /// </summary>
    public override IEntity GetParent(DbRelation foreignKey)
    {
        throw new Exception("No foreign keys are defined in the VAdmUserInfoMeta class.");
    }

    public override void SetParent(DbRelation foreignKey, IEntity entity)
    {
        throw new Exception("No foreign keys are defined in the VAdmUserInfoMeta class.");
    }
    #endregion

    #region -- Entity Properties --

    /// <summary>
    /// The cast throws InvalidCastException if the base was given another IDbTable type, which the
    /// factories allow.
    /// </summary>
    public VAdmUserInfoMeta Table
    { 
        get { return (VAdmUserInfoMeta)_Table; }
    }

    /// <summary>
    /// An unset UserId throws NoNullAllowedException when NullCheckEnabled is on, and otherwise
    /// reads as 0. The setter takes a plain int, so null can't be written through this property.
    /// </summary>
    public virtual int UserId
    { 
	    get 
	    {
		    if (!_UserId.HasValue)
			    if (NullCheckEnabled)
				    throw new NoNullAllowedException("VAdmUserInfoEntity.get_UserId: UserId is not set yet.");
			    else
				    return new int();
		    return _UserId.Value;
	    }
	    set 
	    { 
		    _UserId = value; 
	    }
    }
    /// <summary>
    /// The string properties pass null through in both directions, with change tracking done by the
    /// underscore setter.
    /// </summary>
    public virtual string Username
    { 
	    get { return _Username; }
	    set { _Username = value; }
    }
    public virtual string FullName
    { 
	    get { return _FullName; }
	    set { _FullName = value; }
    }
    /// <summary>
    /// Same unset rule as UserId: it throws or gives 0, depending on NullCheckEnabled.
    /// </summary>
    public virtual int OrganizationId
    { 
	    get 
	    {
		    if (!_OrganizationId.HasValue)
			    if (NullCheckEnabled)
				    throw new NoNullAllowedException("VAdmUserInfoEntity.get_OrganizationId: OrganizationId is not set yet.");
			    else
				    return new int();
		    return _OrganizationId.Value;
	    }
	    set 
	    { 
		    _OrganizationId = value; 
	    }
    }
    public virtual string OrganizationName
    { 
	    get { return _OrganizationName; }
	    set { _OrganizationName = value; }
    }
    /// <summary>
    /// Same unset rule as UserId.
    /// </summary>
    public virtual int BusinessUnitId
    { 
	    get 
	    {
		    if (!_BusinessUnitId.HasValue)
			    if (NullCheckEnabled)
				    throw new NoNullAllowedException("VAdmUserInfoEntity.get_BusinessUnitId: BusinessUnitId is not set yet.");
			    else
				    return new int();
		    return _BusinessUnitId.Value;
	    }
	    set 
	    { 
		    _BusinessUnitId = value; 
	    }
    }
    public virtual string BusinessUnitName
    { 
	    get { return _BusinessUnitName; }
	    set { _BusinessUnitName = value; }
    }
    public virtual string LanguageCode
    { 
	    get { return _LanguageCode; }
	    set { _LanguageCode = value; }
    }
    public virtual string CultureCode
    { 
	    get { return _CultureCode; }
	    set { _CultureCode = value; }
    }

    #endregion


    #region -- Static members --

      /// <summary>
      /// Direct casts need every id to be a boxed int and every string to be a string or null. A
      /// null id, or DBNull anywhere, throws, so rows with gaps belong in NewPartialEntity.
      /// </summary>
      public static VAdmUserInfoEntity NewEntity(IDbTable table, EntityState entityState, object[] values)
      {
	      return new VAdmUserInfoEntity(table, entityState,
          (int)values[0], (string)values[1], (string)values[2], (int)values[3], (string)values[4], (int)values[5], (string)values[6], (string)values[7], (string)values[8]);
      }

      /// <summary>
      /// Null and DBNull both become null here, so values[3] = DBNull gives an unset
      /// OrganizationId.
      /// </summary>
      public static VAdmUserInfoEntity NewPartialEntity(IDbTable table, EntityState entityState, object[] values)
      {
      return new VAdmUserInfoEntity(table, entityState, 
        CastTo<int>(values[0]), (string)ReplaceDbNull(values[1]), (string)ReplaceDbNull(values[2]), CastTo<int>(values[3]), (string)ReplaceDbNull(values[4]), CastTo<int>(values[5]), (string)ReplaceDbNull(values[6]), (string)ReplaceDbNull(values[7]), (string)ReplaceDbNull(values[8]));
      }

      /// <summary>
      /// Unboxing needs the exact type, so a boxed long passed as int throws InvalidCastException.
      /// </summary>
      private static T? CastTo<T>(object val) where T: struct
      {
          if (IsNull(val))
              return null;
          return (T) val;
      }

      private static bool IsNull(object val)
      {
          return (val == DBNull.Value) || (val == null);
      }

      private static object ReplaceDbNull(object dbValue)
      {
          if (dbValue == DBNull.Value)
              return null;
          return dbValue;
      }

    /// <summary>
    /// The private constructor hands this type to the base along with the table.
    /// </summary>
    private static readonly Type DbTableClass = typeof(VAdmUserInfoMeta);
    #endregion
  }
}
