using System;
using RentaRel.BusinessLayer.Tests.Items;
using Xunit;

namespace RentaRel.BusinessLayer.Tests.BusinessObjects
{
    /// <summary>
    /// EntityCache on PostgreSQL with the tests' Item: a second read of a key comes from the global cache as a copy, for
    /// an actor that may read it, and the table name's cache category evicts it. A save alone does not: in the framework only an explicit
    /// GlobalCache.RemoveCategory (or the [InvalidatesCache] aspect of 014, which calls it) evicts cached objects.
    /// </summary>
    public class EntityCacheTests
    {
        /// <summary>The item with the public constructor that EntityCache.GetObject requires (new()).</summary>
        [Serializable]
        public class CachedItem : Item
        {
        }

        [Fact]
        public void ASecondReadComesFromTheCacheUntilTheTableCategoryIsRemoved()
        {
            Item item = BusinessObjectTestData.SaveNewItem();
            string oldName = item.Name;
            // The item has no organisation, as has an actor whose organisation is not set.
            IActor reader = TestActors.WithPermissions(7003, ItemPermissions.Read, ItemPermissions.ReadAll);
            try
            {
                CachedItem first = EntityCache.GetObject<CachedItem>(reader, DataAccessScope.EntityOnly, item.ItemId);
                Assert.Equal(oldName, EntityCache.GetEntity<ItemEntity>(item.ItemId).Name);
                // The cached copy is not handed to an actor without the read permission.
                BrokenRuleException refused = Assert.Throws<BrokenRuleException>(() =>
                    EntityCache.GetObject<CachedItem>(TestActors.WithPermissions(7002), DataAccessScope.EntityOnly, item.ItemId));
                Assert.Equal("Item_Read", Assert.Single(refused.BrokenRules).ErrorCode);

                first.Name = BusinessObjectTestData.UniqueName();
                first.Save(SuperUser.Instance, false);

                CachedItem second = EntityCache.GetObject<CachedItem>(reader, DataAccessScope.EntityOnly, item.ItemId);
                Assert.NotSame(first, second);
                Assert.Equal(oldName, second.Name);
                Assert.Equal(oldName, EntityCache.GetEntity<ItemEntity>(item.ItemId).Name);

                GlobalCache.RemoveCategory(ItemMeta.ItemTableName);
                Assert.Equal(first.Name, EntityCache.GetObject<CachedItem>(reader, DataAccessScope.EntityOnly, item.ItemId).Name);
                Assert.Equal(first.Name, EntityCache.GetEntity<ItemEntity>(item.ItemId).Name);
            }
            finally { BusinessObjectTestData.DeleteItems(item.ItemId); }
        }
    }
}
