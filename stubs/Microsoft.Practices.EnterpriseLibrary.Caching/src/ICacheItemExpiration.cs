// Stand-in for Enterprise Library's Caching ICacheItemExpiration: when an item expires.
namespace Microsoft.Practices.EnterpriseLibrary.Caching
{
    public interface ICacheItemExpiration
    {
        /// <summary>True once the item must no longer be returned.</summary>
        bool HasExpired();

        /// <summary>Told each time the item is read.</summary>
        void Notify();
    }
}
