/*
 * Builds CATEGORY's metadata from one static configuration: ID is the key and NAME has a text
 * length of 50. Because its relation array is empty, ForeignKeys stays empty, and CATEGORY appears
 * only as the parent side of PRODUCT's relation.
 */
using System;
using System.Data;
using RentaRel.Core;

namespace RentaRel.Core.Tests.Metadata
{
    /// <summary>
    /// Test data: the parent table CATEGORY (ID, NAME), in the pattern of the generated Meta classes.
    /// </summary>
    [Serializable]
    public sealed class CategoryMeta : SealedDbTable
    {
        private static readonly DbTableConfiguration ImmutableTableProperties = new DbTableConfiguration(
            "CATEGORY",
            new TestCatalog(),
            new DbColumnConfiguration[]
            {
                new DbColumnConfiguration("ID", DbType.Int32, typeof(int), false, 0, true, null, 0, true, false, false, "Id", int.MinValue, int.MaxValue, false, null),
                new DbColumnConfiguration("NAME", DbType.String, typeof(string), false, 1, false, null, 50, false, false, true, "Name", null, null, false, null)
            },
            new int[] { 0 },
            new string[0],
            new IDbRelationConfiguration[0],
            false,
            null);

        public CategoryMeta() : base(ImmutableTableProperties, null, false)
        {
        }

        public CategoryMeta(string alias) : base(ImmutableTableProperties, alias, false)
        {
        }

        public override IEntity NewEntity()
        {
            // No entity class belongs to this table, so neither an entity nor a reader is made.
            // The shown tests use it only for metadata and rendered SQL.
            return null;
        }

        public override IObjectReader NewEntityReader()
        {
            return null;
        }

        public override IDbTable Clone(string cloneAlias)
        {
            return new CategoryMeta(cloneAlias);
        }

        /// <summary>
        /// These indices follow the order of the column configuration array.
        /// </summary>
        public IDbColumn Id { get { return Columns[0]; } }

        public IDbColumn Name { get { return Columns[1]; } }
    }
}
