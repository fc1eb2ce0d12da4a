/*
 * Tests pessimistic locks through LockUtil and the lock table: acquiring, refusing, releasing,
 * killing, timing out, and the broken rules given for a locked Item. ConcurrencyTests covers
 * optimistic concurrency. It fetches or converts an item, lets another copy save a raised Version,
 * and checks that the older copy is no longer current. Each test deletes what it saved and kills
 * what it locked in finally blocks, so a failed assertion leaves no lock behind to block later
 * runs.
 */
using System;
using System.Resources;
using System.Threading;
using RentaRel.BusinessLayer.Tests.Items;
using Xunit;

namespace RentaRel.BusinessLayer.Tests.BusinessObjects
{
    /// <summary>
    /// Pessimistic locks through LockUtil and the default lock manager (the Lock table on PostgreSQL), and the
    /// broken rules LockUtil gives for a locked Item (whose descriptor turns locking on).
    /// </summary>
    public class LockUtilTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets these actors and a fresh
        /// unique object type. Lock keys therefore never collide between tests or runs.
        /// </summary>
        private readonly IActor owner = TestActors.WithPermissions(8001);
        private readonly IActor other = TestActors.WithPermissions(8002);
        private readonly string objectType = BusinessObjectTestData.UniqueName();

        internal static string Message(string key)
        {
            // Expected texts come from the same resource set the library uses, so they match
            // whatever culture it resolves. An unknown key yields null.
            return new ResourceManager("RentaRel.BusinessLayer.Messages", typeof(IActor).Assembly).GetString(key);
        }

        [Fact]
        public void ALockKeepsOtherActorsOutUntilItIsReleasedOrKilled()
        {
            try
            {
                // A lock is identified by object type plus key values, here 1 and "a".
                Assert.True(LockUtil.AcquireLock(owner, objectType, 1, "a"));
                Assert.True(LockUtil.CanRead(owner, objectType, 1, "a") && LockUtil.CanWrite(owner, objectType, 1, "a"));
                Assert.False(LockUtil.CanRead(other, objectType, 1, "a") || LockUtil.CanWrite(other, objectType, 1, "a"));
                // Without a mode, a failed acquire returns false. With ExceptionOnLockFailure on
                // the next line, it throws instead.
                Assert.False(LockUtil.AcquireLock(other, objectType, 1, "a"));
                Assert.Throws<InvalidOperationException>(() => LockUtil.AcquireLock(other, LockMode.ExceptionOnLockFailure, null, objectType, 1, "a"));
                // A different key value, "b", is not covered by the lock on "a".
                Assert.True(LockUtil.CanWrite(other, objectType, 1, "b"));

                // Release by an actor that does not hold the lock leaves the lock in place.
                LockUtil.ReleaseLock(other, objectType, 1, "a");
                Assert.False(LockUtil.CanWrite(other, objectType, 1, "a"));
                LockUtil.ReleaseLock(owner, objectType, 1, "a");
                Assert.True(LockUtil.CanWrite(other, objectType, 1, "a"));

                Assert.True(LockUtil.AcquireLock(owner, objectType, 1, "a"));
                // KillLock takes no actor and removes the lock whoever holds it.
                LockUtil.KillLock(objectType, 1, "a");
                Assert.True(LockUtil.AcquireLock(other, objectType, 1, "a"));
            }
            finally { LockUtil.KillLock(objectType, 1, "a"); }
        }

        [Fact]
        public void ALockExpiresAfterItsTimeout()
        {
            try
            {
                // The lock lasts one second. The sleep below waits 1.5 seconds, half a second past
                // expiry.
                Assert.True(LockUtil.AcquireLock(owner, LockMode.UseLock, TimeSpan.FromSeconds(1), objectType, 2));
                Assert.False(LockUtil.CanWrite(other, objectType, 2));
                Thread.Sleep(1500);
                // After expiry the other actor acquires even in exception mode, and the owner then
                // loses its read access.
                Assert.True(LockUtil.AcquireLock(other, LockMode.ExceptionOnLockFailure, null, objectType, 2));
                Assert.False(LockUtil.CanRead(owner, objectType, 2));
            }
            finally { LockUtil.KillLock(objectType, 2); }
        }

