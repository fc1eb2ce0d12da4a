// Stand-in for Enterprise Library's Caching ICacheItemRefreshAction: told when an item leaves the cache.
namespace Microsoft.Practices.EnterpriseLibrary.Caching
{
    public interface ICacheItemRefreshAction
    {
        void Refresh(string removedKey, object expiredValue, CacheItemRemovedReason removalReason);
    }
}
