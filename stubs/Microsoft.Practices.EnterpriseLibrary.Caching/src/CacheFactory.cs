// Stand-in for Enterprise Library's Caching CacheFactory: hands out the one default cache manager, an in-memory cache
// on System.Runtime.Caching.MemoryCache. It needs no configuration.
using System;

namespace Microsoft.Practices.EnterpriseLibrary.Caching
{
    public static class CacheFactory
    {
        private static readonly Lazy<ICacheManager> defaultManager = new Lazy<ICacheManager>(() => new CacheManager("DefaultCacheManager"));

        public static ICacheManager GetCacheManager()
        {
            return defaultManager.Value;
        }
    }
}
