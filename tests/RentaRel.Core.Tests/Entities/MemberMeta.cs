/*
 * Metadata for the Member table. Every instance shares one static column and table configuration
 * and differs only in alias settings. Columns and foreign keys are reached by index, so the order
 * of ImmutableColumnProperties must match MemberEntity's value arrays, and the order in
 * CreateForeignKeys must match FK_TeamId and FK_BackupTeamId. The Clone overloads and the
 * constructors pass the alias on, and entities and readers created here are bound to this
 * instance.
 */
using System;
using System.Data;
using RentaRel.Core;
using RentaRel.Core.Tests.Metadata;

namespace RentaRel.Core.Tests.Entities
{
    /// <summary>
    /// Test data: sealed metadata class of the child table Member (MemberId auto-increment key, TeamId and
    /// BackupTeamId referencing Team, Name, Status), in the pattern of 011's VAdmTeamMembershipMeta.
    /// </summary>
    [Serializable]
    public sealed class MemberMeta : SealedDbTable
    {
        /// <summary>
        /// EntityRuleTests relies on Name's 50 and Status's 0 and 9 here: 51 characters, or a
        /// Status of 10, fail validation.
        /// </summary>
        private static readonly DbColumnConfiguration[] ImmutableColumnProperties = new DbColumnConfiguration[]
        {
            new DbColumnConfiguration("MemberId", DbType.Int32, typeof(int), false, 0, true, null, 0, true, false, false, "MemberId", int.MinValue, int.MaxValue, false, null),
            new DbColumnConfiguration("TeamId", DbType.Int32, typeof(int), false, 1, false, null, 0, false, true, false, "TeamId", int.MinValue, int.MaxValue, false, null),
            new DbColumnConfiguration("BackupTeamId", DbType.Int32, typeof(int), true, 2, false, null, 0, false, true, false, "BackupTeamId", int.MinValue, int.MaxValue, false, null),
            new DbColumnConfiguration("Name", DbType.String, typeof(string), false, 3, false, null, 50, false, false, false, "Name", null, null, false, null),
            new DbColumnConfiguration("Status", DbType.Int32, typeof(int), false, 4, false, null, 0, false, false, false, "Status", 0, 9, false, null)
        };

        /// <summary>
        /// The table name comes from EntityTestNames, so it differs per test process. The parent
        /// property names are listed in the same order as the two foreign keys.
        /// </summary>
        private static readonly DbTableConfiguration ImmutableTableProperties = new DbTableConfiguration(
            EntityTestNames.Member, new TestCatalog(), ImmutableColumnProperties, new int[] { 0 }, new string[] { "TeamParent", "BackupTeamParent" }, false);

        public MemberMeta()
            : base(ImmutableTableProperties, null, false)
        {
        }

        public MemberMeta(string alias)
            : base(ImmutableTableProperties, alias, false)
        {
        }

        public MemberMeta(string alias, bool setPrefixedColumnAliases)
            : base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
        {
        }

        protected override DbRelation[] CreateForeignKeys()
        {
            TeamMeta team = new TeamMeta();
            TeamMeta backupTeam = new TeamMeta();
            // Each relation gets its own TeamMeta instance. The order puts FK_TeamId at index 0
            // and FK_BackupTeamId at index 1.
            return new DbRelation[]
            {
                new DbRelation(team, team.TeamId, this, TeamId),
                new DbRelation(backupTeam, backupTeam.TeamId, this, BackupTeamId)
            };
        }

        public override IEntity NewEntity()
        {
            // The entity is bound to this instance, alias included, so Table returns it.
            return new MemberEntity(this);
        }

        /// <summary>
        /// The reader creates entities through MemberEntity.NewEntity.
        /// </summary>
        public override IObjectReader NewEntityReader()
        {
            // MemberEntity.NewEntity casts directly, so the reader must convert values to the
            // column types first, as EntityRuleTests shows with long and decimal input.
            return new EntityReader<MemberEntity>(MemberEntity.NewEntity);
        }

        public override IDbTable Clone(string cloneAlias)
        {
            // A clone keeps the static configuration and only takes the new alias.
            return new MemberMeta(cloneAlias);
        }

        public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
        {
            return new MemberMeta(cloneAlias, setPrefixedAliases);
        }

        public IDbColumn MemberId
        {
            get { return Columns[0]; }
        }

        public IDbColumn TeamId
        {
            get { return Columns[1]; }
        }

        public IDbColumn BackupTeamId
        {
            get { return Columns[2]; }
        }

        public IDbColumn Name
        {
            get { return Columns[3]; }
        }

        public IDbColumn Status
        {
            get { return Columns[4]; }
        }

        public DbRelation FK_TeamId
        {
            get { return ForeignKeys[0]; }
        }

        public DbRelation FK_BackupTeamId
        {
            get { return ForeignKeys[1]; }
        }
    }
}
