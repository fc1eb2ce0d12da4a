/*
 * Exercises OrmUtil against saved Items, reading rows back with FetchEntity, which throws
 * InvalidOperationException when a row is gone. OwnedItem and OwnerRelation give Item a parent
 * relation to itself through OwnerId, for EnsureParents and for the link updates. Each test saves
 * its own uniquely named items and deletes them in a finally block. The transaction test shows
 * that the flag returned by RequestTransaction decides which caller commits.
 */
using System;
using System.Linq;
using RentaRel.BusinessLayer.Tests.Items;
using RentaRel.Core;
using Xunit;

namespace RentaRel.BusinessLayer.Tests.BusinessObjects
{
    /// <summary>
    /// OrmUtil on PostgreSQL with the tests' Item (FetchEntity reads the rows back throughout): fetching parents,
    /// field constraints as broken rules, changed properties, the updates of rows removed from a collection, and local
    /// transactions.
    /// </summary>
    public class OrmUtilTests
    {
        /// <summary>An item whose owner (OwnerId, a key of another item) can be kept as a parent.</summary>
        [Serializable]
        private class OwnedItem : ItemEntity
        {
            /// <summary>
            /// Keeps any parent in this field, whatever relation is passed, so the tests can
            /// inspect and preset it.
            /// </summary>
            public IEntity Owner;
            public override IEntity GetParent(DbRelation foreignKey) { return Owner; }
            public override void SetParent(DbRelation foreignKey, IEntity entity) { Owner = entity; }
        }

        private static DbRelation OwnerRelation(ItemMeta child)
        {
            // The alias tells the parent table apart from the child table, since both are
            // ItemMeta.
            ItemMeta owner = new ItemMeta("owner", false);
            // The parent key is ItemId and the child's foreign key is OwnerId.
            return new DbRelation(owner, owner.ItemId, child, child.OwnerId);
        }

        [Fact]
        public void EnsureParentsFetchesOnlyParentsThatAreReferencedAndNotLoaded()
        {
            Item owner = BusinessObjectTestData.SaveNewItem();
            try
            {
                OwnedItem child = new OwnedItem { OwnerId = owner.ItemId };
                DbRelation relation = OwnerRelation(child.Table);
                // OwnerId is set and Owner is null, so the parent is read from the database.
                OrmUtil.EnsureParents(child, relation);
                Assert.Equal(owner.Name, ((ItemEntity)child.Owner).Name);

                ItemEntity loaded = new ItemEntity { Name = "kept" };
                child.Owner = loaded;
                // An already loaded parent is kept. Its name "kept" differs from the row, which
                // shows it was not fetched again.
                OrmUtil.EnsureParents(child, relation);
                Assert.Same(loaded, child.Owner);

                OwnedItem orphan = new OwnedItem();
                // With no OwnerId, nothing is fetched and Owner stays null.
                OrmUtil.EnsureParents(orphan, OwnerRelation(orphan.Table));
                Assert.Null(orphan.Owner);
            }
            finally { BusinessObjectTestData.DeleteItems(owner.ItemId); }
        }

        /// <summary>
        /// Cases in order: a valid item, a null name, a 31-character name over the column's maximum
        /// length, and quantities 1001 and -1 on either side of the allowed range.
        /// </summary>
        [Theory]
        [InlineData("ok", 5, null, null)]
        [InlineData(null, 5, "Name", "NullNotAllowed")]
        [InlineData("0123456789012345678901234567890", 5, "Name", "MaxLengthExceeded")]
        [InlineData("ok", 1001, "Quantity", "ValueOutOfRange")]
        [InlineData("ok", -1, "Quantity", "ValueOutOfRange")]
        public void CheckFieldConstraintsTurnsFieldErrorsIntoBrokenRules(string name, int quantity, string field, string errorCode)
        {
            Item item = new ItemFactory().NewBusinessObject(null, null);
            item.Name = name;
            item.Quantity = quantity;

            BusinessRuleCollection rules = OrmUtil.CheckFieldConstraints(item, OrmUtil.CheckFieldConstraintsFlags.Default).GetBrokenRules();

            if (field == null)
            {
                Assert.False(rules.HasBrokenRules);
                return;
            }
            BusinessRule rule = Assert.Single(rules);
            // Codes are the table name plus "_FieldError_" plus the error, for example
            // rr_bl_item_FieldError_NullNotAllowed.
            Assert.Equal("rr_bl_item_FieldError_" + errorCode, rule.ErrorCode);
            Assert.Equal(new[] { field }, rule.AffectedFields);
            Assert.Contains(field, rule.Description);
        }

        [Fact]
        public void GetChangedPropertyNamesListsEditedPropertiesButNotTheKey()
        {
            ItemEntity oldData = new ItemEntity { ItemId = 1, Name = "a", Quantity = 1, Version = 1, Status = 1 };
            ItemEntity newData = new ItemEntity { ItemId = 2, Name = "b", Quantity = 1, Version = 2, Status = 1 };

            // ItemId differs (1 versus 2) but is the key and is left out. Name a to b and Version
            // 1 to 2 are listed. Quantity and Status are equal.
            Assert.Equal(new[] { "Name", "Version" }, OrmUtil.GetChangedPropertyNames(oldData, newData));
        }

