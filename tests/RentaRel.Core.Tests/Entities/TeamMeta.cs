/*
 * Gives the Team table one static configuration that all instances share; the constructors differ
 * only in alias and column alias prefixing. CreateForeignKeys yields no relations. NewEntity and
 * NewEntityReader tie the table to TeamEntity.
 */
using System;
using System.Data;
using RentaRel.Core;
using RentaRel.Core.Tests.Metadata;

namespace RentaRel.Core.Tests.Entities
{
    /// <summary>
    /// Test data: sealed metadata class of the parent table Team (TeamId auto-increment key, Name), in the pattern of
    /// 011's VAdmTeamMembershipMeta.
    /// </summary>
    [Serializable]
    public sealed class TeamMeta : SealedDbTable
    {
        /// <summary>
        /// This column order fixes the indices used by the TeamId and Name properties and by
        /// TeamEntity's object arrays.
        /// </summary>
        private static readonly DbColumnConfiguration[] ImmutableColumnProperties = new DbColumnConfiguration[]
        {
            new DbColumnConfiguration("TeamId", DbType.Int32, typeof(int), false, 0, true, null, 0, true, false, false, "TeamId", int.MinValue, int.MaxValue, false, null),
            new DbColumnConfiguration("Name", DbType.String, typeof(string), false, 1, false, null, 50, false, false, false, "Name", null, null, false, null)
        };

        /// <summary>
        /// Key index 0 makes TeamId the primary key, and the empty string array gives no parent
        /// entity properties.
        /// </summary>
        private static readonly DbTableConfiguration ImmutableTableProperties = new DbTableConfiguration(
            EntityTestNames.Team, new TestCatalog(), ImmutableColumnProperties, new int[] { 0 }, new string[0], false);

        public TeamMeta()
            : base(ImmutableTableProperties, null, false)
        {
        }

        public TeamMeta(string alias)
            : base(ImmutableTableProperties, alias, false)
        {
        }

        public TeamMeta(string alias, bool setPrefixedColumnAliases)
            : base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
        {
        }

        protected override DbRelation[] CreateForeignKeys()
        {
            return new DbRelation[0];
        }

        public override IEntity NewEntity()
        {
            // The entity is tied to this instance, alias included, rather than to a new TeamMeta.
            return new TeamEntity(this);
        }

        /// <summary>
        /// The reader fills entities created by NewEntity.
        /// </summary>
        public override IObjectReader NewEntityReader()
        {
            return new EntityReader<TeamEntity>();
        }

        public override IDbTable Clone(string cloneAlias)
        {
            // A clone is a new instance on the same static configuration; only the alias differs.
            return new TeamMeta(cloneAlias);
        }

        public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
        {
            return new TeamMeta(cloneAlias, setPrefixedAliases);
        }

        public IDbColumn TeamId
        {
            get { return Columns[0]; }
        }

        public IDbColumn Name
        {
            get { return Columns[1]; }
        }
    }
}
