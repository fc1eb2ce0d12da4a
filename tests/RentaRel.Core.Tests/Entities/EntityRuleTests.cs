/*
 * Tests the entity rules without a database: state tracking on field writes, validation against
 * the column configuration, copying, reading records through prefixed aliases, and argument
 * checks. The DAOs in the last test get a null connection, so each checked call must fail before
 * it reaches a database.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using RentaRel.Core;
using Xunit;

namespace RentaRel.Core.Tests.Entities
{
    public class EntityRuleTests
    {
        private readonly MemberMeta member = new MemberMeta();
        private readonly TeamMeta team = new TeamMeta();

        [Fact]
        public void SettingAFieldMarksOnlyASynchronizedEntityOutOfSyncAndOnlyOnChange()
        {
            // The values follow the column order MemberId, TeamId, BackupTeamId, Name, Status.
            // NewEntity keeps the state it is given.
            MemberEntity read = MemberEntity.NewEntity(this.member, EntityState.Synchronized, new object[] { 1, 2, null, "Ann", 1 });
            // Writing a value equal to the current one, including DBNull over the null
            // BackupTeamId, must leave the state as it was read. Only the change of Status from 1
            // to 0 changes it.
            read.SetField(this.member.Name, "Ann");
            Assert.Equal(EntityState.Unchanged, read.EntityState);
            read.SetField(this.member.BackupTeamId, DBNull.Value);
            Assert.Equal(EntityState.Synchronized, read.EntityState);
            read.SetField(this.member.Status, 0);
            Assert.Equal(EntityState.Modified, read.EntityState);
            Assert.Equal(0, read.GetField(this.member.Status));
            Assert.True(read.IsNull(this.member.BackupTeamId));

            // Track acts only on a Synchronized entity, so editing a New entity leaves it New.
            MemberEntity created = new MemberEntity { Name = "Bob" };
            created.Name = "Bobby";
            Assert.Equal(EntityState.New, created.EntityState);
        }

        [Fact]
        public void ValidateAllFieldsReportsMissingValuesLengthsAndRanges()
        {
            // Per column in order: MemberId, TeamId and BackupTeamId pass. The unset Name gives
            // NullNotAllowed. Status 10 lies outside the configured range 0 to 9 and gives
            // ValueOutOfRange.
            MemberEntity entity = new MemberEntity { TeamId = 1, Status = 10 };
            FieldErrorCode[] codes = entity.ValidateAllFields().Select(e => e.ErrorCode).ToArray();
            Assert.Equal(new[] { FieldErrorCode.None, FieldErrorCode.None, FieldErrorCode.None, FieldErrorCode.NullNotAllowed, FieldErrorCode.ValueOutOfRange }, codes);

            // 51 characters exceed Name's limit of 50. Status 9 is the inclusive upper bound, so
            // Name is the only error left.
            entity.Name = new string('x', 51);
            entity.Status = 9;
            FieldError[] errors = entity.ValidateAllFields();
            Assert.Equal(FieldErrorCode.MaxLengthExceeded, errors[3].ErrorCode);
            // The error carries the entity's own column object, not a copy.
            Assert.Same(entity.Table.Name, errors[3].Column);
            Assert.Equal(1, errors.Count(e => e.ErrorCode != FieldErrorCode.None));
        }

        [Fact]
        public void CopiesKeepValuesStateAndParents()
        {
            TeamEntity red = new TeamEntity { TeamId = 7, Name = "Red" };
            MemberEntity original = MemberEntity.NewEntity(this.member, EntityState.Synchronized, new object[] { 1, 7, null, "Ann", 1 });
            original.TeamParent = red;

            // The clone is a separate object but keeps the values, the Synchronized state and the
            // parent reference.
            MemberEntity clone = (MemberEntity)original.Clone();
            Assert.NotSame(original, clone);
            Assert.Equal(original.ToObjectArray(), clone.ToObjectArray());
            Assert.Equal(EntityState.Synchronized, clone.EntityState);
            Assert.Equal("Red", clone.TeamParent.Name);

            // The copy constructor copies the values but starts New.
            TeamEntity copy = new TeamEntity(red);
            Assert.Equal(new object[] { 7, "Red" }, copy.ToObjectArray());
            Assert.Equal(EntityState.New, copy.EntityState);
        }

        [Fact]
        public void ReaderFindsColumnsByAliasAndConvertsValuesToTheColumnTypes()
        {
            // The clone has "m" as alias and prefixed column aliases. The data columns differ in
            // case and type, and the test expects them to be matched anyway, with long 3 and
            // decimal 5 converted to int. BackupTeamId and Status are absent, so they read as
            // null.
            IDbTable prefixed = this.member.Clone("m", true);
            DataTable data = new DataTable();
            data.Columns.Add("M_MEMBERID", typeof(long));
            data.Columns.Add("m_TeamId", typeof(decimal));
            data.Columns.Add("m_Name", typeof(string));
            data.Rows.Add(3L, 5m, "Ann");

            using (IDataReader records = data.CreateDataReader())
            {
                Assert.True(records.Read());
                MemberEntity entity = (MemberEntity)prefixed.NewEntityReader().ReadObject(records, prefixed);
                Assert.Equal(new object[] { 3, 5, null, "Ann", null }, entity.ToObjectArray());
                Assert.Equal(EntityState.Synchronized, entity.EntityState);
                // The entity is bound to the aliased clone, not to a fresh MemberMeta.
                Assert.Same(prefixed, entity.Table);
            }
        }

        [Fact]
        public void ForeignKeysTablesAndCollectionsAreChecked()
        {
            MemberEntity child = new MemberEntity();
            TeamEntity unsaved = new TeamEntity { Name = "New" };
            // Its arguments are in the reverse order of MemberMeta's own relation, which passes
            // the Team table first, so it is not a foreign key of Member.
            DbRelation teamToMember = new DbRelation(this.member, this.member.TeamId, this.team, this.team.TeamId);

            Assert.Throws<ArgumentException>(() => child.IsForeignKeySet(teamToMember));
            Assert.Throws<ArgumentException>(() => child.GetField(this.team.Name));
            // The parent has no key yet, so it cannot be set on children.
            Assert.Throws<InvalidOperationException>(() => new[] { child }.SetParents(this.member.FK_TeamId, unsaved, true));
            // Member is the child in FK_TeamId, so asking a member for children over it is an
            // argument error.
            Assert.Throws<ArgumentException>(() => EntityDaoFactory.GetEntityDAO(child, null)
                .FetchChildrenWithParents<ArrayList>(this.member.FK_TeamId, null, null, null, null));
            // Same relation, but the team has no key, so the error is about state, not about the
            // argument.
            Assert.Throws<InvalidOperationException>(() => EntityDaoFactory.GetEntityDAO(unsaved, null)
                .FetchChildrenWithParents<ArrayList>(this.member.FK_TeamId, null, null, null, null));
            // The filter column belongs to Team, not to the child table Member.
            Assert.Throws<ArgumentException>(() => EntityDaoFactory.GetEntityDAO(new TeamEntity { TeamId = 1 }, null)
                .FetchChildrenWithParents<ArrayList>(this.member.FK_TeamId, null, this.team.Name, 1, null));
            // SelectOne needs a key, and this team has none.
            Assert.Throws<InvalidOperationException>(() => EntityDaoFactory.GetEntityDAO(unsaved, null).SelectOne(false));
            // The test expects an empty UpdateList to be rejected.
            Assert.Throws<ArgumentException>(() => EntityDaoFactory.GetEntityDAO(unsaved, null).Update(new UpdateList(), new SearchCondition(this.team.TeamId, 1)));
            // A negative argument to Find is out of range.
            Assert.Throws<ArgumentOutOfRangeException>(() => new EntityDAO(unsaved).Find(-1));

            // The collection is bound to Member, so it rejects null and entities of other tables.
            EntityCollection members = new EntityCollection(this.member);
            members.Add(child);
            Assert.Throws<ArgumentNullException>(() => members.Add(null));
            Assert.Throws<ArgumentException>(() => members.Add(unsaved));
            // The typed collection enforces the same check when used through the non-generic
            // IList.
            IList typed = new GenericEntityCollection<MemberEntity>(this.member);
            Assert.Throws<ArgumentException>(() => typed.Add(unsaved));
            // The test expects this pair of relations to be rejected.
            Assert.Throws<ArgumentException>(() => new ManyToManyRelation(this.member.FK_TeamId, teamToMember));
        }
    }
}
