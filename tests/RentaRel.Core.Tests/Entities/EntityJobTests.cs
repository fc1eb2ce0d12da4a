/*
 * Abstract fixture that runs full entity round trips against a live database, with one derived
 * class per DBMS. xUnit creates a new instance for each test, so the constructor creates the Team
 * and Member tables, named by EntityTestNames, and Dispose drops them again. All DAO calls share
 * one connection, and the first test opens a second connection to check that the written rows can
 * be read from outside. The DDL is built by concatenation from Quote and AutoIncrementKey, which
 * the derived classes supply.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using RentaRel.Core;
using Xunit;

namespace RentaRel.Core.Tests.Entities
{
    /// <summary>
    /// The entity job on one DBMS, on the tables of <see cref="TeamMeta"/> and <see cref="MemberMeta"/>: each
    /// subclass names the DBMS, its connection string and its auto-increment key.
    /// </summary>
    public abstract class EntityJobTests : IDisposable
    {
        /// <summary>
        /// One metadata instance supplies the columns and relations passed to the DAO calls. The
        /// entities each build their own MemberMeta, so these relations must match across
        /// instances.
        /// </summary>
        private readonly MemberMeta member = new MemberMeta();
        private readonly IConnectionProvider conn;

        /// <summary>
        /// The base constructor calls the abstract and virtual members before any derived
        /// constructor body runs, so their overrides must not depend on derived instance state.
        /// </summary>
        protected EntityJobTests()
        {
            this.conn = this.Connect();
            // Team is created first because both foreign keys of Member reference it.
            this.Execute("CREATE TABLE " + Quote(EntityTestNames.Team) + " (" + Quote("TeamId") + " " + this.AutoIncrementKey + ", "
                + Quote("Name") + " varchar(50) NOT NULL)");
            // Shared by TeamId and BackupTeamId; only TeamId is NOT NULL, so a member may have no
            // backup team.
            string teamKey = " REFERENCES " + Quote(EntityTestNames.Team) + " (" + Quote("TeamId") + ")";
            this.Execute("CREATE TABLE " + Quote(EntityTestNames.Member) + " (" + Quote("MemberId") + " " + this.AutoIncrementKey + ", "
                + Quote("TeamId") + " integer NOT NULL" + teamKey + ", " + Quote("BackupTeamId") + " integer" + teamKey + ", "
                + Quote("Name") + " varchar(50) NOT NULL, " + Quote("Status") + " integer NOT NULL)");
        }

        protected abstract DbmsType Dbms { get; }

        protected abstract string ConnectionString { get; }

        /// <summary>The column definition of an auto-increment primary key.</summary>
        protected abstract string AutoIncrementKey { get; }

        /// <summary>Quotes a table or column name in the DDL.</summary>
        protected virtual string Quote(string name)
        {
            return "\"" + name + "\"";
        }

        public virtual void Dispose()
        {
            try
            {
                // Member is dropped before Team because of its references. The finally block
                // disposes the connection even if a drop fails.
                this.Execute("DROP TABLE " + Quote(EntityTestNames.Member));
                this.Execute("DROP TABLE " + Quote(EntityTestNames.Team));
            }
            finally
            {
                this.conn.Dispose();
            }
        }

        [Fact]
        public void EntitiesAreInsertedSelectedSavedAndNavigatedThroughTheirRelations()
        {
            TeamEntity red = new TeamEntity { Name = "Red" };
            // InsertOne is expected to write the generated key back into the entity and mark it
            // Synchronized.
            this.Dao(red).InsertOne();
            Assert.True(red.TeamId > 0);
            Assert.Equal(EntityState.Synchronized, red.EntityState);
            TeamEntity blue = new TeamEntity { Name = "Blue" };
            // Save on a New entity inserts it, and the generated key must differ from red's.
            this.Dao(blue).Save();
            Assert.NotEqual(red.TeamId, blue.TeamId);

            MemberEntity ann = NewMember("Ann", red);
            // The BackupTeamParent setter copies blue's key into BackupTeamId.
            ann.BackupTeamParent = blue;
            MemberEntity bob = NewMember("Bob", red);
            MemberEntity cid = NewMember("Cid", red);
            // The blank MemberEntity only selects the DAO for the Member table; the entities that
            // get saved are those in the array.
            this.Dao(new MemberEntity()).SaveCollection(new[] { ann, bob, cid });
            Assert.All(new[] { ann, bob, cid }, m => Assert.Equal(EntityState.Synchronized, m.EntityState));

            // Only the key is set. With true, the test expects the parents to be loaded as well,
            // since both parent names are read next.
            MemberEntity loaded = new MemberEntity { MemberId = ann.MemberId };
            Assert.True(this.Dao(loaded).SelectOne(true));
            Assert.Equal(EntityState.Synchronized, loaded.EntityState);
            Assert.Equal("Ann", loaded.Name);
            Assert.Equal("Red", loaded.TeamParent.Name);
            Assert.Equal("Blue", loaded.BackupTeamParent.Name);
            loaded.Name = "Anna";
            // Changing a field on a loaded entity turns it OutOfSync, and Save brings it back to
            // Synchronized.
            Assert.Equal(EntityState.OutOfSync, loaded.EntityState);
            this.Dao(loaded).Save();
            Assert.Equal(EntityState.Synchronized, loaded.EntityState);

            // The parents come back in the order of the relations. Bob has no backup team, so the
            // second entry is null.
            IEntity[] parents = this.Dao(bob).FetchParents(new[] { this.member.FK_TeamId, this.member.FK_BackupTeamId });
            Assert.Equal("Red", Assert.IsType<TeamEntity>(parents[0]).Name);
            Assert.Null(parents[1]);

            // Children of red over FK_TeamId. The Status column and the value 1 limit the result
            // to active members: after the removal below, the same call returns only Anna and Dan.
            List<MemberEntity> children = this.Dao(red).FetchChildrenWithParents<List<MemberEntity>>(
                this.member.FK_TeamId, this.member.Name, this.member.Status, 1, new[] { this.member.FK_BackupTeamId });
            Assert.Equal(new[] { "Anna", "Bob", "Cid" }, children.Select(m => m.Name));
            Assert.Equal("Blue", children[0].BackupTeamParent.Name);
            Assert.Null(children[1].BackupTeamParent);
            Assert.All(children, m => Assert.Equal(EntityState.Synchronized, m.EntityState));
            // With true, each child's TeamParent is replaced by this very red instance, which the
            // Assert.Same below checks.
            children.SetParents(this.member.FK_TeamId, red, true);
            Assert.All(children, m => Assert.Same(red, m.TeamParent));
            // The ids from before the changes, kept so the removed members can be found later.
            int[] oldIds = children.Select(m => m.MemberId).ToArray();

            children[1].Name = "Bobby";
            children[2].EntityState = EntityState.Deleted;
            MemberEntity dan = NewMember("Dan", red);
            children.Add(dan);
            // One call saves a modified, a deleted and a new entity. Each is handled by its state,
            // and Dan receives a generated key.
            this.Dao(new MemberEntity()).SaveCollection(children);
            Assert.True(dan.MemberId > 0);

            children.RemoveRange(1, 2);
            // oldIds holds the ids of Anna, Bob and Cid, and the list now holds Anna and Dan. Bob
            // and Cid are missing, but Cid's row was already deleted, so only Bob's Status is set
            // to 0 and the count is 1.
            Assert.Equal(1, this.Dao(new MemberEntity()).UpdateEntitiesRemovedFromCollection(children, oldIds, this.member.Status, 0));

            using (IConnectionProvider second = this.Connect())
            {
                // Read through the second connection, so the rows must be visible outside the
                // first connection's session.
                List<MemberEntity> active = EntityDaoFactory.GetEntityDAO(red, second).FetchChildrenWithParents<List<MemberEntity>>(
                    this.member.FK_TeamId, this.member.Name, this.member.Status, 1, new DbRelation[0]);
                Assert.Equal(new[] { "Anna", "Dan" }, active.Select(m => m.Name));

                // A plain select on Status = 0, filled through the entity reader, finds the member
                // whose Status was set to 0 by the removal.
                SelectStatement inactive = new SelectStatement(this.member);
                inactive.Where.And(this.member.Status, 0);
                inactive.ConnectionProvider = second;
                List<MemberEntity> removed = new List<MemberEntity>();
                inactive.FillCollection(removed, this.member.NewEntityReader());
                Assert.Equal("Bobby", Assert.Single(removed).Name);
                Assert.Equal(bob.MemberId, removed[0].MemberId);
                // Cid was deleted by SaveCollection, so selecting by its key finds nothing.
                Assert.False(EntityDaoFactory.GetEntityDAO(new MemberEntity { MemberId = cid.MemberId }, second).SelectOne(false));
            }
        }

        [Fact]
        public void SavingASynchronizedEntityWritesNothing()
        {
            TeamEntity team = new TeamEntity { Name = "Red" };
            this.Dao(team).Save();
            // Changes the Name column directly in the database and bypasses the entity, which
            // still holds "Red" and stays Synchronized.
            int changed = this.Dao(new TeamEntity()).Update(new UpdateList(team.Table.Name, "Changed elsewhere"), new SearchCondition(team.Table.TeamId, team.TeamId));
            Assert.Equal(1, changed);

            // Assigning the value the entity already holds leaves it Synchronized. Save then
            // writes nothing, so the change made elsewhere survives.
            team.Name = "Red";
            Assert.Equal(EntityState.Synchronized, team.EntityState);
            this.Dao(team).Save();
            Assert.Equal("Changed elsewhere", this.ReadTeam(team.TeamId).Name);

            team.Name = "Mine";
            this.Dao(team).Save();
            // The sample entity has only Name set, and the test expects Find to match on it. 0 is
            // accepted here, while EntityRuleTests shows that -1 is rejected.
            DataTable found = new EntityDAO(new TeamEntity { Name = "Mine" }, this.conn).Find(0);
            TeamEntity row = new TeamEntity();
            // The row comes from a query result, and the test expects FromDataRow to mark the
            // entity Synchronized.
            row.FromDataRow(Assert.Single(found.Rows.Cast<DataRow>()));
            Assert.Equal(team.TeamId, row.TeamId);
            Assert.Equal(EntityState.Synchronized, row.EntityState);
        }

        private IConnectionProvider Connect()
        {
            return ConnectionProviderFactory.CreateConnectionProvider(this.Dbms, this.ConnectionString);
        }

        private IEntityDAO Dao(IEntity entity)
        {
            return EntityDaoFactory.GetEntityDAO(entity, this.conn);
        }

        private TeamEntity ReadTeam(int teamId)
        {
            TeamEntity team = new TeamEntity { TeamId = teamId };
            Assert.True(this.Dao(team).SelectOne(false));
            return team;
        }

        /// <summary>
        /// TeamParent copies the team's key into TeamId, so the team must already have a key when
        /// this is called.
        /// </summary>
        private static MemberEntity NewMember(string name, TeamEntity team)
        {
            return new MemberEntity { Name = name, Status = 1, TeamParent = team };
        }

        private void Execute(string ddl)
        {
            // The DDL runs as plain text with an empty parameter collection.
            DbUtil.ExecuteNonQuery(this.conn, ddl, new DbParameterCollection(), CommandType.Text);
        }
    }
}
