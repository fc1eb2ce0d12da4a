// Stand-in for Enterprise Library's Caching ICacheManager: the cache operations the business layer calls.
namespace Microsoft.Practices.EnterpriseLibrary.Caching
{
    public interface ICacheManager
    {
        /// <summary>The number of items in the cache, expired ones not yet swept out included.</summary>
        int Count { get; }

        /// <summary>
        /// Stores the value under the key, replacing (and so removing) an item already there. The refresh action, if
        /// any, is called when the item leaves the cache for any reason: expiry, Remove, Flush or replacement.
        /// </summary>
        void Add(string key, object value, CacheItemPriority scavengingPriority, ICacheItemRefreshAction refreshAction, params ICacheItemExpiration[] expirations);

        /// <summary>The value under the key, or null when there is none or it has expired.</summary>
        object GetData(string key);

        void Remove(string key);

        /// <summary>Removes every item.</summary>
        void Flush();
    }
}
