using System;
using System.Data;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Contains the entity class LockEntity.
    /// </summary>
    [Serializable]
    internal class LockEntity: EntityModelBase
    {
        #region Variables

        private System.Nullable<int> lockId;
        private string objectType;
        private string objectId;
        private string ownerId;
        private System.Nullable<int> mode;
        private System.Nullable<DateTime> expiresOn;

        #endregion Variables

        #region Base class properties

        /// <summary>
        /// Column properties with change tracking. A setter only ever moves a Synchronized entity
        /// to OutOfSync.
        /// </summary>
        protected System.Nullable<int> _LockId 
        { 
            get { return lockId; }
            set
            {
                if (this.EntityState == EntityState.Synchronized)
                {
                    if(!value.HasValue != !lockId.HasValue || value.HasValue && value.Value != lockId.Value)
                        EntityState = EntityState.OutOfSync;
                }
                
                lockId = value;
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
        protected string _ObjectId 
        { 
            get { return objectId; }
            set
            {
                if (this.EntityState == EntityState.Synchronized && value != objectId) EntityState = EntityState.OutOfSync;
                objectId = value;
            }
        } 
        protected string _OwnerId 
        { 
            get { return ownerId; }
            set
            {
                if (this.EntityState == EntityState.Synchronized && value != ownerId) EntityState = EntityState.OutOfSync;
                ownerId = value;
            }
        } 
        protected System.Nullable<int> _Mode 
        { 
            get { return mode; }
            set
            {
                if (this.EntityState == EntityState.Synchronized)
                {
                    if(!value.HasValue != !mode.HasValue || value.HasValue && value.Value != mode.Value)
                        EntityState = EntityState.OutOfSync;
                }
                
                mode = value;
            }
        } 
        protected System.Nullable<DateTime> _ExpiresOn 
        { 
            get { return expiresOn; }
            set
            {
                if (this.EntityState == EntityState.Synchronized)
                {
                    if(!value.HasValue != !expiresOn.HasValue || value.HasValue && value.Value != expiresOn.Value)
                        EntityState = EntityState.OutOfSync;
                }
                
                expiresOn = value;
            }
        } 

        #endregion Base class properties

        /// <summary>
        /// Constructor. Use it to create a new entity and save it to the database later.
        /// </summary>
        public LockEntity() : base(new LockMeta())
        {
            
        }

        /// <summary>
        /// Constructor. Use it to create a new entity and save it to the database later.
        /// </summary>
        /// <param name="dbTable">
        /// An instance of database metadata.
        /// </param>
        public LockEntity(LockMeta dbTable) : base(dbTable)
        {
        }

        #region Constructors to specify primary key
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="lockId">
        /// Primary key column. Type: Value Type
        /// </param>
        public LockEntity(int lockId) : this(new LockMeta(), lockId)
        {
            
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dbTable">
        /// An instance of database metadata.
        /// </param>
        /// <param name="lockId">
        /// Primary key column. Type: Value Type
        /// </param>
        public LockEntity(LockMeta dbTable, int lockId) : base(dbTable)
        {
            _LockId = lockId; 
        }
        #endregion

        #region Constructors to load instance of the class.

        /// <summary>
        /// Constructor that loads an instance of the class with values taken from the database row.
        /// </summary>
        public LockEntity(DataRow row) : this(new LockMeta(),row)
        {
        }
        
        /// <summary>
        /// Constructor that loads an instance of the class with values taken from the database row.
        /// </summary>
        /// <param name="dbTable">
        /// An instance of database metadata.
        /// </param>
        public LockEntity(LockMeta dbTable,DataRow row) : base(dbTable)
        {
            FromDataRow(row);
        }
        
        /// <summary>
        /// Constructor that creates a copy of existing entity.
        /// </summary>
        public LockEntity(LockEntity existing) : base(existing.Table)
        {
            FromExistingEntity(existing);
        }
        
        #endregion Constructors to load instance of the class.

        #region Internal constructors

        /// <summary>
        /// Used by NewEntity and NewPartialEntity. Fields are set directly so the entityState
        /// passed in stays as given.
        /// </summary>
        private LockEntity(IDbTable table, EntityState entityState
            , System.Nullable<int> lockId
            , string objectType
            , string objectId
            , string ownerId
            , System.Nullable<int> mode
            , System.Nullable<DateTime> expiresOn
            )
            : base(table, DbTableClass, entityState)
        {
            this.lockId = lockId;
            this.objectType = objectType;
            this.objectId = objectId;
            this.ownerId = ownerId;
            this.mode = mode;
            this.expiresOn = expiresOn;
        }

        protected void Init(
               System.Nullable<int> lockId
            , string objectType
            , string objectId
            , string ownerId
            , System.Nullable<int> mode
            , System.Nullable<DateTime> expiresOn
            )
        {
            this._LockId = lockId;
            this._ObjectType = objectType;
            this._ObjectId = objectId;
            this._OwnerId = ownerId;
            this._Mode = mode;
            this._ExpiresOn = expiresOn;
        }
        
        #endregion Internal constructors

        /// <summary>
        /// Returns an array of primary key column values. 
        /// </summary>
        public override object[] GetPrimaryKeyValue()
        {
            if (this._LockId.HasValue) return new object[]{this._LockId.Value};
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
                object val=TryGetColumnValue(row,Table.LockId.PropertyName);
                this._LockId= val!=DBNull.Value ? (int?)Convert.ToInt32(val) : null;
            }

            {
                object val=TryGetColumnValue(row,Table.ObjectType.PropertyName);
                this._ObjectType= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                object val=TryGetColumnValue(row,Table.ObjectId.PropertyName);
                this._ObjectId= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                object val=TryGetColumnValue(row,Table.OwnerId.PropertyName);
                this._OwnerId= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                object val=TryGetColumnValue(row,Table.Mode.PropertyName);
                this._Mode= val!=DBNull.Value ? (int?)Convert.ToInt32(val) : null;
            }

            {
                object val=TryGetColumnValue(row,Table.ExpiresOn.PropertyName);
                this._ExpiresOn= val!=DBNull.Value ? (DateTime?)Convert.ToDateTime(val) : null;
            }

            if (row.RowState == DataRowState.Unchanged)
                this.EntityState = EntityState.Synchronized;
        }
    
        /// <summary>
        /// Attempts to retrieve specified column from the data row. Returns DBNull.Value if the column is not found.
        /// </summary>
        private static object TryGetColumnValue(DataRow row,string columnName)
        {
            int index=row.Table.Columns.IndexOf(columnName);
            if(index<0) return DBNull.Value;
            else return row[index];
        }

        private static object GetColumnValue(DataRow row,IDbColumn column)
        {
            int index;
            index=row.Table.Columns.IndexOf(column.Alias);
            if(index<0) index=row.Table.Columns.IndexOf(column.ColumnName);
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
                IDbColumn column=fieldMetaData.Columns.GetByPropertyName(Table.LockId.PropertyName);
                object val=column!=null ? GetColumnValue(row,column) : DBNull.Value;
                this._LockId= val!=DBNull.Value ? (int?)Convert.ToInt32(val) : null;
            }

            {
                IDbColumn column=fieldMetaData.Columns.GetByPropertyName(Table.ObjectType.PropertyName);
                object val=column!=null ? GetColumnValue(row,column) : DBNull.Value;
                this._ObjectType= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                IDbColumn column=fieldMetaData.Columns.GetByPropertyName(Table.ObjectId.PropertyName);
                object val=column!=null ? GetColumnValue(row,column) : DBNull.Value;
                this._ObjectId= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                IDbColumn column=fieldMetaData.Columns.GetByPropertyName(Table.OwnerId.PropertyName);
                object val=column!=null ? GetColumnValue(row,column) : DBNull.Value;
                this._OwnerId= val!=DBNull.Value ? Convert.ToString(val) : null;
            }

            {
                IDbColumn column=fieldMetaData.Columns.GetByPropertyName(Table.Mode.PropertyName);
                object val=column!=null ? GetColumnValue(row,column) : DBNull.Value;
                this._Mode= val!=DBNull.Value ? (int?)Convert.ToInt32(val) : null;
            }

            {
                IDbColumn column=fieldMetaData.Columns.GetByPropertyName(Table.ExpiresOn.PropertyName);
                object val=column!=null ? GetColumnValue(row,column) : DBNull.Value;
                this._ExpiresOn= val!=DBNull.Value ? (DateTime?)Convert.ToDateTime(val) : null;
            }

            if (row.RowState == DataRowState.Unchanged)
                this.EntityState = EntityState.Synchronized;
        }

        /// <summary>
        /// Conversion operator that creates entity from DataRow. Useful for some generic libraties.
        /// </summary>
        public static explicit operator LockEntity(DataRow row)
        {
            return new LockEntity(row);
        }

        /// <summary>
        /// Converts this instance to an array of objects. Useful for some generic libraries.
        /// </summary>
        public override object[] ToObjectArray()
        {
            return new object[] {
                this._LockId.HasValue ? (object)this._LockId.Value : null,
                this._ObjectType!=null ? (object)this._ObjectType : null,
                this._ObjectId!=null ? (object)this._ObjectId : null,
                this._OwnerId!=null ? (object)this._OwnerId : null,
                this._Mode.HasValue ? (object)this._Mode.Value : null,
                this._ExpiresOn.HasValue ? (object)this._ExpiresOn.Value : null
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
            this._LockId = entityValues[0]!=null ? (int?)Convert.ToInt32(entityValues[0]) : null;
            this._ObjectType = entityValues[1]!=null ? Convert.ToString(entityValues[1]) : null;
            this._ObjectId = entityValues[2]!=null ? Convert.ToString(entityValues[2]) : null;
            this._OwnerId = entityValues[3]!=null ? Convert.ToString(entityValues[3]) : null;
            this._Mode = entityValues[4]!=null ? (int?)Convert.ToInt32(entityValues[4]) : null;
            this._ExpiresOn = entityValues[5]!=null ? (DateTime?)Convert.ToDateTime(entityValues[5]) : null;
        }

        /// <summary>
        /// Gets the parent for foreign key.
        /// </summary>
        /// <exception cref="System.Exception">
        /// No foreign keys are defined for this entity.
        /// </exception>
        public override IEntity GetParent(DbRelation foreignKey)
        {
            throw new Exception("No foreign keys are defined in the LockMeta class.");
        }

        /// <summary>
        /// Sets the parent for foreign key.
        /// </summary>
        /// <exception cref="System.Exception">
        /// No foreign keys are defined for this entity.
        /// </exception>
        public override void SetParent(DbRelation foreignKey,IEntity entity)
        {
            throw new Exception("No foreign keys are defined in the LockMeta class.");
        }

        public LockMeta Table
        {
            get { return (LockMeta)_Table; }
        }

        public virtual int LockId
        {
            get
            {
                if (!this._LockId.HasValue)
                {
                    if (this.NullCheckEnabled)
                        throw new NoNullAllowedException("LockEntity.get_LockId: LockId is not set yet.");
                    else return 0;
                }
                
                return _LockId.Value;
            }
            set { _LockId = value; }        
        }

        public virtual string ObjectType
        {
            get { return _ObjectType; }
            set { _ObjectType = value; }        
        }

        public virtual string ObjectId
        {
            get { return _ObjectId; }
            set { _ObjectId = value; }        
        }

        public virtual string OwnerId
        {
            get { return _OwnerId; }
            set { _OwnerId = value; }        
        }

        public virtual int Mode
        {
            get
            {
                if (!this._Mode.HasValue)
                {
                    if (this.NullCheckEnabled)
                        throw new NoNullAllowedException("LockEntity.get_Mode: Mode is not set yet.");
                    else return 0;
                }
                
                return _Mode.Value;
            }
            set { _Mode = value; }        
        }

        public virtual DateTime ExpiresOn
        {
            get
            {
                if (!this._ExpiresOn.HasValue)
                {
                    if (this.NullCheckEnabled)
                        throw new NoNullAllowedException("LockEntity.get_ExpiresOn: ExpiresOn is not set yet.");
                    else return DateTime.MinValue;
                }
                
                return _ExpiresOn.Value;
            }
            set { _ExpiresOn = value; }        
        }

        #region Utility methods for generated code.
        
        /// <summary>
        /// For full rows: the values of not nullable value columns are unboxed directly.
        /// </summary>
        public static LockEntity NewEntity(IDbTable table, EntityState entityState, object[] values)
        {
            return new LockEntity(table,entityState
                , (int)values[0]
                , (string)ReplaceDbNull(values[1])
                , (string)ReplaceDbNull(values[2])
                , (string)ReplaceDbNull(values[3])
                , (int)values[4]
                , (DateTime)values[5]
                );
        }
        
        /// <summary>
        /// Tolerant version of NewEntity. Any value may be null or DBNull.
        /// </summary>
        public static LockEntity NewPartialEntity(IDbTable table, EntityState entityState, object[] values)
        {
            return new LockEntity(table,entityState
                , CastTo<int>(values[0])
                , (string)ReplaceDbNull(values[1])
                , (string)ReplaceDbNull(values[2])
                , (string)ReplaceDbNull(values[3])
                , CastTo<int>(values[4])
                , CastTo<DateTime>(values[5])
                );
        }

        private static Nullable<T> CastTo<T>(object val) where T:struct
        {
            if(IsNull(val)) return null; else return (T)val;
        }
        
        private static bool IsNull(object val)
        {
            return val==DBNull.Value || val==null;
        }
        
        private static object ReplaceDbNull(object dbValue)
        {
            if (dbValue==DBNull.Value)
                return null;
            return dbValue;
        }
        
        #endregion Utility methods for generated code.

        private static readonly Type DbTableClass = typeof(LockMeta);
    }
}
