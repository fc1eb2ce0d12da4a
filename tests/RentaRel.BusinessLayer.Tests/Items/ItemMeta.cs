/*
 * Describes the rr_bl_item table to the framework: its name, catalog, the configuration of its
 * nine columns, and a CREATE TABLE statement that the static constructor runs before the type is
 * first used. Column accessors and NewEntity tie the metadata to ItemEntity, whose value array
 * uses the same column order. The Clone overloads build aliased copies over the same shared
 * configuration.
 */
using System;
using System.Data;
using RentaRel.Core;

namespace RentaRel.BusinessLayer.Tests.Items
{
    /// <summary>
    /// Test data: metadata of the table rr_bl_item, in the pattern of 017's generated Meta classes. Version is the
    /// change tracking column; OwnerId, UnitId, TeamId and OrganizationId carry row-level security.
    /// </summary>
    [Serializable]
    public sealed class ItemMeta : SealedDbTable
    {
        public const string ItemTableName = "rr_bl_item";

        /// <summary>
        /// IF NOT EXISTS keeps the statement harmless when the table already exists from an earlier
        /// run.
        /// </summary>
        public const string CreateTableSql = "CREATE TABLE IF NOT EXISTS rr_bl_item (\"ItemId\" serial PRIMARY KEY, \"Name\" varchar(30) NOT NULL, "
            + "\"Quantity\" integer, \"OwnerId\" integer, \"UnitId\" integer, \"TeamId\" integer, \"OrganizationId\" integer, "
            + "\"Version\" integer NOT NULL, \"Status\" smallint NOT NULL)";

        /// <summary>
        /// The entries are in the same order as the CREATE TABLE columns and ItemEntity's value
        /// indexes; all ItemMeta instances share this array.
        /// </summary>
        private static readonly DbColumnConfiguration[] ImmutableColumnProperties = new DbColumnConfiguration[]
        {
            new DbColumnConfiguration("ItemId", DbType.Int32, typeof(int), false, 0, true, null, 0, true, false, false, "ItemId", int.MinValue, int.MaxValue, false, null),
            new DbColumnConfiguration("Name", DbType.String, typeof(string), false, 1, false, null, 30, false, false, false, "Name", null, null, false, null),
            new DbColumnConfiguration("Quantity", DbType.Int32, typeof(int), true, 2, false, null, 0, false, false, false, "Quantity", 0, 1000, false, null),
            new DbColumnConfiguration("OwnerId", DbType.Int32, typeof(int), true, 3, false, null, 0, false, false, false, "OwnerId", int.MinValue, int.MaxValue, false, null),
            new DbColumnConfiguration("UnitId", DbType.Int32, typeof(int), true, 4, false, null, 0, false, false, false, "UnitId", int.MinValue, int.MaxValue, false, null),
            new DbColumnConfiguration("TeamId", DbType.Int32, typeof(int), true, 5, false, null, 0, false, false, false, "TeamId", int.MinValue, int.MaxValue, false, null),
            new DbColumnConfiguration("OrganizationId", DbType.Int32, typeof(int), true, 6, false, null, 0, false, false, false, "OrganizationId", int.MinValue, int.MaxValue, false, null),
            new DbColumnConfiguration("Version", DbType.Int32, typeof(int), false, 7, false, null, 0, false, false, false, "Version", int.MinValue, int.MaxValue, false, null),
            new DbColumnConfiguration("Status", DbType.Int16, typeof(short), false, 8, false, null, 0, false, false, false, "Status", short.MinValue, short.MaxValue, false, null)
        };

        private static readonly DbTableConfiguration ImmutableTableProperties = new DbTableConfiguration(
            ItemTableName, new TestDb(), ImmutableColumnProperties, new int[] { 0 }, new string[0], false);

        static ItemMeta()
        {
            // Runs once per application domain, before the first ItemMeta is created, so any test
            // that uses the metadata finds the table.
            TestDb.Execute(CreateTableSql);
        }

        public ItemMeta()
            : base(ImmutableTableProperties, null, false)
        {
        }

        public ItemMeta(string alias, bool setPrefixedColumnAliases)
            : base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
        {
        }

        protected override DbRelation[] CreateForeignKeys()
        {
            return new DbRelation[0];
        }

        public override IEntity NewEntity()
        {
            // The entity is bound to this instance, so an aliased clone produces entities that
            // carry that alias.
            return new ItemEntity(this);
        }

        public override IObjectReader NewEntityReader()
        {
            return new EntityReader<ItemEntity>();
        }

        public override IDbTable Clone(string cloneAlias)
        {
            // Aliased copies share the static configuration; only the alias and the column-prefix
            // setting differ.
            return new ItemMeta(cloneAlias, false);
        }

        public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
        {
            return new ItemMeta(cloneAlias, setPrefixedAliases);
        }

        /// <summary>
        /// Indexes into Columns must match the configuration order above and ItemEntity's value
        /// indexes.
        /// </summary>
        public IDbColumn ItemId { get { return Columns[0]; } }
        public IDbColumn Name { get { return Columns[1]; } }
        public IDbColumn Quantity { get { return Columns[2]; } }
        public IDbColumn OwnerId { get { return Columns[3]; } }
        public IDbColumn UnitId { get { return Columns[4]; } }
        public IDbColumn TeamId { get { return Columns[5]; } }
        public IDbColumn OrganizationId { get { return Columns[6]; } }
        public IDbColumn Version { get { return Columns[7]; } }
        public IDbColumn Status { get { return Columns[8]; } }
    }
}
