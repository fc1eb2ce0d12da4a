#pragma warning disable 1591
using System;
using System.Data;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Entity for one stored application setting, keyed by AppSettingId and scoped by actor,
    /// application, module, context and component. Each protected backing setter moves an Unchanged
    /// entity to Modified only when the new value actually differs, so re-assigning the same value
    /// leaves the state alone.
    /// </summary>
    [Serializable]
    internal class AppSettingsEntity : EntityModelBase, IAppSetting
    {
		/// <summary>
		/// Metadata class type passed to the base constructor by the private all-fields
		/// constructor.
		/// </summary>
		private static readonly System.Type DbTableClass = typeof(AppSettingsMeta);

		private Int32? appSettingId;
		private String actorId;
		private String application;
		private String module;
		private String context;
		private String component;
		private String propertyPathString;
		private String value;
		private String description;
		private DateTime? validFrom;
		private DateTime? validUntil;
		private byte? status;

        #region Entity property declarations

#pragma warning restore 1591
        /// <summary>
        /// Gets or sets the internal field of the private entity member in backing store.
        /// Set method is used in database entity field constructor.
        /// </summary>
        protected Int32? _AppSettingId
        {
            get { return appSettingId; }
            set { 
                    // Nullable comparison spelled out so that null-to-value, value-to-null and
                    // differing values all count as a change, while two nulls do not.
                    if(EntityState == EntityState.Unchanged && ((value == null) != (appSettingId == null) || (value != null && value.Value != appSettingId.Value)))
                        EntityState = EntityState.Modified;
                    appSettingId = value;
                }
        }
        /// <summary>
        /// Gets or sets the internal field of the private entity member in backing store.
        /// Set method is used in database entity field constructor.
        /// </summary>
        protected String _ActorId
        {
            get { return actorId; }
            set { 
                    // String inequality here compares content, so assigning an equal string from
                    // another instance keeps the entity Unchanged.
                    if(EntityState == EntityState.Unchanged && value != actorId)
                        EntityState = EntityState.Modified;
                    actorId = value;
                }
        }
        /// <summary>
        /// Gets or sets the internal field of the private entity member in backing store.
        /// Set method is used in database entity field constructor.
        /// </summary>
        protected String _Application
        {
            get { return application; }
            set { 
                    if(EntityState == EntityState.Unchanged && value != application)
                        EntityState = EntityState.Modified;
                    application = value;
                }
        }
        /// <summary>
        /// Gets or sets the internal field of the private entity member in backing store.
        /// Set method is used in database entity field constructor.
        /// </summary>
        protected String _Module
        {
            get { return module; }
            set { 
                    if(EntityState == EntityState.Unchanged && value != module)
                        EntityState = EntityState.Modified;
                    module = value;
                }
        }
        /// <summary>
        /// Gets or sets the internal field of the private entity member in backing store.
        /// Set method is used in database entity field constructor.
        /// </summary>
        protected String _Context
        {
            get { return context; }
            set { 
                    if(EntityState == EntityState.Unchanged && value != context)
                        EntityState = EntityState.Modified;
                    context = value;
                }
        }
        /// <summary>
        /// Gets or sets the internal field of the private entity member in backing store.
        /// Set method is used in database entity field constructor.
        /// </summary>
        protected String _Component
        {
            get { return component; }
            set { 
                    if(EntityState == EntityState.Unchanged && value != component)
                        EntityState = EntityState.Modified;
                    component = value;
                }
        }
        /// <summary>
        /// Gets or sets the internal field of the private entity member in backing store.
        /// Set method is used in database entity field constructor.
        /// </summary>
        protected String _PropertyPathString
        {
            get { return propertyPathString; }
            set { 
                    if(EntityState == EntityState.Unchanged && value != propertyPathString)
                        EntityState = EntityState.Modified;
                    propertyPathString = value;
                }
        }
        /// <summary>
        /// Gets or sets the internal field of the private entity member in backing store.
        /// Set method is used in database entity field constructor.
        /// </summary>
        protected String _Value
        {
            get { return this.value; }
            set { 
                    if(EntityState == EntityState.Unchanged && value != this.value)
                        EntityState = EntityState.Modified;
                    this.value = value;
                }
        }
        /// <summary>
        /// Gets or sets the internal field of the private entity member in backing store.
        /// Set method is used in database entity field constructor.
        /// </summary>
        protected String _Description
        {
            get { return description; }
            set { 
                    if(EntityState == EntityState.Unchanged && value != description)
                        EntityState = EntityState.Modified;
                    description = value;
                }
        }
        /// <summary>
        /// Gets or sets the internal field of the private entity member in backing store.
        /// Set method is used in database entity field constructor.
        /// </summary>
        protected DateTime? _ValidFrom
        {
            get { return validFrom; }
            set { 
                    // Same null-aware comparison as the key setter; a DateTime that differs only
                    // in ticks still counts as a change.
                    if(EntityState == EntityState.Unchanged && ((value == null) != (validFrom == null) || (value != null && value.Value != validFrom.Value)))
                        EntityState = EntityState.Modified;
                    validFrom = value;
                }
        }
        /// <summary>
        /// Gets or sets the internal field of the private entity member in backing store.
        /// Set method is used in database entity field constructor.
        /// </summary>
        protected DateTime? _ValidUntil
        {
            get { return validUntil; }
            set { 
                    if(EntityState == EntityState.Unchanged && ((value == null) != (validUntil == null) || (value != null && value.Value != validUntil.Value)))
                        EntityState = EntityState.Modified;
                    validUntil = value;
                }
        }
        /// <summary>
        /// Gets or sets the internal field of the private entity member in backing store.
        /// Set method is used in database entity field constructor.
        /// </summary>
        protected byte? _Status
        {
            get { return status; }
            set { 
                    if(EntityState == EntityState.Unchanged && ((value == null) != (status == null) || (value != null && value.Value != status.Value)))
                        EntityState = EntityState.Modified;
                    status = value;
                }
        }
        #endregion

        #region Constructors

		public AppSettingsEntity()
			: base(new AppSettingsMeta())
		{

		}

		public AppSettingsEntity(AppSettingsMeta dbTable)
			: base(dbTable)
		{

		}

		public AppSettingsEntity(System.Int32 appSettingId)
			: base(new AppSettingsMeta())
		{
			// Goes through the tracking setter, so a fresh entity that starts in Unchanged state
			// would become Modified here.
			_AppSettingId = appSettingId;
		}

		public AppSettingsEntity(AppSettingsMeta dbTable, System.Int32 appSettingId)
			: base(dbTable)
		{
			_AppSettingId = appSettingId;
		}

        public AppSettingsEntity(DataRow row)
            : base(new AppSettingsMeta())
        {
            // Population runs through the tracking setters; the final state depends on the row's
            // RowState, as FromDataRow shows.
            this.FromDataRow(row);
        }

        public AppSettingsEntity(AppSettingsMeta dbTable, DataRow row)
            : base(dbTable)
        {
            this.FromDataRow(row);
        }

        public AppSettingsEntity(AppSettingsEntity existing)
            : base(existing.Table)
        {
			this.FromExistingEntity(existing);
		}

        /// <summary>
        /// Assigns the raw fields directly, bypassing change tracking, so the entity keeps exactly
        /// the entityState supplied by the caller.
        /// </summary>
        private AppSettingsEntity(IDbTable table, EntityState entityState, System.Int32? appSettingId, System.String actorId, System.String application, System.String module, System.String context, System.String component, System.String propertyPathString, System.String value, System.String description, System.DateTime? validFrom, System.DateTime? validUntil, System.Byte? status)
			: base(table, DbTableClass, entityState)
        {
			this.appSettingId = appSettingId;
			this.actorId = actorId;
			this.application = application;
			this.module = module;
			this.context = context;
			this.component = component;
			this.propertyPathString = propertyPathString;
			this.value = value;
			this.description = description;
			this.validFrom = validFrom;
			this.validUntil = validUntil;
			this.status = status;
        }

        /// <summary>
        /// Initializes all original field values.
        /// The method can be used in the derived entity class inside constructors.
        /// </summary>
		protected void Init(System.Int32? appSettingId, System.String actorId, System.String application, System.String module, System.String context, System.String component, System.String propertyPathString, System.String value, System.String description, System.DateTime? validFrom, System.DateTime? validUntil, System.Byte? status)
        {
			// Unlike the private constructor, these assignments go through the tracking setters
			// and can mark the entity Modified.
			_AppSettingId = appSettingId;
			_ActorId = actorId;
			_Application = application;
			_Module = module;
			_Context = context;
			_Component = component;
			_PropertyPathString = propertyPathString;
			_Value = value;
			_Description = description;
			_ValidFrom = validFrom;
			_ValidUntil = validUntil;
			_Status = status;
        }
        #endregion

        #region Entity overrides

        /// <summary>
        /// Returns an array containing the old primary key values.
        /// </summary>
        public override object[] GetPrimaryKeyValue()
        {
			// Null means the key is not assigned yet, as for a row not yet inserted, and callers
			// get null rather than an empty array.
			if(_AppSettingId != null)
				return new object[]{_AppSettingId.Value};
            return null;
        }
        
        /// <summary>
        /// Fills entity's private fields with data from DataRow.
        /// </summary>
        public override void FromDataRow(DataRow row)
        {
			object temp;
			// A column absent from the row's table yields DBNull, so its field is null.
			temp = TryGetColumnValue(row, "AppSettingId");
			_AppSettingId = temp == DBNull.Value ? (Int32?)null : Convert.ToInt32(temp);
			temp = TryGetColumnValue(row, "ActorId");
			_ActorId = temp == DBNull.Value ? null : Convert.ToString(temp);
			temp = TryGetColumnValue(row, "Application");
			_Application = temp == DBNull.Value ? null : Convert.ToString(temp);
			temp = TryGetColumnValue(row, "Module");
			_Module = temp == DBNull.Value ? null : Convert.ToString(temp);
			temp = TryGetColumnValue(row, "Context");
			_Context = temp == DBNull.Value ? null : Convert.ToString(temp);
			temp = TryGetColumnValue(row, "Component");
			_Component = temp == DBNull.Value ? null : Convert.ToString(temp);
			temp = TryGetColumnValue(row, "PropertyPathString");
			_PropertyPathString = temp == DBNull.Value ? null : Convert.ToString(temp);
			temp = TryGetColumnValue(row, "Value");
			_Value = temp == DBNull.Value ? null : Convert.ToString(temp);
			temp = TryGetColumnValue(row, "Description");
			_Description = temp == DBNull.Value ? null : Convert.ToString(temp);
			temp = TryGetColumnValue(row, "ValidFrom");
			_ValidFrom = temp == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(temp);
			temp = TryGetColumnValue(row, "ValidUntil");
			_ValidUntil = temp == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(temp);
			temp = TryGetColumnValue(row, "Status");
			_Status = temp == DBNull.Value ? (Byte?)null : Convert.ToByte(temp);

			// Setters above may have flagged the entity Modified; a row straight from the database
			// resets it to Unchanged, while Added or Modified rows keep the tracked state.
			bool isUnchanged = row.RowState == DataRowState.Unchanged;
			if (isUnchanged)
				EntityState = EntityState.Unchanged;
		}

		static private object TryGetColumnValue(DataRow row, string columnName)
        {
			// Looks up by name and returns DBNull for a missing column instead of throwing, letting
			// partial result sets load.
			int columnIndex = row.Table.Columns.IndexOf(columnName);

			if (columnIndex < 0)
				return DBNull.Value;
			return row[columnIndex];
        }

		static private object GetColumnValue(DataRow row, IDbColumn column)
		{
			// The alias is tried first so that aliased query columns win over the plain column
			// name; only when both are missing does it throw.
			int columnIndex = row.Table.Columns.IndexOf(column.Alias);
			if (columnIndex < 0)
				columnIndex = row.Table.Columns.IndexOf(column.ColumnName);
			if (columnIndex < 0)
				throw new ArgumentException("DataTable doesn't contain the specified column (" + column.ColumnName + ").");
			return row[columnIndex];
		}


        /// <summary>
        /// Fills entity's private fields with data from DataRow using metadata info from the fieldMetaData parameter.
        /// </summary>
		public override void FromDataRow(DataRow row, IDbTable fieldMetaData)
		{
			IDbColumn col; object temp; 
			col = fieldMetaData.Columns.GetByPropertyName(Table.AppSettingId.PropertyName);
			// A property absent from the supplied metadata is treated as DB null, so that field
			// becomes null instead of failing.
			temp = (col != null) ? GetColumnValue(row, col) : DBNull.Value;
			_AppSettingId = temp == DBNull.Value ? (Int32?)null : Convert.ToInt32(temp);
			col = fieldMetaData.Columns.GetByPropertyName(Table.ActorId.PropertyName);
			temp = (col != null) ? GetColumnValue(row, col) : DBNull.Value;
			_ActorId = temp == DBNull.Value ? null : Convert.ToString(temp);
			col = fieldMetaData.Columns.GetByPropertyName(Table.Application.PropertyName);
			temp = (col != null) ? GetColumnValue(row, col) : DBNull.Value;
			_Application = temp == DBNull.Value ? null : Convert.ToString(temp);
			col = fieldMetaData.Columns.GetByPropertyName(Table.Module.PropertyName);
			temp = (col != null) ? GetColumnValue(row, col) : DBNull.Value;
			_Module = temp == DBNull.Value ? null : Convert.ToString(temp);
			col = fieldMetaData.Columns.GetByPropertyName(Table.Context.PropertyName);
			temp = (col != null) ? GetColumnValue(row, col) : DBNull.Value;
			_Context = temp == DBNull.Value ? null : Convert.ToString(temp);
			col = fieldMetaData.Columns.GetByPropertyName(Table.Component.PropertyName);
			temp = (col != null) ? GetColumnValue(row, col) : DBNull.Value;
			_Component = temp == DBNull.Value ? null : Convert.ToString(temp);
			col = fieldMetaData.Columns.GetByPropertyName(Table.PropertyPathString.PropertyName);
			temp = (col != null) ? GetColumnValue(row, col) : DBNull.Value;
			_PropertyPathString = temp == DBNull.Value ? null : Convert.ToString(temp);
			col = fieldMetaData.Columns.GetByPropertyName(Table.Value.PropertyName);
			temp = (col != null) ? GetColumnValue(row, col) : DBNull.Value;
			_Value = temp == DBNull.Value ? null : Convert.ToString(temp);
			col = fieldMetaData.Columns.GetByPropertyName(Table.Description.PropertyName);
			temp = (col != null) ? GetColumnValue(row, col) : DBNull.Value;
			_Description = temp == DBNull.Value ? null : Convert.ToString(temp);
			col = fieldMetaData.Columns.GetByPropertyName(Table.ValidFrom.PropertyName);
			temp = (col != null) ? GetColumnValue(row, col) : DBNull.Value;
			_ValidFrom = temp == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(temp);
			col = fieldMetaData.Columns.GetByPropertyName(Table.ValidUntil.PropertyName);
			temp = (col != null) ? GetColumnValue(row, col) : DBNull.Value;
			_ValidUntil = temp == DBNull.Value ? (DateTime?)null : Convert.ToDateTime(temp);
			col = fieldMetaData.Columns.GetByPropertyName(Table.Status.PropertyName);
			temp = (col != null) ? GetColumnValue(row, col) : DBNull.Value;
			_Status = temp == DBNull.Value ? (Byte?)null : Convert.ToByte(temp);

			bool isUnchanged = row.RowState == DataRowState.Unchanged;
			if (isUnchanged)
				EntityState = EntityState.Unchanged;
		}

        /// <summary>
        /// Explicit conversion from DataRow to entity.
        /// </summary>
        public static explicit operator AppSettingsEntity(DataRow row)
        {
            return new AppSettingsEntity(row);
        }

        /// <summary>
        /// Returns a collection of all entity's property values.
        /// </summary>
        public override object[] ToObjectArray()
        {
			// The element order 0 to 11 is the contract shared with FromObjectArray, NewEntity and
			// NewPartialEntity; reordering fields breaks all of them.
			object[] result = new object[12];

			result[0] = (_AppSettingId == null ? null : (object)_AppSettingId.Value);
			result[1] = (_ActorId == null ? null : (object)_ActorId);
			result[2] = (_Application == null ? null : (object)_Application);
			result[3] = (_Module == null ? null : (object)_Module);
			result[4] = (_Context == null ? null : (object)_Context);
			result[5] = (_Component == null ? null : (object)_Component);
			result[6] = (_PropertyPathString == null ? null : (object)_PropertyPathString);
			result[7] = (_Value == null ? null : (object)_Value);
			result[8] = (_Description == null ? null : (object)_Description);
			result[9] = (_ValidFrom == null ? null : (object)_ValidFrom.Value);
			result[10] = (_ValidUntil == null ? null : (object)_ValidUntil.Value);
			result[11] = (_Status == null ? null : (object)_Status.Value);

            return result;
        }

        /// <summary>
        /// Fills entity's private fields with the provided values.
        /// </summary>
        public override void FromObjectArray(object[] entityValues)
        {
			// Only a CLR null maps to null here; a DBNull element is handed to Convert and is not
			// treated as null.
			_AppSettingId = entityValues[0] == null ? null : (Int32?)Convert.ToInt32(entityValues[0]);
			_ActorId = entityValues[1] == null ? null : Convert.ToString(entityValues[1]);
			_Application = entityValues[2] == null ? null : Convert.ToString(entityValues[2]);
			_Module = entityValues[3] == null ? null : Convert.ToString(entityValues[3]);
			_Context = entityValues[4] == null ? null : Convert.ToString(entityValues[4]);
			_Component = entityValues[5] == null ? null : Convert.ToString(entityValues[5]);
			_PropertyPathString = entityValues[6] == null ? null : Convert.ToString(entityValues[6]);
			_Value = entityValues[7] == null ? null : Convert.ToString(entityValues[7]);
			_Description = entityValues[8] == null ? null : Convert.ToString(entityValues[8]);
			_ValidFrom = entityValues[9] == null ? null : (DateTime?)Convert.ToDateTime(entityValues[9]);
			_ValidUntil = entityValues[10] == null ? null : (DateTime?)Convert.ToDateTime(entityValues[10]);
			_Status = entityValues[11] == null ? null : (Byte?)Convert.ToByte(entityValues[11]);
        }
        /// <summary>
        /// Returns the parent entity for the specified foreign key metadata.
        /// </summary>
        /// <returns>Returns the parent entity instance.</returns>
        public override IEntity GetParent(DbRelation foreignKey)
        {
            // The table has no foreign keys, so any parent lookup is a caller error.
            throw new System.Exception("No foreign keys are defined in the AppSettingsMeta class.");
        }

        /// <summary>
        /// Sent to forcibly set an object as a parent to the current object.
        /// This method is typically called by a foreign entity when a foreign key is being set.
        /// </summary>
        /// <param name="foreignKey">Foreign key reference.</param>
        /// <param name="entity">Parent entity instance.</param>
        public override void SetParent(DbRelation foreignKey, IEntity entity)
        {
            throw new System.Exception("No foreign keys are defined in the AppSettingsMeta class.");
        }
        #endregion
        
        #region Entity properties

        /// <summary>
        /// Gets a static metadata reference to the current entity's database table;
        /// </summary>
        public new AppSettingsMeta Table { get { return (AppSettingsMeta)(object)_Table; } }

        
        public virtual System.Int32 AppSettingId
        {
            get 
            { 
                // With null checks off an unset key reads as 0, which cannot be told apart from a
                // real key of 0.
                if(_AppSettingId == null)
                    if(NullCheckEnabled)
                        throw new NoNullAllowedException("AppSettingsEntity.get_AppSettingId: AppSettingId is not set yet.");
                    else
                        return 0;
                return _AppSettingId.Value;
            }
            set 
            { 
                _AppSettingId = value;
            }
        }
        
        public virtual System.String ActorId
        {
            get { return _ActorId; }
            set 
            { 
                _ActorId = value;
            }
        }
        
        public virtual System.String Application
        {
            get { return _Application; }
            set 
            { 
                _Application = value;
            }
        }
        
        public virtual System.String Module
        {
            get { return _Module; }
            set 
            { 
                _Module = value;
            }
        }
        
        public virtual System.String Context
        {
            get { return _Context; }
            set 
            { 
                _Context = value;
            }
        }
        
        public virtual System.String Component
        {
            get { return _Component; }
            set 
            { 
                _Component = value;
            }
        }
        
        public virtual System.String PropertyPathString
        {
            get { return _PropertyPathString; }
            set 
            { 
                _PropertyPathString = value;
            }
        }
        
        public virtual System.String Value
        {
            get { return _Value; }
            set 
            { 
                _Value = value;
            }
        }
        
        public virtual System.String Description
        {
            get { return _Description; }
            set 
            { 
                _Description = value;
            }
        }
        
        public virtual System.DateTime ValidFrom
        {
            get 
            { 
                // With null checks off an unset ValidFrom reads as DateTime.MinValue, the default
                // DateTime.
                if(_ValidFrom == null)
                    if(NullCheckEnabled)
                        throw new NoNullAllowedException("AppSettingsEntity.get_ValidFrom: ValidFrom is not set yet.");
                    else
                        return new DateTime();
                return _ValidFrom.Value;
            }
            set 
            { 
                _ValidFrom = value;
            }
        }
        
        public virtual System.DateTime? ValidUntil
        {
            get { return _ValidUntil; }
            set 
            { 
                _ValidUntil = value;
            }
        }
        
        public virtual System.Byte Status
        {
            get 
            { 
                if(_Status == null)
                    if(NullCheckEnabled)
                        throw new NoNullAllowedException("AppSettingsEntity.get_Status: Status is not set yet.");
                    else
                        return 0;
                return _Status.Value;
            }
            set 
            { 
                _Status = value;
            }
        }
        #endregion

        #region Utility methods

        /// <summary>
		/// Creates new instance of the AppSettingsEntity class and it's asociated objects.
		/// </summary>
		/// <param name="table">Static database metadata for the new entity instance.</param>
		/// <param name="entityState">Initial state for the new entity instance. This value should be EntityState.Modified for new entity instances, or EntityState.Unchanged when the entity is being populated from the database.</param>
		/// <param name="values">Entity property values for the new entity. The number of array elements and their order must match the property values declaration of the entity.</param>
		/// <returns></returns>
		static public AppSettingsEntity NewEntity(IDbTable table, EntityState entityState, object[] values)
		{
			// Direct casts make AppSettingId, Application, Module, Component, ValidFrom and Status
			// mandatory: DBNull or null in these slots throws InvalidCastException or
			// NullReferenceException. Values must already have the exact CLR types, for example
			// Int32 rather than Int64, because unboxing does not convert.
			return new AppSettingsEntity(
                table,
                entityState,
				(System.Int32)values[0],
				(System.String)ReplaceDbNull(values[1]),
				(System.String)values[2],
				(System.String)values[3],
				(System.String)ReplaceDbNull(values[4]),
				(System.String)values[5],
				(System.String)ReplaceDbNull(values[6]),
				(System.String)ReplaceDbNull(values[7]),
				(System.String)ReplaceDbNull(values[8]),
				(System.DateTime)values[9],
				CastTo<System.DateTime>(values[10]),
				(System.Byte)values[11]
				);
		}

        /// <summary>
        /// Creates new instance of the AppSettingsEntity class and it's asociated objects.
        /// </summary>
        /// <param name="table">Static database metadata for the new entity instance.</param>
        /// <param name="entityState">Initial state for the new entity instance. This value should be EntityState.Modified for new entity instances, or EntityState.Unchanged when the entity is being populated from the database.</param>
        /// <param name="values">Entity property values for the new entity. The number of array elements and their order must match the DbColumns array of <paramref name="table"/> parameter.</param>
        /// <returns></returns>
        static public AppSettingsEntity NewPartialEntity(IDbTable table, EntityState entityState, object[] values)
		{
			// Every slot tolerates null or DBNull here, since a partial select may leave columns
			// unfilled.
			return new AppSettingsEntity(
                table,
                entityState,
				CastTo<System.Int32>(values[0]),
				(System.String)ReplaceDbNull(values[1]),
				(System.String)ReplaceDbNull(values[2]),
				(System.String)ReplaceDbNull(values[3]),
				(System.String)ReplaceDbNull(values[4]),
				(System.String)ReplaceDbNull(values[5]),
				(System.String)ReplaceDbNull(values[6]),
				(System.String)ReplaceDbNull(values[7]),
				(System.String)ReplaceDbNull(values[8]),
				CastTo<System.DateTime>(values[9]),
				CastTo<System.DateTime>(values[10]),
				CastTo<System.Byte>(values[11])
				);
		}

		private static Nullable<T> CastTo<T>(object val) where T : struct
		{
			if (IsNull(val))
				return null;
			else
				return (T)val;
		}

		private static bool IsNull(object val)
		{
			return val == DBNull.Value || val == null;
		}

		private static object ReplaceDbNull(object dbValue)
		{
			if (dbValue == DBNull.Value)
				return null;
			else
				return dbValue;
		}
		#endregion

		#region IAppSetting Members

		object IAppSetting.ActorId
		{
			get { return this.ActorId; }
			// Any non-null actor id is stored as its ToString form, so numeric and string ids
			// share one text column.
			set { this.ActorId = (value != null) ? value.ToString() : null; }
		}

		object IAppSetting.Value
		{
			get { return this.Value; }
			// Invariant culture keeps stored numbers and dates independent of the current thread
			// culture, for example 1.5 never becomes "1,5".
			set { this.Value = (value != null) ? Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture) : null; }
		}

#pragma warning disable 1591

		public virtual string[] PropertyPath
		{
			// Segments are separated by '/'; an empty or null path reads as a zero-length array.
			get { return string.IsNullOrEmpty(this.PropertyPathString) ? new string[0] : this.PropertyPathString.Split('/'); }
			set
			{
				// The new segments replace the current path, and a null array throws.
				this.PropertyPathString = "";
				foreach (string pathSegment in value)
					this.PropertyPathString += pathSegment + "/";
				// Drops the trailing '/' left by the loop, so {"a","b"} is stored as "a/b".
				if (this.PropertyPathString.Length > 0)
					this.PropertyPathString = this.PropertyPathString.Remove(this.PropertyPathString.Length - 1);
			}
		}

#pragma warning restore 1591

		#endregion


	}
}