        [Fact]
        public void RowsRemovedFromACollectionAreDeactivatedOrDeleted()
        {
            Item a = BusinessObjectTestData.SaveNewItem(), b = BusinessObjectTestData.SaveNewItem(), c = BusinessObjectTestData.SaveNewItem();
            try
            {
                ItemMeta meta = new ItemMeta();
                // The old keys cover a, b and c, while the current collection holds only b.
                string[] oldKeys = PrimaryKeySerializer.Serialize(meta, new[] { a, b, c });
                EntityCollection current = new EntityCollection(meta);
                current.Add(b);
                using (IConnectionProvider conn = new TestDb().CreateConnectionProvider())
                {
                    // Rows whose keys are in the old list but not the current collection get
                    // Status 0. So a and c become 0 and b stays 1.
                    OrmUtil.UpdateEntitiesWithCompositePkRemovedFromCollection(conn, current, oldKeys, meta.Status, (short)0);
                    Assert.Equal(new short[] { 0, 1, 0 }, new[] { a, b, c }.Select(i => OrmUtil.FetchEntity<ItemEntity>(i.ItemId).Status));

                    // The same comparison now deletes a and c, and reading them back throws.
                    OrmUtil.DeleteEntitiesWithCompositePkRemovedFromCollection(conn, current, oldKeys);
                    Assert.Throws<InvalidOperationException>(() => OrmUtil.FetchEntity<ItemEntity>(a.ItemId));
                    Assert.Throws<InvalidOperationException>(() => OrmUtil.FetchEntity<ItemEntity>(c.ItemId));
                    Assert.Equal(b.Name, OrmUtil.FetchEntity<ItemEntity>(b.ItemId).Name);
                }
            }
            finally { BusinessObjectTestData.DeleteItems(a.ItemId, b.ItemId, c.ItemId); }
        }

        [Fact]
        public void LinksToEntitiesRemovedFromACollectionAreDeactivatedWithinTheParentFilter()
        {
            Item kept = BusinessObjectTestData.SaveNewItem(), removed = BusinessObjectTestData.SaveNewItem();
            Item[] links = { BusinessObjectTestData.SaveNewItem(), BusinessObjectTestData.SaveNewItem(), BusinessObjectTestData.SaveNewItem() };
            // Next's upper bound is exclusive, so unit is at most int.MaxValue minus 1 and unit +
            // 1 cannot overflow. The random value keeps this test's links apart from other rows'
            // units.
            int unit = new Random().Next(100000, int.MaxValue);
            try
            {
                for (int i = 0; i < links.Length; i++)
                {
                    links[i].OwnerId = (i == 0) ? kept.ItemId : removed.ItemId;
                    // Link 0 points to kept in unit, link 1 to removed in unit, and link 2 to
                    // removed in unit + 1.
                    links[i].UnitId = (i == 2) ? unit + 1 : unit;
                    links[i].Save(SuperUser.Instance, false);
                }
                ItemMeta meta = new ItemMeta();
                EntityCollection current = new EntityCollection(meta);
                current.Add(kept);
                using (IConnectionProvider conn = new TestDb().CreateConnectionProvider())
                    OrmUtil.UpdateLinksToEntitiesRemovedFromCollection(conn, meta.UnitId, unit, current, new[] { kept.ItemId, removed.ItemId },
                        OwnerRelation(meta), meta.Status, (short)0);

                // Only the link of the same unit to the removed item is deactivated.
                Assert.Equal(new short[] { 1, 0, 1 }, links.Select(i => OrmUtil.FetchEntity<ItemEntity>(i.ItemId).Status));
            }
            finally { BusinessObjectTestData.DeleteItems(links.Select(i => i.ItemId).Concat(new[] { kept.ItemId, removed.ItemId }).ToArray()); }
        }

        [Fact]
        public void OnlyTheOwnerOfATransactionOrConnectionCommitsOrClosesIt()
        {
            ItemEntity entity = new ItemEntity { Name = BusinessObjectTestData.UniqueName(), Version = 1, Status = 1 };
            using (IConnectionProvider conn = new TestDb().CreateConnectionProvider())
            {
                try
                {
                    // The first request begins a transaction and returns true. The second finds
                    // one pending and returns false, so only the first caller owns it.
                    bool isLocal = OrmUtil.RequestTransaction(conn);
                    bool isNested = OrmUtil.RequestTransaction(conn);
                    Assert.True(isLocal);
                    Assert.False(isNested);
                    DAL.GetDao(entity, conn).Save();

                    // A false flag commits nothing. The transaction stays pending, and the
                    // uncommitted row is not visible to FetchEntity, which reads through another
                    // connection.
                    OrmUtil.CommitTransactionIfLocal(conn, isNested);
                    Assert.True(conn.IsTransactionPending);
                    Assert.Throws<InvalidOperationException>(() => OrmUtil.FetchEntity<ItemEntity>(entity.ItemId));

                    // The owner's flag commits, so the row becomes visible.
                    OrmUtil.CommitTransactionIfLocal(conn, isLocal);
                    Assert.False(conn.IsTransactionPending);
                    Assert.Equal(entity.Name, OrmUtil.FetchEntity<ItemEntity>(entity.ItemId).Name);

                    // Closing follows the same rule: only a true flag closes the connection.
                    OrmUtil.CloseConnectionIfLocal(conn, false);
                    Assert.True(conn.IsOpen);
                    OrmUtil.CloseConnectionIfLocal(conn, true);
                    Assert.False(conn.IsOpen);
                }
                finally { BusinessObjectTestData.DeleteItems(entity.ItemId); }
            }
        }
    }
}
