// Stand-in for Enterprise Library's Caching CacheItemRemovedReason: why an item left the cache, as its refresh action
// is told.
namespace Microsoft.Practices.EnterpriseLibrary.Caching
{
    public enum CacheItemRemovedReason
    {
        /// <summary>One of its expirations ran out.</summary>
        Expired,
        /// <summary>Remove, Flush, or an Add under the same key.</summary>
        Removed,
        /// <summary>Evicted to free memory.</summary>
        Scavenged,
        Unknown
    }
}
