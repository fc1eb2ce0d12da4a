/*
 * Describes the rr_aop_gadget table: four columns, a key, and a catalog, all held in static
 * configuration shared by every instance and clone. The static constructor creates the table if it
 * is missing before the first instance is built. Clones differ only in alias. NewEntity and
 * NewEntityReader produce GadgetEntity, whose value slots follow the same column order.
 */
using System;
using System.Data;
using RentaRel.BusinessLayer.Tests;
using RentaRel.Core;

namespace RentaRel.BusinessLayer.Aspects.Tests.Gadgets
{
    /// <summary>
    /// Test data: metadata of the table rr_aop_gadget, in the pattern of 017's generated Meta classes; Version is the
    /// change tracking column.
    /// </summary>
    [Serializable]
    public sealed class GadgetMeta : SealedDbTable
    {
        public const string GadgetTableName = "rr_aop_gadget";

        /// <summary>
        /// Column order here fixes the indexes used by GadgetEntity's slots and by the column
        /// properties at the end. Name's length of 40 matches the varchar(40) in the CREATE TABLE
        /// below.
        /// </summary>
        private static readonly DbColumnConfiguration[] ImmutableColumnProperties = new DbColumnConfiguration[]
        {
            new DbColumnConfiguration("GadgetId", DbType.Int32, typeof(int), false, 0, true, null, 0, true, false, false, "GadgetId", int.MinValue, int.MaxValue, false, null),
            new DbColumnConfiguration("Name", DbType.String, typeof(string), false, 1, false, null, 40, false, false, false, "Name", null, null, false, null),
            new DbColumnConfiguration("Version", DbType.Int32, typeof(int), false, 2, false, null, 0, false, false, false, "Version", int.MinValue, int.MaxValue, false, null),
            new DbColumnConfiguration("Status", DbType.Int16, typeof(short), false, 3, false, null, 0, false, false, false, "Status", short.MinValue, short.MaxValue, false, null)
        };

        /// <summary>
        /// The TestDb catalog is what Gadget's _ConnectionProvider asks for connections. The int
        /// array names column 0, GadgetId, as the key that GadgetEntity.GetPrimaryKeyValue returns.
        /// </summary>
        private static readonly DbTableConfiguration ImmutableTableProperties = new DbTableConfiguration(
            GadgetTableName, new TestDb(), ImmutableColumnProperties, new int[] { 0 }, new string[0], false);

        static GadgetMeta()
        {
            // IF NOT EXISTS makes repeated runs harmless. The serial key lets the database assign
            // GadgetId on insert.
            TestDb.Execute("CREATE TABLE IF NOT EXISTS rr_aop_gadget (\"GadgetId\" serial PRIMARY KEY, \"Name\" varchar(40) NOT NULL, "
                + "\"Version\" integer NOT NULL, \"Status\" smallint NOT NULL)");
        }

        public GadgetMeta()
            : base(ImmutableTableProperties, null, false)
        {
        }

        /// <summary>
        /// Aliased tables built by Clone come through here, with the same static configuration.
        /// </summary>
        public GadgetMeta(string alias, bool setPrefixedColumnAliases)
            : base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
        {
        }

        protected override DbRelation[] CreateForeignKeys()
        {
            // With no relations, GadgetEntity's GetParent and SetParent throw and
            // Gadget.EnsureParents has nothing to do.
            return new DbRelation[0];
        }

        public override IEntity NewEntity()
        {
            return new GadgetEntity(this);
        }

        public override IObjectReader NewEntityReader()
        {
            return new EntityReader<GadgetEntity>();
        }

        public override IDbTable Clone(string cloneAlias)
        {
            // Clones made by this overload never use prefixed column aliases.
            return new GadgetMeta(cloneAlias, false);
        }

        public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
        {
            return new GadgetMeta(cloneAlias, setPrefixedAliases);
        }

        /// <summary>
        /// Indexes 0 to 3 follow the order of ImmutableColumnProperties.
        /// </summary>
        public IDbColumn GadgetId { get { return Columns[0]; } }
        public IDbColumn Name { get { return Columns[1]; } }
        public IDbColumn Version { get { return Columns[2]; } }
        public IDbColumn Status { get { return Columns[3]; } }
    }
}
