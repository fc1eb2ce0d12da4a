/*
 * Hand-written entity for one Member row. It holds five nullable backing fields in column order
 * and two cached parent references. Property writes go through the protected underscore
 * properties, which call Track, so a Synchronized entity turns OutOfSync when a value really
 * changes. The private constructor used by NewEntity bypasses Track, so a record keeps the state
 * it is given. Changing a foreign key drops its cached parent, and setting a parent copies the
 * parent's key into the foreign key. The index order used by ToObjectArray and FromObjectArray
 * must match MemberMeta's column order.
 */
using System;
using System.Data;
using RentaRel.Core;

namespace RentaRel.Core.Tests.Entities
{
    /// <summary>
    /// Test data: entity of one row of Member, in the pattern of 011's VAdmTeamMembershipEntity, with the parent
    /// properties of the generated entities whose foreign keys are set (TeamParent, BackupTeamParent).
    /// </summary>
    [Serializable]
    public class MemberEntity : EntityModelBase
    {
        /// <summary>
        /// The metadata type passed to the base constructor on the factory path.
        /// </summary>
        private static readonly Type DbTableClass = typeof(MemberMeta);

        private int? memberId;
        private int? teamId;
        private int? backupTeamId;
        private string name;
        private int? status;

        /// <summary>
        /// Cached parents. They are set only through the parent properties, SetParent or a DAO, and
        /// are never loaded on access.
        /// </summary>
        private TeamEntity teamParent;
        private TeamEntity backupTeamParent;

        protected int? _MemberId
        {
            get { return memberId; }
            set
            {
                Track(memberId, value);
                memberId = value;
            }
        }

        protected int? _TeamId
        {
            get { return teamId; }
            set
            {
                // Returning early on an equal key keeps a loaded parent. Setting TeamId to its
                // current value does not drop TeamParent.
                if (Equals(value, teamId))
                    return;
                Track(teamId, value);
                teamId = value;
                // A new key makes the cached parent, which belongs to the old key, stale.
                teamParent = null;
            }
        }

        protected int? _BackupTeamId
        {
            get { return backupTeamId; }
            set
            {
                if (Equals(value, backupTeamId))
                    return;
                Track(backupTeamId, value);
                backupTeamId = value;
                backupTeamParent = null;
            }
        }

        protected string _Name
        {
            get { return name; }
            set
            {
                Track(name, value);
                name = value;
            }
        }

        protected int? _Status
        {
            get { return status; }
            set
            {
                Track(status, value);
                status = value;
            }
        }

        /// <summary>
        /// A changed value marks a synchronized entity out of sync.
        /// </summary>
        private void Track(object oldValue, object newValue)
        {
            // Equals copes with nulls, so null to null is no change. New and other states are left
            // untouched.
            if (EntityState == EntityState.Synchronized && !Equals(oldValue, newValue))
                EntityState = EntityState.OutOfSync;
        }

        public MemberEntity()
            : base(new MemberMeta())
        {
        }

        public MemberEntity(MemberMeta dbTable)
            : base(dbTable)
        {
        }

        /// <summary>
        /// Used by the factory method. It assigns the backing fields directly, so the state is kept as passed.
        /// </summary>
        private MemberEntity(IDbTable table, EntityState entityState, int? memberId, int? teamId, int? backupTeamId, string name, int? status)
            : base(table, DbTableClass, entityState)
        {
            this.memberId = memberId;
            this.teamId = teamId;
            this.backupTeamId = backupTeamId;
            this.name = name;
            this.status = status;
        }

        public override object[] GetPrimaryKeyValue()
        {
            // A null result means "no key yet". The parent setters rely on this for the entity
            // they receive.
            return (_MemberId == null) ? null : new object[] { _MemberId.Value };
        }

        public override void FromDataRow(DataRow row)
        {
            FromDataRow(row, this.Table);
        }

        public override void FromDataRow(DataRow row, IDbTable fieldMetaData)
        {
            object[] values = new object[5];
            for (int i = 0; i < values.Length; i++)
            {
                // Looks up each own column by property name in fieldMetaData, so a row shaped by
                // an aliased clone still maps. Columns absent there read as null.
                IDbColumn column = fieldMetaData.Columns.GetByPropertyName(this.Table.Columns[i].PropertyName);
                object value = (column != null) ? AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
                values[i] = (value == DBNull.Value) ? null : value;
            }
            // This runs through the tracked setters, so on a Synchronized entity a changed value
            // marks it OutOfSync, and a changed TeamId drops TeamParent.
            FromObjectArray(values);
            // Only an Unchanged row restores Synchronized. Added or modified rows leave the state
            // that FromObjectArray produced.
            if (row.RowState == DataRowState.Unchanged)
                EntityState = EntityState.Synchronized;
        }