        [Fact]
        public void ALockedItemBreaksTheReadAndWriteLockRulesOfOtherActors()
        {
            Item item = BusinessObjectTestData.SaveNewItem();
            try
            {
                // The lock uses the Item table name and ItemId as type and key, which is how
                // CheckReadLock and CheckWriteLock find the lock for an item.
                Assert.True(LockUtil.AcquireLock(owner, ItemMeta.ItemTableName, item.ItemId));
                Assert.False(LockUtil.CheckReadLock(owner, item).HasBrokenRules);
                Assert.False(LockUtil.CheckWriteLock(owner, item).HasBrokenRules);

                BusinessRule read = Assert.Single(LockUtil.CheckReadLock(other, item));
                BusinessRule write = Assert.Single(LockUtil.CheckWriteLock(other, item));
                // A read by another actor and a write by another actor break different rules, each
                // with its own message.
                Assert.Equal(Message("LockUtil_EntityIsLocked"), read.Description);
                Assert.Equal(Message("LockUtil_EntityIsExclusivelyLocked"), write.Description);
                // A new, never saved item breaks no write lock rule for the other actor while the
                // saved item is locked.
                Assert.False(LockUtil.CheckWriteLock(other, new ItemFactory().NewBusinessObject(null, null)).HasBrokenRules);
            }
            finally
            {
                // The lock is killed before the row is deleted, so neither is left behind.
                LockUtil.KillLock(ItemMeta.ItemTableName, item.ItemId);
                BusinessObjectTestData.DeleteItems(item.ItemId);
            }
        }
    }

    /// <summary>
    /// Optimistic concurrency with the tests' Item, whose Version is the change tracking property: an item read
    /// before another writer's save is no longer current, and LockUtil refuses it with a broken rule.
    /// </summary>
    public class ConcurrencyTests
    {
        private static Item Fetch(int id)
        {
            // Only the key is set. The fetch runs as the super user with checks off and must find
            // the row.
            Item item = new ItemFactory().NewBusinessObject(null, null);
            item.ItemId = id;
            Assert.True(item.Fetch(SuperUser.Instance, DataAccessScope.EntityOnly, false));
            return item;
        }

        [Fact]
        public void AnItemReadBeforeAnotherWritersSaveIsNotCurrent()
        {
            Item saved = BusinessObjectTestData.SaveNewItem();
            try
            {
                Item mine = Fetch(saved.ItemId);
                Assert.True(mine.IsCurrentVersion());

                Item theirs = Fetch(saved.ItemId);
                // The save writes the raised Version, which is the change tracking property. With
                // Version 1 saved, theirs stores 2 while mine still holds 1, so mine is no longer
                // current.
                theirs.Version = theirs.Version + 1;
                theirs.Save(SuperUser.Instance, false);

                Assert.False(mine.IsCurrentVersion());
                Assert.True(theirs.IsCurrentVersion());
                // A stale item makes the check throw with the resource message. The current one
                // passes without throwing.
                BrokenRuleException error = Assert.Throws<BrokenRuleException>(() => LockUtil.EnforceConcurrencyControl(mine));
                Assert.Equal(LockUtilTests.Message("LockUtil_EntityIsNotCurrent"), error.Message);
                LockUtil.EnforceConcurrencyControl(theirs);
            }
            finally { BusinessObjectTestData.DeleteItems(saved.ItemId); }
        }

        // FromExistingEntity sets the state through the virtual EntityState, so the converted item takes its snapshot.
        [Fact]
        public void AnItemConvertedFromAReadEntityKeepsItsSnapshot()
        {
            Item saved = BusinessObjectTestData.SaveNewItem();
            try
            {
                // Mine is converted from the row as saved. The save below raises the stored
                // Version from 1 to 2, so mine's snapshot no longer matches.
                Item mine = new ItemFactory().ConvertToBusinessObject(null, OrmUtil.FetchEntity<ItemEntity>(saved.ItemId));
                saved.Version = saved.Version + 1;
                saved.Save(SuperUser.Instance, false);

                Assert.False(mine.IsCurrentVersion());
            }
            finally { BusinessObjectTestData.DeleteItems(saved.ItemId); }
        }
    }
}
