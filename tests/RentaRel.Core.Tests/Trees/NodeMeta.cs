/*
 * Metadata for a self-referencing node table whose configuration is built once and shared by every
 * instance. The constructors differ only in alias and prefixed column aliases. Columns and the
 * single foreign key are exposed by index, and FK_Parentid is the relation the tree tests walk.
 */
using System;
using System.Data;
using RentaRel.Core;
using RentaRel.Core.Tests.Metadata;

namespace RentaRel.Core.Tests.Trees
{
    /// <summary>
    /// Test data: the self-referencing table of tree nodes (ID, PARENTID referencing ID, NAME, AMOUNT), named uniquely
    /// for the test process since several processes may share one PostgreSQL database.
    /// </summary>
    [Serializable]
    public sealed class NodeMeta : SealedDbTable
    {
        /// <summary>
        /// Computed once per process, so all NodeMeta instances, the created table and the expected
        /// SQL in the render tests share one name.
        /// </summary>
        public static readonly string TestTableName = "rr_node_" + Guid.NewGuid().ToString("N").Substring(0, 10);

        /// <summary>
        /// ID at index 0 is the key and is not auto-increment, so inserts supply it; the one
        /// relation joins parent ID to child PARENTID.
        /// </summary>
        private static readonly DbTableConfiguration ImmutableTableProperties = new DbTableConfiguration(
            TestTableName,
            new TestCatalog(),
            new DbColumnConfiguration[]
            {
                new DbColumnConfiguration("ID", DbType.Int32, typeof(int), false, 0, false, null, 0, true, false, false, "Id", int.MinValue, int.MaxValue, false, null),
                new DbColumnConfiguration("PARENTID", DbType.Int32, typeof(int), true, 1, false, null, 0, false, true, false, "Parentid", int.MinValue, int.MaxValue, false, null),
                new DbColumnConfiguration("NAME", DbType.String, typeof(string), false, 2, false, null, 40, false, false, false, "Name", null, null, false, null),
                new DbColumnConfiguration("AMOUNT", DbType.Int32, typeof(int), false, 3, false, null, 0, false, false, false, "Amount", int.MinValue, int.MaxValue, false, null)
            },
            new int[] { 0 },
            new string[] { "NodeParent" },
            new IDbRelationConfiguration[]
            {
                new DbRelationConfiguration<NodeMeta, NodeMeta>(new string[] { "ID" }, new string[] { "PARENTID" })
            },
            false,
            null);

        public NodeMeta() : base(ImmutableTableProperties, null, false)
        {
        }

        public NodeMeta(string alias) : base(ImmutableTableProperties, alias, false)
        {
        }

        public NodeMeta(string alias, bool setPrefixedColumnAliases) : base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
        {
        }

        public override IEntity NewEntity()
        {
            return new NodeEntity(this);
        }

        public override IObjectReader NewEntityReader()
        {
            return new EntityReader<NodeEntity>();
        }

        /// <summary>
        /// The one-argument Clone passes false for prefixed aliases.
        /// </summary>
        public override IDbTable Clone(string cloneAlias)
        {
            return new NodeMeta(cloneAlias);
        }

        public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
        {
            return new NodeMeta(cloneAlias, setPrefixedAliases);
        }

        /// <summary>
        /// Indices 0 to 3 follow the column order of the configuration.
        /// </summary>
        public IDbColumn Id { get { return Columns[0]; } }

        public IDbColumn Parentid { get { return Columns[1]; } }

        public IDbColumn Name { get { return Columns[2]; } }

        public IDbColumn Amount { get { return Columns[3]; } }

        /// <summary>The recursive relation: PARENTID references ID.</summary>
        public DbRelation FK_Parentid { get { return ForeignKeys[0]; } }
    }
}