        public override object[] ToObjectArray()
        {
            return new object[] { _MemberId, _TeamId, _BackupTeamId, _Name, _Status };
        }

        public override void FromObjectArray(object[] entityValues)
        {
            // Convert accepts other numeric types, such as a long or decimal from a reader (5m
            // becomes 5), and throws OverflowException outside the int range.
            _MemberId = entityValues[0] == null ? (int?)null : Convert.ToInt32(entityValues[0]);
            _TeamId = entityValues[1] == null ? (int?)null : Convert.ToInt32(entityValues[1]);
            _BackupTeamId = entityValues[2] == null ? (int?)null : Convert.ToInt32(entityValues[2]);
            _Name = entityValues[3] == null ? null : Convert.ToString(entityValues[3]);
            _Status = entityValues[4] == null ? (int?)null : Convert.ToInt32(entityValues[4]);
        }

        public override IEntity GetParent(DbRelation foreignKey)
        {
            // The relations passed in may come from another MemberMeta instance, as in
            // EntityJobTests, so they are compared through HasEqualForeignKeyFieldsAs and not by
            // reference.
            if (foreignKey.HasEqualForeignKeyFieldsAs(this.Table.FK_TeamId))
                return this.TeamParent;
            if (foreignKey.HasEqualForeignKeyFieldsAs(this.Table.FK_BackupTeamId))
                return this.BackupTeamParent;
            throw new ArgumentException("Provided FK doesn't match any FK defined in the MemberMeta class.");
        }

        public override void SetParent(DbRelation foreignKey, IEntity entity)
        {
            if (foreignKey.HasEqualForeignKeyFieldsAs(this.Table.FK_TeamId))
                this.TeamParent = (TeamEntity)entity;
            else if (foreignKey.HasEqualForeignKeyFieldsAs(this.Table.FK_BackupTeamId))
                this.BackupTeamParent = (TeamEntity)entity;
            else
                throw new ArgumentException("Provided FK doesn't match any FK defined in the MemberMeta class.");
        }

        public MemberMeta Table
        {
            get { return (MemberMeta)this._Table; }
        }

        public virtual int MemberId
        {
            get
            {
                // With NullCheckEnabled off, an unset key reads as 0.
                if (_MemberId == null && this.NullCheckEnabled)
                    throw new NoNullAllowedException("MemberEntity.get_MemberId: MemberId is not set yet.");
                return _MemberId.GetValueOrDefault();
            }
            set { _MemberId = value; }
        }

        public virtual int TeamId
        {
            get
            {
                if (_TeamId == null && this.NullCheckEnabled)
                    throw new NoNullAllowedException("MemberEntity.get_TeamId: TeamId is not set yet.");
                return _TeamId.GetValueOrDefault();
            }
            set { _TeamId = value; }
        }

        public virtual int? BackupTeamId
        {
            get { return _BackupTeamId; }
            set { _BackupTeamId = value; }
        }

        public virtual string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public virtual int Status
        {
            get
            {
                if (_Status == null && this.NullCheckEnabled)
                    throw new NoNullAllowedException("MemberEntity.get_Status: Status is not set yet.");
                return _Status.GetValueOrDefault();
            }
            set { _Status = value; }
        }

        /// <summary>
        /// Setting the parent sets the foreign key to the parent's key; null clears it.
        /// </summary>
        public virtual TeamEntity TeamParent
        {
            get { return teamParent; }
            set
            {
                // The key is written before the field because the _TeamId setter clears teamParent
                // when the key changes. A parent without a key still gets stored, but TeamId
                // becomes null.
                _TeamId = (value != null && value.GetPrimaryKeyValue() != null) ? value.TeamId : (int?)null;
                teamParent = value;
            }
        }

        public virtual TeamEntity BackupTeamParent
        {
            get { return backupTeamParent; }
            set
            {
                _BackupTeamId = (value != null && value.GetPrimaryKeyValue() != null) ? value.TeamId : (int?)null;
                backupTeamParent = value;
            }
        }

        /// <summary>
        /// Creates an entity from a record's values (part of the Entity Factory API).
        /// </summary>
        public static MemberEntity NewEntity(IDbTable table, EntityState entityState, object[] values)
        {
            // Direct casts, unlike FromObjectArray: values must already be int? or string, and a
            // boxed long would throw InvalidCastException.
            return new MemberEntity(table, entityState, (int?)values[0], (int?)values[1], (int?)values[2], (string)values[3], (int?)values[4]);
        }
    }
}
