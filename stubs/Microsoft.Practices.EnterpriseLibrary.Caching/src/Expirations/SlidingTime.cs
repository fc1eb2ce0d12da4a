// Stand-in for Enterprise Library's Caching SlidingTime expiration: the item expires once it has not been read for
// the given time.
using System;

namespace Microsoft.Practices.EnterpriseLibrary.Caching.Expirations
{
    public class SlidingTime : ICacheItemExpiration
    {
        private DateTime lastUsed = DateTime.UtcNow;

        public SlidingTime(TimeSpan slidingExpiration)
        {
            ItemSlidingExpiration = slidingExpiration;
        }

        internal TimeSpan ItemSlidingExpiration { get; }

        public bool HasExpired()
        {
            return DateTime.UtcNow - lastUsed >= ItemSlidingExpiration;
        }

        public void Notify()
        {
            lastUsed = DateTime.UtcNow;
        }
    }
}
