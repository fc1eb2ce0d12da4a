// Stand-in for Enterprise Library's Caching CacheManager, done on System.Runtime.Caching.MemoryCache. Expirations go to
// the item's CacheItemPolicy, so MemoryCache sweeps them out on its timer; GetData checks them itself as well, so an
// expired item is never returned. Refresh actions are called on the thread that removes the item (the caller of
// Remove, Flush or Add, or MemoryCache's timer), and an exception from one is reported to System.Diagnostics.Trace.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Caching;
using Microsoft.Practices.EnterpriseLibrary.Caching.Expirations;

namespace Microsoft.Practices.EnterpriseLibrary.Caching
{
    internal sealed class CacheManager : ICacheManager
    {
        private readonly MemoryCache cache;

        public CacheManager(string name)
        {
            cache = new MemoryCache(name);
        }

        public int Count
        {
            get { return (int)cache.GetCount(); }
        }

        public void Add(string key, object value, CacheItemPriority scavengingPriority, ICacheItemRefreshAction refreshAction, params ICacheItemExpiration[] expirations)
        {
            CacheItemPolicy policy = new CacheItemPolicy();
            foreach (ICacheItemExpiration expiration in expirations)
            {
                // MemoryCache takes one kind per item; with both, the sliding one is checked by GetData only.
                if (expiration is AbsoluteTime)
                    policy.AbsoluteExpiration = ((AbsoluteTime)expiration).AbsoluteExpirationTime;
                else if (expiration is SlidingTime && policy.AbsoluteExpiration == ObjectCache.InfiniteAbsoluteExpiration)
                    policy.SlidingExpiration = ((SlidingTime)expiration).ItemSlidingExpiration;
            }
            policy.RemovedCallback = OnRemoved;
            cache.Set(key, new Item(value, refreshAction, expirations), policy);
        }

        public object GetData(string key)
        {
            Item item = (Item)cache.Get(key);
            if (item == null)
                return null;
            foreach (ICacheItemExpiration expiration in item.Expirations)
            {
                if (expiration.HasExpired())
                {
                    item.ExpiredOnRead = true;
                    cache.Remove(key);
                    return null;
                }
            }
            foreach (ICacheItemExpiration expiration in item.Expirations)
                expiration.Notify();
            return item.Value;
        }

        public void Remove(string key)
        {
            cache.Remove(key);
        }

        public void Flush()
        {
            List<string> keys = new List<string>();
            foreach (KeyValuePair<string, object> pair in cache)
                keys.Add(pair.Key);
            foreach (string key in keys)
                cache.Remove(key);
        }

        private static void OnRemoved(CacheEntryRemovedArguments arguments)
        {
            Item item = (Item)arguments.CacheItem.Value;
            if (item.RefreshAction == null)
                return;
            CacheItemRemovedReason reason = item.ExpiredOnRead ? CacheItemRemovedReason.Expired : Map(arguments.RemovedReason);
            try
            {
                item.RefreshAction.Refresh(arguments.CacheItem.Key, item.Value, reason);
            }
            catch (Exception error)
            {
                Trace.TraceError("Cache refresh action for '{0}' failed: {1}", arguments.CacheItem.Key, error);
            }
        }

        private static CacheItemRemovedReason Map(CacheEntryRemovedReason reason)
        {
            switch (reason)
            {
                case CacheEntryRemovedReason.Removed: return CacheItemRemovedReason.Removed;
                case CacheEntryRemovedReason.Expired: return CacheItemRemovedReason.Expired;
                case CacheEntryRemovedReason.Evicted: return CacheItemRemovedReason.Scavenged;
                default: return CacheItemRemovedReason.Unknown;
            }
        }

        /// <summary>
        /// What the MemoryCache holds under a key: the value (which may be null) and what Add was given with it.
        /// </summary>
        private sealed class Item
        {
            public Item(object value, ICacheItemRefreshAction refreshAction, ICacheItemExpiration[] expirations)
            {
                Value = value;
                RefreshAction = refreshAction;
                Expirations = expirations;
            }

            public object Value { get; }
            public ICacheItemRefreshAction RefreshAction { get; }
            public ICacheItemExpiration[] Expirations { get; }
            public bool ExpiredOnRead { get; set; }
        }
    }
}
