/*
 * Builds PRODUCT's metadata from one static configuration shared by all its constructors. That
 * configuration yields the relation to CATEGORY, exposed as FK_Categoryid, and the parent property
 * name CategoryParent. GetParentProperty combines the two into paths, so most metadata and SQL
 * tests use this table.
 */
using System;
using System.Data;
using RentaRel.Core;

namespace RentaRel.Core.Tests.Metadata
{
    /// <summary>
    /// Test data: the child table PRODUCT (ID, CATEGORYID, NAME), whose CATEGORYID references CATEGORY.
    /// </summary>
    [Serializable]
    public sealed class ProductMeta : SealedDbTable
    {
        /// <summary>
        /// Key index 0 makes ID the primary key. The relation joins CATEGORY's ID as parent to
        /// CATEGORYID as child. NAME's length 80 is what MaxLengthIfText reports.
        /// </summary>
        private static readonly DbTableConfiguration ImmutableTableProperties = new DbTableConfiguration(
            "PRODUCT",
            new TestCatalog(),
            new DbColumnConfiguration[]
            {
                new DbColumnConfiguration("ID", DbType.Int32, typeof(int), false, 0, true, null, 0, true, false, false, "Id", int.MinValue, int.MaxValue, false, null),
                new DbColumnConfiguration("CATEGORYID", DbType.Int32, typeof(int), true, 1, false, null, 0, false, true, false, "Categoryid", int.MinValue, int.MaxValue, false, null),
                new DbColumnConfiguration("NAME", DbType.String, typeof(string), false, 2, false, null, 80, false, false, false, "Name", null, null, false, null)
            },
            new int[] { 0 },
            new string[] { "CategoryParent" },
            new IDbRelationConfiguration[]
            {
                new DbRelationConfiguration<CategoryMeta, ProductMeta>(new string[] { "ID" }, new string[] { "CATEGORYID" })
            },
            false,
            null);

        /// <summary>
        /// With no alias, the table's alias is PRODUCT.
        /// </summary>
        public ProductMeta() : base(ImmutableTableProperties, null, false)
        {
        }

        public ProductMeta(string alias) : base(ImmutableTableProperties, alias, false)
        {
        }

        public ProductMeta(string alias, bool setPrefixedColumnAliases) : base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
        {
        }

        public override IEntity NewEntity()
        {
            return null;
        }

        public override IObjectReader NewEntityReader()
        {
            return null;
        }

        public override IDbTable Clone(string cloneAlias)
        {
            return new ProductMeta(cloneAlias);
        }

        public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
        {
            return new ProductMeta(cloneAlias, setPrefixedAliases);
        }

        public IDbColumn Id { get { return Columns[0]; } }

        public IDbColumn Categoryid { get { return Columns[1]; } }

        public IDbColumn Name { get { return Columns[2]; } }

        /// <summary>
        /// This is the only relation, at index 0.
        /// </summary>
        public DbRelation FK_Categoryid { get { return ForeignKeys[0]; } }

        /// <summary>
        /// Passes relation index 0, so a null column gives CategoryParent and NAME gives
        /// CategoryParent.Name.
        /// </summary>
        public string GetCategoryParentProperty(IDbColumn parentColumn)
        {
            return GetParentProperty(0, parentColumn);
        }
    }
}
