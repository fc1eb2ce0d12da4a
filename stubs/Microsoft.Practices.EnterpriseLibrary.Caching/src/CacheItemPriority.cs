// Stand-in for Enterprise Library's Caching CacheItemPriority (the scavenging priority of an item). Only the value the
// business layer passes; MemoryCache evicts items of this priority under memory pressure.
namespace Microsoft.Practices.EnterpriseLibrary.Caching
{
    public enum CacheItemPriority
    {
        Normal = 2
    }
}
