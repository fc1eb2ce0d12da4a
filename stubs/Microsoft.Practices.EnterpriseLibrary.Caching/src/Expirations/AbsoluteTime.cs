// Stand-in for Enterprise Library's Caching AbsoluteTime expiration: the item expires a fixed time after it is made.
using System;

namespace Microsoft.Practices.EnterpriseLibrary.Caching.Expirations
{
    public class AbsoluteTime : ICacheItemExpiration
    {
        public AbsoluteTime(TimeSpan timeFromNow)
        {
            AbsoluteExpirationTime = DateTimeOffset.UtcNow + timeFromNow;
        }

        internal DateTimeOffset AbsoluteExpirationTime { get; }

        public bool HasExpired()
        {
            return DateTimeOffset.UtcNow >= AbsoluteExpirationTime;
        }

        public void Notify()
        {
        }
    }
}
