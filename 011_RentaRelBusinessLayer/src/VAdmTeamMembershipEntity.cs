using System; 
using System.Data;  
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{ 
    /// <summary>
    /// Entity for one row of the VAdmTeamMembership view. It has no primary key and no foreign
    /// keys, so it is only loaded, copied and converted, never resolved to a parent. Each field is
    /// nullable so that "not loaded" can be told apart from 0 or false.
    /// </summary>
    [Serializable()]
    internal class VAdmTeamMembershipEntity : EntityModelBase
    {
        /// <summary>
        /// Passed to the base constructor by the private factory constructor. Entities built
        /// through NewEntity and NewPartialEntity are tied to this metadata type even though the
        /// table instance comes from the caller.
        /// </summary>
        private static readonly Type DbTableClass = typeof(VAdmTeamMembershipMeta);
        
        /// <summary>
        /// Backing fields for the six columns. Only the private factory constructor writes them
        /// directly, which skips the change tracking done by the protected setters.
        /// </summary>
        private int? organizationId;
        private int? userId;
        private int? teamId;
        private bool? isTeamAdministrator;
        private bool? canWrite;
        private bool? canDelete;
       
        protected int? _OrganizationId
        {
            get
            {
                return organizationId;
            }
            set
            {
                // A Synchronized entity becomes OutOfSync only when the value really changes. Null
                // to 5 or 5 to 7 counts as a change; 5 to 5 or null to null keeps the state. The
                // check runs before the assignment because it compares against the old value.
                if (EntityState == EntityState.Synchronized
                    && ((value == null) != (organizationId == null) || (value != null && value.Value != organizationId.Value)))
                    EntityState = EntityState.OutOfSync;

                organizationId = value;
            }
        } 
        protected int? _UserId
        {
            get
            {
                return userId;
            }
            set
            {
                // Same change test as _OrganizationId: null against non-null, or two different
                // values, marks a Synchronized entity OutOfSync.
                if (EntityState == EntityState.Synchronized
                    && ((value == null) != (userId == null) || (value != null && value.Value != userId.Value)))
                    EntityState = EntityState.OutOfSync;

                userId = value;
            }
        } 
        protected int? _TeamId
        {
            get
            {
                return teamId;
            }
            set
            {
                // Same change test as _OrganizationId. Assigning an equal value leaves the state
                // untouched.
                if (EntityState == EntityState.Synchronized
                    && ((value == null) != (teamId == null) || (value != null && value.Value != teamId.Value)))
                    EntityState = EntityState.OutOfSync;

                teamId = value;
            }
        } 
        protected bool? _IsTeamAdministrator
        {
            get
            {
                return isTeamAdministrator;
            }
            set
            {
                // Same change test as _OrganizationId, applied to the nullable flag. Null to false
                // counts as a change.
                if (EntityState == EntityState.Synchronized
                    && ((value == null) != (isTeamAdministrator == null) || (value != null && value.Value != isTeamAdministrator.Value)))
                    EntityState = EntityState.OutOfSync;

                isTeamAdministrator = value;
            }
        } 
        protected bool? _CanWrite
        {
            get
            {
                return canWrite;
            }
            set
            {
                // Same change test as _OrganizationId. Null to false counts as a change.
                if (EntityState == EntityState.Synchronized
                    && ((value == null) != (canWrite == null) || (value != null && value.Value != canWrite.Value)))
                    EntityState = EntityState.OutOfSync;

                canWrite = value;
            }
        } 
        protected bool? _CanDelete
        {
            get
            {
                return canDelete;
            }
            set
            {
                // Same change test as _OrganizationId. Null to false counts as a change.
                if (EntityState == EntityState.Synchronized
                    && ((value == null) != (canDelete == null) || (value != null && value.Value != canDelete.Value)))
                    EntityState = EntityState.OutOfSync;

                canDelete = value;
            }
        }
  

        /// <summary>
        /// Initializes a new instance of the VAdmTeamMembershipEntity class.
        /// </summary>
        public VAdmTeamMembershipEntity()
            : base(new VAdmTeamMembershipMeta())
        {
        }

        /// <summary>
        /// Initializes a new instance of the VAdmTeamMembershipEntity class
        /// with a custom database table alias.
        /// </summary>
        public VAdmTeamMembershipEntity(VAdmTeamMembershipMeta dbTable)
            : base(dbTable)
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the VAdmTeamMembershipEntity class from a DataRow.
        /// </summary>
        /// <param name="row">A DataRow that must have all the columns corresponding 
        /// to this entity type's table fields. Multiple DataRows may have a reference to the same entity instance.</param>
        /// <remarks>The row's RowState must be Unchanged.</remarks>
        public VAdmTeamMembershipEntity(DataRow row)
            : base(new VAdmTeamMembershipMeta())
        {
            // Goes through FromDataRow, so the entity is marked Synchronized only when the row's
            // RowState is Unchanged. Otherwise it keeps the base class's initial state.
            FromDataRow(row);
        }
        
        /// <summary>
        /// Initializes a new instance of the VAdmTeamMembershipEntity class from a DataRow
        /// with a custom database table alias.
        /// </summary>
        /// <remarks>The row's RowState must be Unchanged.</remarks>
        public VAdmTeamMembershipEntity(VAdmTeamMembershipMeta dbTable, DataRow row)
            : base(dbTable)
        {
            // Same as the single-argument DataRow constructor, but the fields are bound to the
            // given table alias.
            FromDataRow(row);
        }
       
        /// <summary>
        /// Initializes a new instance of the VAdmTeamMembershipEntity class from an existing VAdmTeamMembershipEntity.
        /// </summary>
        /// <param name="existing">An existing VAdmTeamMembershipEntity that provides data to
        /// initialize the instance fields.</param>
        public VAdmTeamMembershipEntity(VAdmTeamMembershipEntity existing)
            : base(existing.Table)
        {
            // Shares the existing entity's Table instance rather than building a new metadata
            // object.
            FromExistingEntity(existing);
        }

        /// <summary>
        /// Used only by the factory methods. It assigns the backing fields directly, so the given
        /// entityState is kept as passed instead of being changed by the setters.
        /// </summary>
        private VAdmTeamMembershipEntity(IDbTable table
            , EntityState entityState
            , int? organizationId
            , int? userId
            , int? teamId
            , bool? isTeamAdministrator
            , bool? canWrite
            , bool? canDelete)
            : base(table
            , VAdmTeamMembershipEntity.DbTableClass
            , entityState)
        {
            this.organizationId = organizationId;
            this.userId = userId;
            this.teamId = teamId;
            this.isTeamAdministrator = isTeamAdministrator;
            this.canWrite = canWrite;
            this.canDelete = canDelete;
        } 
        
        /// <summary>
        /// This method may be called to assign values to all the fields of this entity at once. 
        /// </summary>
        protected void Init(int? organizationId
            , int? userId
            , int? teamId
            , bool? isTeamAdministrator
            , bool? canWrite
            , bool? canDelete)
        {
            // Assigns through the tracking setters. On a Synchronized entity, any differing value
            // switches it to OutOfSync, and the order of assignment makes no difference.
            _OrganizationId = organizationId;
            _UserId = userId;
            _TeamId = teamId;
            _IsTeamAdministrator = isTeamAdministrator;
            _CanWrite = canWrite;
            _CanDelete = canDelete; 
        }

        /// <summary>
        /// Gets the primary key of the entity (array of all primary key column values).
        /// </summary>
        /// <returns>Always null because the table has no primary key.</returns>
        public override object[] GetPrimaryKeyValue()
        {
            // The view has no key columns (the table configuration declares an empty key index
            // array), so key-based lookup cannot identify a row.
            return null;
        }
        
        /// <summary>
        /// Fills the entity from a DataRow. Column names are read from DataRow. They must be equal 
        /// to the field names of this entity's database table.
        /// </summary>
        public override void FromDataRow(DataRow row)
        { 
            // A missing column makes TryGetColumnValue return DBNull.Value, so it loads as a null
            // field, as a DBNull cell does.
            object organizationIdValue = TryGetColumnValue(row, "OrganizationId");
            _OrganizationId = organizationIdValue == DBNull.Value ? (int?)null : Convert.ToInt32(organizationIdValue);
            object userIdValue = TryGetColumnValue(row, "UserId");
            _UserId = userIdValue == DBNull.Value ? (int?)null : Convert.ToInt32(userIdValue);
            object teamIdValue = TryGetColumnValue(row, "TeamId");
            _TeamId = teamIdValue == DBNull.Value ? (int?)null : Convert.ToInt32(teamIdValue);
            object isTeamAdministratorValue = TryGetColumnValue(row, "IsTeamAdministrator");
            _IsTeamAdministrator = isTeamAdministratorValue == DBNull.Value ? (bool?)null : Convert.ToBoolean(isTeamAdministratorValue);
            object canWriteValue = TryGetColumnValue(row, "CanWrite");
            _CanWrite = canWriteValue == DBNull.Value ? (bool?)null : Convert.ToBoolean(canWriteValue);
            object canDeleteValue = TryGetColumnValue(row, "CanDelete");
            _CanDelete = canDeleteValue == DBNull.Value ? (bool?)null : Convert.ToBoolean(canDeleteValue);
             
            // The state is set only after all six fields are assigned. The setters may have
            // switched a Synchronized entity to OutOfSync, and this resets it for rows that are
            // Unchanged. Rows in any other state keep whatever the setters produced.
            if(row.RowState == DataRowState.Unchanged)
                EntityState = EntityState.Synchronized;
        }
        
        /// <summary>
        /// Looks the column up by its fixed property name only; column name overrides from the
        /// catalog are not consulted here. It returns DBNull.Value when the column is absent.
        /// </summary>
        private static object TryGetColumnValue(DataRow row, string columnName)
        {
            int colIndex = row.Table.Columns.IndexOf(columnName);

            if (colIndex < 0)
                return DBNull.Value;
            else
                return row[colIndex];
        }

        /// <summary>
        /// Gets the value of the specified column from the database row.
        /// </summary>
        /// <param name="row">The row of a DataTable containing Px objects.</param>
        /// <param name="column">A column whose value is to be read. 
        /// The value is extracted from a DataRow by using column's alias or by the column name if an alias isn't defined.</param>
        private static object GetColumnValue(DataRow row, IDbColumn column)
        {
            // The alias is tried first, because prefixed or custom aliases are what appear in
            // result sets of joined queries. The plain column name is the fallback.
            int colIndex = row.Table.Columns.IndexOf(column.Alias);

            if (colIndex < 0)
                colIndex = row.Table.Columns.IndexOf(column.ColumnName);
            // Unlike TryGetColumnValue, a column that is named in the metadata but absent from the
            // row is an error, not a null value.
            if (colIndex < 0)
                throw new ArgumentException("DataTable doesn't contain the specified column (" + column.ColumnName + ").");
            
            return row[colIndex];
        }
        
        /// <summary>
        /// Fills this entity with column values from an input DataRow. Field names are matched to 
        /// table columns (metadata) by using fieldMetaData.
        /// </summary>
        public override void FromDataRow(DataRow row
            , IDbTable fieldMetaData)
        { 
            // Each field is matched to a column by property name, so the row may come from a
            // differently aliased copy of this table. A property that fieldMetaData lacks is
            // treated as DBNull and leaves the field null.
            IDbColumn organizationIdColumn = fieldMetaData.Columns.GetByPropertyName(this.Table.OrganizationId.PropertyName);
            object organizationIdValue = organizationIdColumn != null ? GetColumnValue(row, organizationIdColumn) : DBNull.Value;
            _OrganizationId = organizationIdValue == DBNull.Value ? (int?)null : Convert.ToInt32(organizationIdValue);
            IDbColumn userIdColumn = fieldMetaData.Columns.GetByPropertyName(this.Table.UserId.PropertyName);
            object userIdValue = userIdColumn != null ? GetColumnValue(row, userIdColumn) : DBNull.Value;
            _UserId = userIdValue == DBNull.Value ? (int?)null : Convert.ToInt32(userIdValue);
            IDbColumn teamIdColumn = fieldMetaData.Columns.GetByPropertyName(this.Table.TeamId.PropertyName);
            object teamIdValue = teamIdColumn != null ? GetColumnValue(row, teamIdColumn) : DBNull.Value;
            _TeamId = teamIdValue == DBNull.Value ? (int?)null : Convert.ToInt32(teamIdValue);
            IDbColumn isTeamAdministratorColumn = fieldMetaData.Columns.GetByPropertyName(this.Table.IsTeamAdministrator.PropertyName);
            object isTeamAdministratorValue = isTeamAdministratorColumn != null ? GetColumnValue(row, isTeamAdministratorColumn) : DBNull.Value;
            _IsTeamAdministrator = isTeamAdministratorValue == DBNull.Value ? (bool?)null : Convert.ToBoolean(isTeamAdministratorValue);
            IDbColumn canWriteColumn = fieldMetaData.Columns.GetByPropertyName(this.Table.CanWrite.PropertyName);
            object canWriteValue = canWriteColumn != null ? GetColumnValue(row, canWriteColumn) : DBNull.Value;
            _CanWrite = canWriteValue == DBNull.Value ? (bool?)null : Convert.ToBoolean(canWriteValue);
            IDbColumn canDeleteColumn = fieldMetaData.Columns.GetByPropertyName(this.Table.CanDelete.PropertyName);
            object canDeleteValue = canDeleteColumn != null ? GetColumnValue(row, canDeleteColumn) : DBNull.Value;
            _CanDelete = canDeleteValue == DBNull.Value ? (bool?)null : Convert.ToBoolean(canDeleteValue);
             
            // Same rule as the other FromDataRow: only rows whose RowState is Unchanged make the
            // entity Synchronized.
            if(row.RowState == DataRowState.Unchanged)
                EntityState = EntityState.Synchronized;
        }

        /// <summary>
        /// A shortcut for FromDataRow.
        /// </summary>
        public static explicit operator VAdmTeamMembershipEntity(DataRow row)
        {
            // Always builds a new entity with default metadata. A row whose RowState is not
            // Unchanged yields an entity that is not Synchronized.
            return new VAdmTeamMembershipEntity(row);
        }

        /// <summary>
        /// Stores property values to a new array of objects.
        /// </summary>
        /// <returns>An array of property values.</returns>
        public override object[] ToObjectArray()
        {
            // The order must match the column indexes 0 to 5 in VAdmTeamMembershipMeta and in
            // FromObjectArray. A null field becomes null, never DBNull.Value.
            object[] entityValues = new object[]
            {
                _OrganizationId == null ? null : (object)_OrganizationId.Value,
                _UserId == null ? null : (object)_UserId.Value,
                _TeamId == null ? null : (object)_TeamId.Value,
                _IsTeamAdministrator == null ? null : (object)_IsTeamAdministrator.Value,
                _CanWrite == null ? null : (object)_CanWrite.Value,
                _CanDelete == null ? null : (object)_CanDelete.Value
            };

            return entityValues;
        }
        
        /// <summary>
        /// Sets property values from an array of objects.
        /// </summary>
        public override void FromObjectArray(object[] entityValues)
        { 
            // Expects at least six elements in column order. Only null maps to a null field; a
            // DBNull.Value element is passed to Convert rather than being treated as null.
            _OrganizationId = entityValues[0] == null ? (int?)null : Convert.ToInt32(entityValues[0]);
            _UserId = entityValues[1] == null ? (int?)null : Convert.ToInt32(entityValues[1]);
            _TeamId = entityValues[2] == null ? (int?)null : Convert.ToInt32(entityValues[2]);
            _IsTeamAdministrator = entityValues[3] == null ? (bool?)null : Convert.ToBoolean(entityValues[3]);
            _CanWrite = entityValues[4] == null ? (bool?)null : Convert.ToBoolean(entityValues[4]);
            _CanDelete = entityValues[5] == null ? (bool?)null : Convert.ToBoolean(entityValues[5]);
        }
        
        /// <summary>
        /// Gets the parent entity related to this entity by the specified foreign key.
        /// </summary>
        /// <param name="foreignKey">A foreign key in the VAdmTeamMembershipMeta class.</param>
        /// <returns>The parent entity related to this entity by the specified foreign key.</returns>
        public override IEntity GetParent(DbRelation foreignKey)
        {
            // The metadata defines no relations (CreateForeignKeys returns an empty array), so
            // every call throws.
            throw new Exception("No foreign keys are defined in the VAdmTeamMembershipMeta class.");
        }

        /// <summary>
        /// Sets the parent entity of this entity (applies a foreign key).
        /// </summary>
        /// <param name="foreignKey">A foreign key in the VAdmTeamMembershipMeta table.</param>
        /// <param name="entity">The parent entity to associate with this entity.</param>
        public override void SetParent(DbRelation foreignKey, IEntity entity)
        {
            // Always throws, for the same reason as GetParent.
            throw new Exception("No foreign keys are defined in the VAdmTeamMembershipMeta class.");
        }
        
        /// <summary>
        /// Gets the DbTable associated with this entity. The DbTable can be used for building queries.
        /// </summary>
        public VAdmTeamMembershipMeta Table 
        { 
            get
            {
                // The cast holds because every constructor passes a VAdmTeamMembershipMeta to the
                // base.
                return (VAdmTeamMembershipMeta)this._Table;
            }
        }

        /// <summary>
        /// Public property for OrganizationId column value. Null values are not supported.
        /// </summary>
        public virtual System.Int32 OrganizationId
        {
            get
            {
                // When NullCheckEnabled is off, an unset value reads as 0. Callers then cannot
                // tell it from a stored 0 without the protected field.
                if(_OrganizationId == null)
                {
                    if(this.NullCheckEnabled)
                    {
                        throw new System.Data.NoNullAllowedException("VAdmTeamMembershipEntity.get_OrganizationId: OrganizationId is not set yet.");
                    }
                    return 0;
                }

                return _OrganizationId.Value;
            }
            set
            {
                // Assigning through the protected property keeps change tracking; the int widens
                // to a non-null int?.
                _OrganizationId = value;
            }
        }
        /// <summary>
        /// Public property for UserId column value. Null values are not supported.
        /// </summary>
        public virtual System.Int32 UserId
        {
            get
            {
                // An unset value either throws or reads as 0, depending on NullCheckEnabled.
                if(_UserId == null)
                {
                    if(this.NullCheckEnabled)
                    {
                        throw new System.Data.NoNullAllowedException("VAdmTeamMembershipEntity.get_UserId: UserId is not set yet.");
                    }
                    return 0;
                }

                return _UserId.Value;
            }
            set
            {
                _UserId = value;
            }
        }
        /// <summary>
        /// Public property for TeamId column value. Null values are not supported.
        /// </summary>
        public virtual System.Int32 TeamId
        {
            get
            {
                // An unset value either throws or reads as 0, depending on NullCheckEnabled.
                if(_TeamId == null)
                {
                    if(this.NullCheckEnabled)
                    {
                        throw new System.Data.NoNullAllowedException("VAdmTeamMembershipEntity.get_TeamId: TeamId is not set yet.");
                    }
                    return 0;
                }

                return _TeamId.Value;
            }
            set
            {
                _TeamId = value;
            }
        }
        /// <summary>
        /// Public property for IsTeamAdministrator column value. Null values are not supported.
        /// </summary>
        public virtual System.Boolean IsTeamAdministrator
        {
            get
            {
                // An unset value either throws or reads as false, which looks the same as a stored
                // false.
                if(_IsTeamAdministrator == null)
                {
                    if(this.NullCheckEnabled)
                    {
                        throw new System.Data.NoNullAllowedException("VAdmTeamMembershipEntity.get_IsTeamAdministrator: IsTeamAdministrator is not set yet.");
                    }
                    return false;
                }

                return _IsTeamAdministrator.Value;
            }
            set
            {
                _IsTeamAdministrator = value;
            }
        }
        /// <summary>
        /// Public property for CanWrite column value. Null values are not supported.
        /// </summary>
        public virtual System.Boolean CanWrite
        {
            get
            {
                // An unset value either throws or reads as false, which looks the same as a stored
                // false.
                if(_CanWrite == null)
                {
                    if(this.NullCheckEnabled)
                    {
                        throw new System.Data.NoNullAllowedException("VAdmTeamMembershipEntity.get_CanWrite: CanWrite is not set yet.");
                    }
                    return false;
                }

                return _CanWrite.Value;
            }
            set
            {
                _CanWrite = value;
            }
        }
        /// <summary>
        /// Public property for CanDelete column value. Null values are not supported.
        /// </summary>
        public virtual System.Boolean CanDelete
        {
            get
            {
                // An unset value either throws or reads as false, which looks the same as a stored
                // false.
                if(_CanDelete == null)
                {
                    if(this.NullCheckEnabled)
                    {
                        throw new System.Data.NoNullAllowedException("VAdmTeamMembershipEntity.get_CanDelete: CanDelete is not set yet.");
                    }
                    return false;
                }

                return _CanDelete.Value;
            }
            set
            {
                _CanDelete = value;
            }
        }

        /// <summary>
        /// Creates a new entity from a table row (part of the Entity Factory API).
        /// </summary>
        /// <param name="table">The table to take the DbTable reference from.</param>
        /// <param name="entityState">The new entity's state.</param>
        /// <param name="values">An array of the new entity's values.</param>
        public static VAdmTeamMembershipEntity NewEntity(IDbTable table
            , EntityState entityState
            , object[] values)
        {
            // The unboxing casts require all six values to be boxed Int32 or Boolean in column
            // order. A null or DBNull.Value throws here; use NewPartialEntity when columns may be
            // null or absent.
            return new VAdmTeamMembershipEntity(table
            , entityState
            , (System.Int32)values[0]
            , (System.Int32)values[1]
            , (System.Int32)values[2]
            , (System.Boolean)values[3]
            , (System.Boolean)values[4]
            , (System.Boolean)values[5]);
        }
        
        /// <summary>
        /// Creates a new entity from a table row (part of the Entity Factory API).
        /// </summary>
        /// <param name="table">The table to take the DbTable reference from.</param>
        /// <param name="entityState">The new entity's state.</param>
        /// <param name="values">An array of the new entity's values.</param>
        public static VAdmTeamMembershipEntity NewPartialEntity(IDbTable table
            , EntityState entityState
            , object[] values)
        {
            // Null and DBNull.Value both become null fields. Non-null values must still be boxed
            // as exactly Int32 or Boolean, because unboxing does not convert types.
            return new VAdmTeamMembershipEntity(table
            , entityState
            , VAdmTeamMembershipEntity.CastTo<System.Int32>(values[0])
            , VAdmTeamMembershipEntity.CastTo<System.Int32>(values[1])
            , VAdmTeamMembershipEntity.CastTo<System.Int32>(values[2])
            , VAdmTeamMembershipEntity.CastTo<System.Boolean>(values[3])
            , VAdmTeamMembershipEntity.CastTo<System.Boolean>(values[4])
            , VAdmTeamMembershipEntity.CastTo<System.Boolean>(values[5]));
        }

        /// <summary>
        /// Casts the value to type T or returns null if the value is null.
        /// </summary>
        private static T? CastTo<T>(object val)
            where T: struct
        {
            // An unboxing cast, so a boxed Int64 or a string for an Int32 column throws
            // InvalidCastException.
            if(VAdmTeamMembershipEntity.IsNull(val))
                return null;
            else
                return (T)val;
        }
        
        /// <summary>
        /// Returns true if the value either DBNull.Value or null. Otherwise returns false.
        /// </summary>
        private static bool IsNull(object val)
        {
            // Covers both the database null and the CLR null, which can appear in partially read
            // rows.
            return val == DBNull.Value || val == null;
        }        
        
        /// <summary>
        /// Returns null if the input parameter is DBNull.Value. Otherwise returns the dbValue parameter unchanged.
        /// </summary>
        private static object ReplaceDbNull(object dbValue)
        {
            if (dbValue == DBNull.Value)
                return null;
            else
                return dbValue;
        } 
    }
}
