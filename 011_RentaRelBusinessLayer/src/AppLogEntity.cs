/*
 * Holds one application log record as thirteen nullable values and tracks whether those values
 * still match the stored row. Writes from the public properties, Init, FromDataRow and
 * FromObjectArray go through protected underscore setters. Each of those setters turns a
 * Synchronized entity OutOfSync when the new value differs from the old one. FromDataRow copies
 * values out of an ADO.NET DataRow, either by this entity's own metadata or by a supplied
 * IDbTable, and marks the entity Synchronized only when the row is Unchanged. ToObjectArray and
 * FromObjectArray share one fixed slot order, which the static NewEntity and NewPartialEntity also
 * read when they build instances with a given state.
 */
using System;
using System.Data;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Contains the entity class AppLogEntity.
    /// </summary>
    [Serializable]
    internal class AppLogEntity: EntityModelBase
    {
        #region Variables

        /// <summary>
        /// Backing fields for the thirteen columns. A null value type here means the column was
        /// never set or held DB null. Only the private constructor writes these fields directly;
        /// other paths in this class go through the underscore properties so that change tracking
        /// runs.
        /// </summary>
        private System.Nullable<int> logID;
        private string title;
        private string message;
        private string actorID;
        private string actorName;
        private string objectType;
        private string objectID;
        private string category;
        private System.Nullable<DateTime> timestamp;
        private string machineName;
        private string appDomainName;
        private string formattedMessage;
        private System.Nullable<byte> status;

        #endregion Variables

        #region Base class properties

        protected System.Nullable<int> _LogID 
        { 
            get { return logID; }
            set
            {
                // Only a Synchronized entity changes state here. A new or already OutOfSync entity
                // keeps its state whatever value is assigned.
                if (this.EntityState == EntityState.Synchronized)
                {
                    // True when exactly one side is null, or when both hold different numbers. For
                    // example, 5 to 5 leaves the state alone, 5 to null or null to 5 marks
                    // OutOfSync, and null to null does nothing. The HasValue test runs first, so
                    // .Value is read only when both sides have a value.
                    if(!value.HasValue != !logID.HasValue || value.HasValue && value.Value != logID.Value)
                        EntityState = EntityState.OutOfSync;
                }
                
                logID = value;
            }
        } 
        protected string _Title 
        { 
            get { return title; }
            set
            {
                // String != compares contents, so reassigning equal text, or null over null,
                // leaves a Synchronized entity Synchronized. The same rule is repeated in each
                // string setter below.
                if (this.EntityState == EntityState.Synchronized && value != title) EntityState = EntityState.OutOfSync;
                title = value;
            }
        } 
        protected string _Message 
        { 
            get { return message; }
            set
            {
                if (this.EntityState == EntityState.Synchronized && value != message) EntityState = EntityState.OutOfSync;
                message = value;
            }
        } 
        protected string _ActorID 
        { 
            get { return actorID; }
            set
            {
                if (this.EntityState == EntityState.Synchronized && value != actorID) EntityState = EntityState.OutOfSync;
                actorID = value;
            }
        } 
        protected string _ActorName 
        { 
            get { return actorName; }
            set
            {
                if (this.EntityState == EntityState.Synchronized && value != actorName) EntityState = EntityState.OutOfSync;
                actorName = value;
            }
        } 
        protected string _ObjectType 
        { 
            get { return objectType; }
            set
            {
                if (this.EntityState == EntityState.Synchronized && value != objectType) EntityState = EntityState.OutOfSync;
                objectType = value;
            }
        } 
        protected string _ObjectID 
        { 
            get { return objectID; }
            set
            {
                if (this.EntityState == EntityState.Synchronized && value != objectID) EntityState = EntityState.OutOfSync;
                objectID = value;
            }
        } 
        protected string _Category 
        { 
            get { return category; }
            set
            {
                if (this.EntityState == EntityState.Synchronized && value != category) EntityState = EntityState.OutOfSync;
                category = value;
            }
        } 
        protected System.Nullable<DateTime> _Timestamp 
        { 
            get { return timestamp; }
            set
            {
                if (this.EntityState == EntityState.Synchronized)
                {
                    // Same nullable comparison as _LogID. DateTime inequality compares ticks, so
                    // two values that differ only in Kind count as equal and do not mark
                    // OutOfSync.
                    if(!value.HasValue != !timestamp.HasValue || value.HasValue && value.Value != timestamp.Value)
                        EntityState = EntityState.OutOfSync;
                }
                
                timestamp = value;
            }
        } 
        protected string _MachineName 
        { 
            get { return machineName; }
            set
            {
                if (this.EntityState == EntityState.Synchronized && value != machineName) EntityState = EntityState.OutOfSync;
                machineName = value;
            }
        } 
        protected string _AppDomainName 
        { 
            get { return appDomainName; }
            set
            {
                if (this.EntityState == EntityState.Synchronized && value != appDomainName) EntityState = EntityState.OutOfSync;
                appDomainName = value;
            }
        } 
        protected string _FormattedMessage 
        { 
            get { return formattedMessage; }
            set
            {
                if (this.EntityState == EntityState.Synchronized && value != formattedMessage) EntityState = EntityState.OutOfSync;
                formattedMessage = value;
            }
        } 
        protected System.Nullable<byte> _Status 
        { 
            get { return status; }
            set
            {
                if (this.EntityState == EntityState.Synchronized)
                {
                    // Same rule for the byte status. For example, 0 to null marks OutOfSync, even
                    // though the public Status getter may report 0 for both when null checks are
                    // off.
                    if(!value.HasValue != !status.HasValue || value.HasValue && value.Value != status.Value)
                        EntityState = EntityState.OutOfSync;
                }
                
                status = value;
            }
        } 

        #endregion Base class properties

        /// <summary>
        /// Constructor. Use it to create a new entity and save it to the database later.
        /// </summary>
        public AppLogEntity() : base(new AppLogMeta())
        {
            
        }

        /// <summary>
        /// Constructor. Use it to create a new entity and save it to the database later.
        /// </summary>
        /// <param name="dbTable">
        /// An instance of database metadata.
        /// </param>
        public AppLogEntity(AppLogMeta dbTable) : base(dbTable)
        {
        }

        #region Constructors to specify primary key
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="logID">
        /// Primary key column. Type: Value Type
        /// </param>
        public AppLogEntity(int logID) : this(new AppLogMeta(), logID)
        {
            
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dbTable">
        /// An instance of database metadata.
        /// </param>
        /// <param name="logID">
        /// Primary key column. Type: Value Type
        /// </param>
        public AppLogEntity(AppLogMeta dbTable, int logID) : base(dbTable)
        {
            // Assigned through _LogID, so the change-tracking rule in its setter applies, unlike
            // the private constructor, which writes fields directly.
            _LogID = logID; 
        }
        #endregion

        #region Constructors to load instance of the class.

        /// <summary>
        /// Constructor that loads an instance of the class with values taken from the database row.
        /// </summary>
        public AppLogEntity(DataRow row) : this(new AppLogMeta(),row)
        {
        }
        
        /// <summary>
        /// Constructor that loads an instance of the class with values taken from the database row.
        /// </summary>
        /// <param name="dbTable">
        /// An instance of database metadata.
        /// </param>
        public AppLogEntity(AppLogMeta dbTable,DataRow row) : base(dbTable)
        {
            // Values load through the tracking setters. The entity ends Synchronized only if the
            // row's RowState is Unchanged, so an Added or Modified row leaves whatever state the
            // setters and base constructor produced.
            FromDataRow(row);
        }
        
        /// <summary>
        /// Constructor that creates a copy of existing entity.
        /// </summary>
        public AppLogEntity(AppLogEntity existing) : base(existing.Table)
        {
            FromExistingEntity(existing);
        }
        
        #endregion Constructors to load instance of the class.

        #region Internal constructors

        /// <summary>
        /// Used by NewEntity and NewPartialEntity. It writes the backing fields directly, so no
        /// setter compares values and the resulting state is exactly the entityState argument. The
        /// metadata type passed to the base comes from DbTableClass.
        /// </summary>
        private AppLogEntity(IDbTable table, EntityState entityState
            , System.Nullable<int> logID
            , string title
            , string message
            , string actorID
            , string actorName
            , string objectType
            , string objectID
            , string category
            , System.Nullable<DateTime> timestamp
            , string machineName
            , string appDomainName
            , string formattedMessage
            , System.Nullable<byte> status
            )
            : base(table, DbTableClass, entityState)
        {
            this.logID = logID;
            this.title = title;
            this.message = message;
            this.actorID = actorID;
            this.actorName = actorName;
            this.objectType = objectType;
            this.objectID = objectID;
            this.category = category;
            this.timestamp = timestamp;
            this.machineName = machineName;
            this.appDomainName = appDomainName;
            this.formattedMessage = formattedMessage;
            this.status = status;
        }

        /// <summary>
        /// Assigns all thirteen values through the underscore setters in column order, so on a
        /// Synchronized entity any differing value marks it OutOfSync. Unlike the private
        /// constructor, it never sets the state itself.
        /// </summary>
        protected void Init(
              System.Nullable<int> logID
            , string title
            , string message
            , string actorID
            , string actorName
            , string objectType
            , string objectID
            , string category
            , System.Nullable<DateTime> timestamp
            , string machineName
            , string appDomainName
            , string formattedMessage
            , System.Nullable<byte> status
            )
        {
            this._LogID = logID;
            this._Title = title;
            this._Message = message;
            this._ActorID = actorID;
            this._ActorName = actorName;
            this._ObjectType = objectType;
            this._ObjectID = objectID;
            this._Category = category;
            this._Timestamp = timestamp;
            this._MachineName = machineName;
            this._AppDomainName = appDomainName;
            this._FormattedMessage = formattedMessage;
            this._Status = status;
        }
        
        #endregion Internal constructors

        /// <summary>
        /// Returns an array of primary key column values. 
        /// </summary>
        /// <remarks>
        /// An entity inherits this method from EntityModelBase class. It returns an array of primary key
        /// column values of the current row of the entity.
        /// </remarks>
        public override object[] GetPrimaryKeyValue()
        {
            // The key has a single column, so the array has one element. An entity whose LogID was
            // never set returns null rather than an empty array, and callers must handle that.
            if (this._LogID.HasValue) return new object[]{this._LogID.Value};
            return null;
        }

        /// <summary>
        /// Loads an entity instance from a DataRow.
        /// </summary>
        /// <param name="row">
        /// A DataRow containing the values.
        /// </param>
        public override void FromDataRow(DataRow row)
        {
            {
                // TryGetColumnValue returns DBNull when the row has no such column, so a missing
                // column yields null, as a DBNull cell does.
                object val=TryGetColumnValue(row,Table.LogID.PropertyName);
                // Convert.ToInt32 accepts other numeric cell types such as long or decimal. A
                // value outside the int range throws OverflowException, and the load stops with
                // the earlier fields already assigned.
                this._LogID= val!=DBNull.Value ? (int?)Convert.ToInt32(val) : null;
            }

            {
                object val=TryGetColumnValue(row,Table.Title.PropertyName);
                // Convert.ToString turns a non-string cell into its text form, so a numeric column
                // here still loads, as a string.
                this._Title= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                object val=TryGetColumnValue(row,Table.Message.PropertyName);
                this._Message= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                object val=TryGetColumnValue(row,Table.ActorID.PropertyName);
                this._ActorID= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                object val=TryGetColumnValue(row,Table.ActorName.PropertyName);
                this._ActorName= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                object val=TryGetColumnValue(row,Table.ObjectType.PropertyName);
                this._ObjectType= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                object val=TryGetColumnValue(row,Table.ObjectID.PropertyName);
                this._ObjectID= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                object val=TryGetColumnValue(row,Table.Category.PropertyName);
                this._Category= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                object val=TryGetColumnValue(row,Table.Timestamp.PropertyName);
                // Convert.ToDateTime also parses a string cell, so a text timestamp loads when the
                // current culture can read it and otherwise throws FormatException.
                this._Timestamp= val!=DBNull.Value ? (DateTime?)Convert.ToDateTime(val) : null;
            }

            {
                object val=TryGetColumnValue(row,Table.MachineName.PropertyName);
                this._MachineName= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                object val=TryGetColumnValue(row,Table.AppDomainName.PropertyName);
                this._AppDomainName= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                object val=TryGetColumnValue(row,Table.FormattedMessage.PropertyName);
                this._FormattedMessage= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                object val=TryGetColumnValue(row,Table.Status.PropertyName);
                // Convert.ToByte throws OverflowException for any cell outside 0 to 255, so such a
                // status is never stored truncated.
                this._Status= val!=DBNull.Value ? (byte?)Convert.ToByte(val) : null;
            }

            // This runs after every setter above, so it overrides any OutOfSync they set. With a
            // Modified or Added row, the state left by those setters stays.
            if (row.RowState == DataRowState.Unchanged)
                this.EntityState = EntityState.Synchronized;
        }
    
        /// <summary>
        /// Attempts to retrieve specified column from the data row. Returns DBNull.Value if the column is not found.
        /// </summary>
        /// <param name="row">
        /// A data row to retrieve value from.
        /// </param>
        /// <param name="columnName">
        /// A name of the column.
        /// </param>
        private static object TryGetColumnValue(DataRow row,string columnName)
        {
            // The name looked up is the metadata PropertyName, not the database column name or
            // alias. The row's DataTable must therefore use property names as column names for the
            // values to load.
            int index=row.Table.Columns.IndexOf(columnName);
            if(index<0) return DBNull.Value;
            else return row[index];
        }

        private static object GetColumnValue(DataRow row,IDbColumn column)
        {
            int index;
            // Tries the alias first and then the plain column name, so a result set that renamed
            // the column through its alias still matches, and one that kept the original name does
            // too.
            index=row.Table.Columns.IndexOf(column.Alias);
            if(index<0) index=row.Table.Columns.IndexOf(column.ColumnName);
            // A column known to the metadata but absent from the row is an error here, unlike the
            // one-argument FromDataRow, which loads it as null.
            if(index<0)
                throw new ArgumentException("DataTable doesn't contain the specified column ("+column.ColumnName+").");
            return row[index];
        }

        /// <summary>
        /// Loads an entity instance from a DataRow.
        /// </summary>
        /// <param name="row">
        /// A DataRow containing the values.
        /// </param>
        /// <param name="fieldMetaData">
        /// Database data for the row.
        /// </param>
        public override void FromDataRow(DataRow row,IDbTable fieldMetaData)
        {
            {
                // Looks the column up in the supplied metadata by this entity's property name.
                // When that metadata lacks the column, the field becomes null; when the metadata
                // has it but the row does not, GetColumnValue throws.
                IDbColumn column=fieldMetaData.Columns.GetByPropertyName(Table.LogID.PropertyName);
                object val=column!=null ? GetColumnValue(row,column) : DBNull.Value;
                this._LogID= val!=DBNull.Value ? (int?)Convert.ToInt32(val) : null;
            }

            {
                IDbColumn column=fieldMetaData.Columns.GetByPropertyName(Table.Title.PropertyName);
                object val=column!=null ? GetColumnValue(row,column) : DBNull.Value;
                this._Title= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                IDbColumn column=fieldMetaData.Columns.GetByPropertyName(Table.Message.PropertyName);
                object val=column!=null ? GetColumnValue(row,column) : DBNull.Value;
                this._Message= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                IDbColumn column=fieldMetaData.Columns.GetByPropertyName(Table.ActorID.PropertyName);
                object val=column!=null ? GetColumnValue(row,column) : DBNull.Value;
                this._ActorID= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                IDbColumn column=fieldMetaData.Columns.GetByPropertyName(Table.ActorName.PropertyName);
                object val=column!=null ? GetColumnValue(row,column) : DBNull.Value;
                this._ActorName= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                IDbColumn column=fieldMetaData.Columns.GetByPropertyName(Table.ObjectType.PropertyName);
                object val=column!=null ? GetColumnValue(row,column) : DBNull.Value;
                this._ObjectType= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                IDbColumn column=fieldMetaData.Columns.GetByPropertyName(Table.ObjectID.PropertyName);
                object val=column!=null ? GetColumnValue(row,column) : DBNull.Value;
                this._ObjectID= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                IDbColumn column=fieldMetaData.Columns.GetByPropertyName(Table.Category.PropertyName);
                object val=column!=null ? GetColumnValue(row,column) : DBNull.Value;
                this._Category= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                IDbColumn column=fieldMetaData.Columns.GetByPropertyName(Table.Timestamp.PropertyName);
                object val=column!=null ? GetColumnValue(row,column) : DBNull.Value;
                this._Timestamp= val!=DBNull.Value ? (DateTime?)Convert.ToDateTime(val) : null;
            }

            {
                IDbColumn column=fieldMetaData.Columns.GetByPropertyName(Table.MachineName.PropertyName);
                object val=column!=null ? GetColumnValue(row,column) : DBNull.Value;
                this._MachineName= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                IDbColumn column=fieldMetaData.Columns.GetByPropertyName(Table.AppDomainName.PropertyName);
                object val=column!=null ? GetColumnValue(row,column) : DBNull.Value;
                this._AppDomainName= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                IDbColumn column=fieldMetaData.Columns.GetByPropertyName(Table.FormattedMessage.PropertyName);
                object val=column!=null ? GetColumnValue(row,column) : DBNull.Value;
                this._FormattedMessage= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                IDbColumn column=fieldMetaData.Columns.GetByPropertyName(Table.Status.PropertyName);
                object val=column!=null ? GetColumnValue(row,column) : DBNull.Value;
                this._Status= val!=DBNull.Value ? (byte?)Convert.ToByte(val) : null;
            }

            // As in the one-argument overload, only an Unchanged row ends Synchronized, and this
            // overrides any OutOfSync set while loading.
            if (row.RowState == DataRowState.Unchanged)
                this.EntityState = EntityState.Synchronized;
        }

        /// <summary>
        /// Conversion operator that creates entity from DataRow. Useful for some generic libraties.
        /// </summary>
        public static explicit operator AppLogEntity(DataRow row)
        {
            // Builds a fresh AppLogMeta for each conversion and loads by property name, as the
            // one-argument FromDataRow does.
            return new AppLogEntity(row);
        }

        /// <summary>
        /// Converts this instance to an array of objects. Useful for some generic libraries.
        /// </summary>
        public override object[] ToObjectArray()
        {
            // Slots 0 to 12 follow the field declaration order, which is the order
            // FromObjectArray, NewEntity and NewPartialEntity read. Unset values are stored as
            // null, never DBNull, and value types are boxed.
            return new object[] {
                this._LogID.HasValue ? (object)this._LogID.Value : null,
                this._Title!=null ? (object)this._Title : null,
                this._Message!=null ? (object)this._Message : null,
                this._ActorID!=null ? (object)this._ActorID : null,
                this._ActorName!=null ? (object)this._ActorName : null,
                this._ObjectType!=null ? (object)this._ObjectType : null,
                this._ObjectID!=null ? (object)this._ObjectID : null,
                this._Category!=null ? (object)this._Category : null,
                this._Timestamp.HasValue ? (object)this._Timestamp.Value : null,
                this._MachineName!=null ? (object)this._MachineName : null,
                this._AppDomainName!=null ? (object)this._AppDomainName : null,
                this._FormattedMessage!=null ? (object)this._FormattedMessage : null,
                this._Status.HasValue ? (object)this._Status.Value : null
                };
        }

        /// <summary>
        /// Initializes an entity instance from an array of objects. Useful for some generic libraries.
        /// </summary>
        /// <remarks>
        /// You can get the array of objects from the method ToObjectArray.
        /// </remarks>
        public override void FromObjectArray(object[] entityValues)
        {
            // Expects at least thirteen elements in ToObjectArray order, otherwise it throws
            // IndexOutOfRangeException. Only a null element maps to null, and each value passes
            // through its tracking setter, so a Synchronized entity goes OutOfSync on any
            // difference.
            this._LogID = entityValues[0]!=null ? (int?)Convert.ToInt32(entityValues[0]) : null;
            this._Title = entityValues[1]!=null ? Convert.ToString(entityValues[1]) : null;
            this._Message = entityValues[2]!=null ? Convert.ToString(entityValues[2]) : null;
            this._ActorID = entityValues[3]!=null ? Convert.ToString(entityValues[3]) : null;
            this._ActorName = entityValues[4]!=null ? Convert.ToString(entityValues[4]) : null;
            this._ObjectType = entityValues[5]!=null ? Convert.ToString(entityValues[5]) : null;
            this._ObjectID = entityValues[6]!=null ? Convert.ToString(entityValues[6]) : null;
            this._Category = entityValues[7]!=null ? Convert.ToString(entityValues[7]) : null;
            this._Timestamp = entityValues[8]!=null ? (DateTime?)Convert.ToDateTime(entityValues[8]) : null;
            this._MachineName = entityValues[9]!=null ? Convert.ToString(entityValues[9]) : null;
            this._AppDomainName = entityValues[10]!=null ? Convert.ToString(entityValues[10]) : null;
            this._FormattedMessage = entityValues[11]!=null ? Convert.ToString(entityValues[11]) : null;
            this._Status = entityValues[12]!=null ? (byte?)Convert.ToByte(entityValues[12]) : null;
        }

        /// <summary>
        /// Gets the parent for foreign key.
        /// </summary>
        /// <param name="foreignKey">
        /// The foreign key to get the parent for.
        /// </param>
        /// <exception cref="System.Exception">
        /// No foreign keys are defined for this entity.
        /// </exception>
        public override IEntity GetParent(DbRelation foreignKey)
        {
            // Throws on every call, whatever relation is passed, since this entity defines no
            // parents to look up.
            throw new Exception("No foreign keys are defined in the AppLogMeta class.");
        }

        /// <summary>
        /// Sets the parent for foreign key.
        /// </summary>
        /// <param name="foreignKey">
        /// The foreign key to set the parent for.
        /// </param>
        /// <param name="entity">
        /// The entity to set as parent.
        /// </param>
        /// <exception cref="System.Exception">
        /// No foreign keys are defined for this entity.
        /// </exception>
        public override void SetParent(DbRelation foreignKey,IEntity entity)
        {
            // Throws on every call, so no relation can be attached to this entity.
            throw new Exception("No foreign keys are defined in the AppLogMeta class.");
        }

        public AppLogMeta Table
        {
            // Casts the base's metadata to AppLogMeta. The public constructors always supply an
            // AppLogMeta, so the cast holds for entities built through them.
            get { return (AppLogMeta)_Table; }
        }

        public virtual int LogID
        {
            get
            {
                if (!this._LogID.HasValue)
                {
                    // An unset key either throws or reads as 0, depending on NullCheckEnabled from
                    // the base. With checks off, an unset key cannot be told apart from a stored
                    // 0, so test GetPrimaryKeyValue for null instead.
                    if (this.NullCheckEnabled)
                        throw new NoNullAllowedException("AppLogEntity.get_LogID: LogID is not set yet.");
                    else return 0;
                }
                
                return _LogID.Value;
            }
            // The int becomes a non-null int?, so assigning 0 to an unset key marks a Synchronized
            // entity OutOfSync.
            set { _LogID = value; }        
        }

        public virtual string Title
        {
            get { return _Title; }
            set { _Title = value; }        
        }

        public virtual string Message
        {
            get { return _Message; }
            set { _Message = value; }        
        }

        public virtual string ActorID
        {
            get { return _ActorID; }
            set { _ActorID = value; }        
        }

        public virtual string ActorName
        {
            get { return _ActorName; }
            set { _ActorName = value; }        
        }

        public virtual string ObjectType
        {
            get { return _ObjectType; }
            set { _ObjectType = value; }        
        }

        public virtual string ObjectID
        {
            get { return _ObjectID; }
            set { _ObjectID = value; }        
        }

        public virtual string Category
        {
            get { return _Category; }
            set { _Category = value; }        
        }

        public virtual DateTime? Timestamp
        {
            // Nullable here, unlike LogID and Status, so an unset timestamp reads as null and
            // never throws.
            get { return _Timestamp; }
            set { _Timestamp = value; }        
        }

        public virtual string MachineName
        {
            get { return _MachineName; }
            set { _MachineName = value; }        
        }

        public virtual string AppDomainName
        {
            get { return _AppDomainName; }
            set { _AppDomainName = value; }        
        }

        public virtual string FormattedMessage
        {
            get { return _FormattedMessage; }
            set { _FormattedMessage = value; }        
        }

        public virtual byte Status
        {
            get
            {
                if (!this._Status.HasValue)
                {
                    // Same rule as LogID: with checks off, an unset status reads as 0, the same as
                    // a stored 0.
                    if (this.NullCheckEnabled)
                        throw new NoNullAllowedException("AppLogEntity.get_Status: Status is not set yet.");
                    else return 0;
                }
                
                return _Status.Value;
            }
            set { _Status = value; }        
        }

        #region Utility methods for generated code.
        
        public static AppLogEntity NewEntity(IDbTable table, EntityState entityState, object[] values)
        {
            // Unboxes slots 0 and 12 with plain casts, so they must hold a boxed int and a boxed
            // byte; null or DBNull there throws. This is what sets NewEntity apart from
            // NewPartialEntity. String slots accept DBNull through ReplaceDbNull, and the
            // timestamp through CastTo.
            return new AppLogEntity(table,entityState
                , (int)values[0]
                , (string)ReplaceDbNull(values[1])
                , (string)ReplaceDbNull(values[2])
                , (string)ReplaceDbNull(values[3])
                , (string)ReplaceDbNull(values[4])
                , (string)ReplaceDbNull(values[5])
                , (string)ReplaceDbNull(values[6])
                , (string)ReplaceDbNull(values[7])
                , CastTo<DateTime>(values[8])
                , (string)ReplaceDbNull(values[9])
                , (string)ReplaceDbNull(values[10])
                , (string)ReplaceDbNull(values[11])
                , (byte)values[12]
                );
        }
        
        public static AppLogEntity NewPartialEntity(IDbTable table, EntityState entityState, object[] values)
        {
            // Same as NewEntity, except that key and status also go through CastTo, so DB null or
            // null in those slots yields null fields. For example, values[0] = DBNull.Value gives
            // a null LogID, and GetPrimaryKeyValue then returns null.
            return new AppLogEntity(table,entityState
                , CastTo<int>(values[0])
                , (string)ReplaceDbNull(values[1])
                , (string)ReplaceDbNull(values[2])
                , (string)ReplaceDbNull(values[3])
                , (string)ReplaceDbNull(values[4])
                , (string)ReplaceDbNull(values[5])
                , (string)ReplaceDbNull(values[6])
                , (string)ReplaceDbNull(values[7])
                , CastTo<DateTime>(values[8])
                , (string)ReplaceDbNull(values[9])
                , (string)ReplaceDbNull(values[10])
                , (string)ReplaceDbNull(values[11])
                , CastTo<byte>(values[12])
                );
        }

        private static Nullable<T> CastTo<T>(object val) where T:struct
        {
            // Unboxing needs the exact type and performs no numeric conversion. For example, a
            // boxed int 7 gives 7, but a boxed long 7 throws InvalidCastException.
            if(IsNull(val)) return null; else return (T)val;
        }
        
        private static bool IsNull(object val)
        {
            // Treats both DBNull and a plain null as missing, so CastTo accepts either.
            return val==DBNull.Value || val==null;
        }
        
        private static object ReplaceDbNull(object dbValue)
        {
            // Only DBNull is replaced. Any other object, including null, passes through unchanged,
            // so the caller's (string) cast throws if the slot holds a non-string.
            if (dbValue==DBNull.Value)
                return null;
            return dbValue;
        }
        
        #endregion Utility methods for generated code.

        /// <summary>
        /// The metadata type that the private constructor hands to the base constructor.
        /// </summary>
        private static readonly Type DbTableClass = typeof(AppLogMeta);
    }
}
