/*
 * Loads a Team row into the entity from a DataRow or an object array, and writes it back out as an
 * object array. Every load goes through the protected setters, so a change to a loaded value shows
 * up in EntityState. The columns are looked up in TeamMeta, and the public TeamId and Name
 * properties use the same setters.
 */
using System;
using System.Data;
using RentaRel.Core;

namespace RentaRel.Core.Tests.Entities
{
    /// <summary>
    /// Test data: entity of one row of Team, in the pattern of 011's VAdmTeamMembershipEntity: nullable backing
    /// fields whose setters mark a synchronized entity out of sync when the value changes.
    /// </summary>
    [Serializable]
    public class TeamEntity : EntityModelBase
    {
        private int? teamId;
        private string name;

        protected int? _TeamId
        {
            get { return teamId; }
            set
            {
                // The static object.Equals compares the boxed nullables, so setting null over
                // null, or 5 over 5, counts as no change and keeps the state.
                if (EntityState == EntityState.Synchronized && !Equals(value, teamId))
                    EntityState = EntityState.OutOfSync;
                teamId = value;
            }
        }

        protected string _Name
        {
            get { return name; }
            set
            {
                // Strings compare by value, so setting the same text again leaves a synchronized
                // entity synchronized.
                if (EntityState == EntityState.Synchronized && value != name)
                    EntityState = EntityState.OutOfSync;
                name = value;
            }
        }

        public TeamEntity()
            : base(new TeamMeta())
        {
        }

        public TeamEntity(TeamMeta dbTable)
            : base(dbTable)
        {
        }

        public TeamEntity(TeamEntity existing)
            : base(existing.Table)
        {
            FromExistingEntity(existing);
        }

        public override object[] GetPrimaryKeyValue()
        {
            // A null result stands for a team whose TeamId is not set.
            return (_TeamId == null) ? null : new object[] { _TeamId.Value };
        }

        public override void FromDataRow(DataRow row)
        {
            FromDataRow(row, this.Table);
        }

        public override void FromDataRow(DataRow row, IDbTable fieldMetaData)
        {
            object teamIdValue = AdoNetUtil.GetColumnValue(row, fieldMetaData.Columns.GetByPropertyName("TeamId"));
            // Columns are found by property name in fieldMetaData, not by position. DBNull becomes
            // null, and any other value is converted to int.
            _TeamId = teamIdValue == DBNull.Value ? (int?)null : Convert.ToInt32(teamIdValue);
            object nameValue = AdoNetUtil.GetColumnValue(row, fieldMetaData.Columns.GetByPropertyName("Name"));
            _Name = nameValue == DBNull.Value ? null : Convert.ToString(nameValue);
            // This runs after the setters, which may already have set OutOfSync. An Unchanged row
            // overrides that with Synchronized, while an Added or Modified row leaves the state as
            // the setters left it.
            if (row.RowState == DataRowState.Unchanged)
                EntityState = EntityState.Synchronized;
        }

        public override object[] ToObjectArray()
        {
            // The order TeamId, Name matches the indices that FromObjectArray reads.
            return new object[] { _TeamId, _Name };
        }

        public override void FromObjectArray(object[] entityValues)
        {
            _TeamId = entityValues[0] == null ? (int?)null : Convert.ToInt32(entityValues[0]);
            _Name = entityValues[1] == null ? null : Convert.ToString(entityValues[1]);
        }

        public override IEntity GetParent(DbRelation foreignKey)
        {
            throw new ArgumentException("No foreign keys are defined in the TeamMeta class.");
        }

        public override void SetParent(DbRelation foreignKey, IEntity entity)
        {
            throw new ArgumentException("No foreign keys are defined in the TeamMeta class.");
        }

        public TeamMeta Table
        {
            get { return (TeamMeta)this._Table; }
        }

        public virtual int TeamId
        {
            get
            {
                // With null checks off, an unset key reads as 0 through GetValueOrDefault.
                if (_TeamId == null && this.NullCheckEnabled)
                    throw new NoNullAllowedException("TeamEntity.get_TeamId: TeamId is not set yet.");
                return _TeamId.GetValueOrDefault();
            }
            set { _TeamId = value; }
        }

        public virtual string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
    }
}
