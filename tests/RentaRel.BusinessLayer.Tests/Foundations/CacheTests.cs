/*
 * Exercises GlobalCache and UserCache. The first test stores items under unique keys, categories
 * and actors, then checks that removing by key, by category and flushing each affect only their
 * own entries. The second checks that a zero expiration is refused and that an item with a
 * one-minute expiration is gone after a minute.
 */
using System;
using System.Threading;
using Xunit;

namespace RentaRel.BusinessLayer.Tests.Foundations
{
    /// <summary>
    /// The global and per-user caches on the Enterprise Library caching stand-in: set, get, remove, remove a
    /// category, flush and expiry.
    /// </summary>
    public class CacheTests
    {
        [Fact]
        public void GlobalAndUserCachesKeepRemoveAndFlushItemsByKeyCategoryAndActor()
        {
            // A fresh Guid key keeps these entries apart from anything other tests left in the
            // shared caches.
            string key = Guid.NewGuid().ToString("N");
            IActor ann = new Actor(1, "ann"), bob = new Actor(2, "bob");

            GlobalCache.SetData(key + "a", "A", "orders");
            // This item is in two categories, so removing either one should remove it.
            GlobalCache.SetData(key + "b", "B", "orders", "products");
            GlobalCache.SetData(key + "c", "C");
            UserCache.SetData(ann, key, "ann's");
            Assert.Equal("A", GlobalCache.GetData(key + "a"));
            Assert.Equal("ann's", UserCache.GetData(ann, key));
            Assert.False(UserCache.Contains(bob, key));
            // The user entry was stored under the bare key, yet the global cache must not contain
            // it; the two caches hold separate key spaces.
            Assert.False(GlobalCache.Contains(key));

            // Only "b" is in "products", so "a", which is only in "orders", must survive.
            GlobalCache.RemoveCategory("products");
            Assert.False(GlobalCache.Contains(key + "b"));
            Assert.True(GlobalCache.Contains(key + "a"));
            GlobalCache.Remove(key + "a");
            Assert.Null(GlobalCache.GetData(key + "a"));

            // Flushing ann's cache must leave the global "c" entry in place.
            UserCache.Flush(ann);
            Assert.Null(UserCache.GetData(ann, key));
            Assert.True(GlobalCache.Contains(key + "c"));
            GlobalCache.Flush();
            Assert.False(GlobalCache.Contains(key + "c"));
        }

        [Fact]
        public void AnItemExpiresAfterItsAbsoluteExpirationAndGlobalExpirationsMayNotBeShorterThanAMinute()
        {
            string key = Guid.NewGuid().ToString("N");
            // A zero expiration is rejected, as the test name states global expirations may not be
            // shorter than a minute.
            Assert.Throws<ArgumentException>(() => GlobalCache.SetData(key, "x", 0, false));
            GlobalCache.SetData(key, "x", 1, false);
            Assert.True(GlobalCache.Contains(key));
            // Waits one second past the one-minute expiration so the item must have expired.
            Thread.Sleep(TimeSpan.FromSeconds(61));
            Assert.False(GlobalCache.Contains(key));
        }
    }
}
