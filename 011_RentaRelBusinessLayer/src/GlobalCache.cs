/*
 * Provides a process-wide cache on top of an Enterprise Library cache manager. Every caller key
 * gets the prefix "GlobalCache_", and items can be tagged with category names so that a whole
 * group can be evicted at once. Two static maps keep the tags, one from category to item keys and
 * one from item key to its categories. SetData fills both maps through CategorizeItem, and
 * RemoveScavengedItemFromGlobalCategories, the refresh action attached to categorized items,
 * clears a key from both. Settings are read from appSettings in the static constructor, which runs
 * before any member is used.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Caching.Expirations;
using System.Configuration;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    public static class GlobalCache
    {
        static GlobalCache()
        {
            // Only SetData checks this flag. GetData, Remove and Flush still reach the cache
            // manager when caching is disabled.
            CachingDisabled = NumberParser.IsTrue(ConfigurationManager.AppSettings["RentaRel.BusinessLayer.GlobalCache.CachingDisabled"]);

            // Called with no name, CacheFactory returns the default cache manager from
            // configuration.
            cache = CacheFactory.GetCacheManager();
            int? defExp = NumberParser.ParseInt(ConfigurationManager.AppSettings["RentaRel.BusinessLayer.GlobalCache.DefaultAbsoluteExpirationInMinutes"]);
            // Missing or non-positive values keep the 500-minute default. For example, "0" or "-5"
            // leaves 500, while "30" gives 30.
            if (defExp.HasValue && defExp.Value > 0)
                defaultAbsoluteExpirationInMinutes = defExp.Value;
        }

        /// <summary>
        /// Static field initializers run before the static constructor body, so this 500 is already
        /// set when the configured value may replace it.
        /// </summary>
        private static int defaultAbsoluteExpirationInMinutes = 500;
        /// <summary>
        /// Gets or sets default absolute (from the moment when an item was added to global cache) expiration period. After this period data will be removed from cache.
        /// Expiration period may not be changed once an item is added to cache. The value of this property may be set in application configuration file 
        /// under application setting key "RentaRel.BusinessLayer.GlobalCache.DefaultAbsoluteExpirationInMinutes" to int value of minutes.
        /// Default value is 500 minutes.
        /// </summary>
        public static int DefaultAbsoluteExpirationInMinutes
        {
            get { return defaultAbsoluteExpirationInMinutes; }
            set 
            {

                // A new value affects only items added afterwards, because SetData fixes each
                // item's expiration when it adds the item.
                if (value < 1)
                    throw new ArgumentException("Default absolute expiration may not be less than 1 minute.", "value");

                defaultAbsoluteExpirationInMinutes = value;                
            }
        }

        private static ICacheManager cache;

        // *** Categories ***
        /// <summary>
        /// Can be set in order to disable any caching operations on global cache. To disable caching globally, set application setting key
        /// "RentaRel.BusinessLayer.GlobalCache.CachingDisabled" to "true" in application configuration file. Default is false.
        /// </summary>
        public static readonly bool CachingDisabled;

        /// <summary>
        /// Maps a category name to the full cache keys filed under it. Only the dictionary keys
        /// matter, since AssignItemToCategory stores null as every value.
        /// </summary>
        private static Dictionary<string, Dictionary<string, object>> categoriesAndItems = new Dictionary<string, Dictionary<string, object>>();
        /// <summary>
        /// Maps a full cache key to the categories it was filed under, so that
        /// RemoveCacheItemFromAllCategories can take the key out of each of them.
        /// </summary>
        private static Dictionary<string, string[]> itemsAndCategories = new Dictionary<string, string[]>();

        private static Dictionary<string, object> GetCategoryItems(string category)
        {
            Dictionary<string, object> items;
            // The lookup and the creation run under one lock, so each category gets a single dictionary.
            lock (categoriesAndItems)
            {
                if (!categoriesAndItems.TryGetValue(category, out items))
                {
                    items = new Dictionary<string, object>();
                    categoriesAndItems[category] = items;
                }
            }
            return items;
        }        

        private static void AssignItemToCategory(string category, string itemCacheKey)
        {
            Dictionary<string, object> categoryItems = GetCategoryItems(category);
            // ContainsKey is checked outside the lock. The indexer assignment inside it overwrites
            // rather than throws, so a repeated key does no harm.
            if (!categoryItems.ContainsKey(itemCacheKey))
            {
                lock (categoryItems)
                    categoryItems[itemCacheKey] = null;                    
            }
        }
        private static void RemoveItemFromCategory(string category, string itemCacheKey)
        {
            Dictionary<string, object> categoryItems = GetCategoryItems(category);
            if (categoryItems.Count > 0)
            {
                lock (categoryItems)
                    categoryItems.Remove(itemCacheKey);
            }
        }


        #region GlobalCache categorization, usage: internal
        internal static void CategorizeItem(string itemCacheKey, string[] globalCategories)
        {
            // An empty category array is ignored. Only the first categorization of a key is
            // recorded: a later SetData with other categories leaves the earlier list in
            // itemsAndCategories.
            if (globalCategories.Length > 0 && !itemsAndCategories.ContainsKey(itemCacheKey))
            {
                lock (itemsAndCategories)
                    itemsAndCategories[itemCacheKey] = globalCategories;
                foreach (string cat in globalCategories)
                    AssignItemToCategory(cat, itemCacheKey);
            }
        }

        // *** Category ***        
        private static string[] GetItemCategories(string itemCacheKey)
        {
            string[] itemCats;
            itemsAndCategories.TryGetValue(itemCacheKey, out itemCats);            
            return itemCats;
        }
        #endregion

        // *** Caching ***        
        public static void RemoveCategories(params string[] categories)
        {
            foreach (string cat in categories)
                RemoveCategory(cat);
        }

        [RemoteCallable]
        public static void RemoveCategory(string category)
        {
            // An unknown category returns early here, so no empty dictionary is created for it;
            // GetCategoryItems would otherwise create one.
            bool catKnown = categoriesAndItems.ContainsKey(category);
            if (!catKnown) return;

            Dictionary<string, object> catItems = GetCategoryItems(category);
            if (catItems == null || catItems.Count == 0) return;

            // The keys are copied under the lock, so the cache removals below run without holding
            // it.
            List<string> keys = new List<string>(catItems.Count);
            lock (catItems)
                foreach (KeyValuePair<string, object> kvp in catItems)
                    keys.Add(kvp.Key);
            // With more than five keys, the category dictionary is emptied here in one step. For
            // example, 8 keys are cleared at once, while 3 keys stay until
            // RemoveCacheItemFromAllCategories, called from the refresh action, takes each one
            // out.
            bool scavengeFromCategoryDictionary = catItems.Count > 5;
            if (scavengeFromCategoryDictionary)
                lock (catItems)
                    catItems.Clear();
            foreach (string cacheKey in keys)
                cache.Remove(cacheKey);
        }
        private static void RemoveCacheItemFromAllCategories(string itemCacheKey)
        {
            bool itemKnown = itemsAndCategories.ContainsKey(itemCacheKey); // okay lock free
            if (!itemKnown) return;

            // The categories are read before the key is dropped from itemsAndCategories, so the
            // loop below can still remove the key from each category dictionary.
            string[] itemCats = GetItemCategories(itemCacheKey);
            lock (itemsAndCategories)
                itemsAndCategories.Remove(itemCacheKey);

            if (itemCats != null && itemCats.Length > 0)
                foreach (string cat in itemCats)
                    RemoveItemFromCategory(cat, itemCacheKey);
        }

        private static string CreateKey(string key)
        {
            // A null or empty key throws. Any other key, for example "rates", becomes
            // "GlobalCache_rates".
            if (string.IsNullOrEmpty(key))
                throw new ArgumentException("Null reference or empty string is not a valid key value.", "key");      
            return "GlobalCache_" + key;
        }

        public static object GetData(string key)
        {
            return cache.GetData(CreateKey(key));
        }

        public static void SetData(string key, object value, params string[] globalCategories)
        {            
            SetData(key, value, defaultAbsoluteExpirationInMinutes, false, globalCategories);
        }

        public static void SetData(string key, object value, int minutes, bool sliding, params string[] globalCategories)
        {
            // When caching is disabled the call returns before minutes is validated, so an invalid
            // period raises no error.
            if (CachingDisabled) return;

            if (minutes < 1)
                throw new ArgumentException("Expiration period may not be less than 1 minute.", "minutes");

            ICacheItemExpiration expiration;
            // The TimeSpan normalizes large minute counts; for example, 500 becomes 8 hours 20
            // minutes. A sliding period restarts on each access, while an absolute period counts
            // from insertion.
            if (sliding)
                expiration = new SlidingTime(new TimeSpan(0, minutes, 0));
            else
                expiration = new AbsoluteTime(new TimeSpan(0, minutes, 0));

            // The refresh action is attached only to categorized items, because its sole work is
            // removing the key from the category maps.
            ICacheItemRefreshAction refreshAction = (globalCategories.Length > 0 ? new RemoveScavengedItemFromGlobalCategories() : null);
            string fullKey = CreateKey(key);
            cache.Add(fullKey, value, CacheItemPriority.Normal, refreshAction, expiration);

            // Categorizing happens after the Add, so the maps only receive a key that has already
            // been passed to the cache manager.
            if (globalCategories.Length > 0) CategorizeItem(fullKey, globalCategories);
        }

        public static void Remove(string key)
        {
            string fullKey = CreateKey(key);
            cache.Remove(fullKey);
        }

        public static bool Contains(string key)
        {
            // Contains is GetData followed by a null test, so it reads the item and reports false
            // whenever the stored value comes back null.
            object val = GetData(key);
            return (val != null);
        }

        public static void Flush()
        {
            FlushLocal();
        }

        /// <summary>
        /// Removes all items from global cache.
        /// </summary>
        /// <param name="flushCacheInRemoteDomain">If true, global cache in remote application domain is also flushed when remoting is implemented.</param>
        public static void Flush(bool flushCacheInRemoteDomain)
        {
            FlushLocal();
            // The remote flush runs only when the caller asks for it and RpcHelper reports that
            // remoting is implemented. FlushLocal is invoked by name, which is why a private
            // method carries RemoteCallable.
            if (flushCacheInRemoteDomain && RpcHelper.MethodRemoter.ImplementsRemoting)
                RpcHelper.InvokeStaticMethod(typeof(GlobalCache), "FlushLocal", new object[] { });
        }

        /// <summary>
        /// Removes all items from global cache.
        /// </summary>        
        [RemoteCallable]
        private static void FlushLocal()
        {
            // The locks are taken in the order cache, categoriesAndItems, itemsAndCategories. The
            // category maps are cleared only when the cache reports zero items after the flush.
            lock (cache)
            {
                lock (categoriesAndItems)
                {
                    lock (itemsAndCategories)
                    {                
                        cache.Flush();
                        if (cache.Count == 0)
                        {
                            categoriesAndItems.Clear();
                            itemsAndCategories.Clear();
                        }
                    }
                }
            }
        }

        internal class RemoveScavengedItemFromGlobalCategories : ICacheItemRefreshAction
        {
            #region ICacheItemRefreshAction Members

            public void Refresh(string removedKey, object expiredValue, CacheItemRemovedReason removalReason)
            {
                // Receives the full prefixed key of the removed item and drops it from both
                // category maps, whatever the removal reason.
                RemoveCacheItemFromAllCategories(removedKey);
            }

            #endregion
        }
    }
}
