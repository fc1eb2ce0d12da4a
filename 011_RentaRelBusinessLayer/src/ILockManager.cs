using System;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Keeps pessimistic locks on objects.
    /// </summary>
    public interface ILockManager
    {
        /// <summary>Tries to acquire a lock with the default mode and timeout; returns true when acquired.</summary>
        bool AcquireLock(IActor owner, string objectType, params Object[] objectId);

        /// <summary>Tries to acquire a lock; returns true when acquired.</summary>
        bool AcquireLock(IActor owner, LockMode mode, TimeSpan? timeout, string objectType, params Object[] objectId);

        /// <summary>Checks whether the object may be read by the actor.</summary>
        bool CanRead(IActor reader, string objectType, params Object[] objectId);

        /// <summary>Checks whether the object may be written by the actor.</summary>
        bool CanWrite(IActor owner, string objectType, params Object[] objectId);

        /// <summary>Releases the lock whoever holds it.</summary>
        void KillLock(string objectType, params Object[] objectId);

        /// <summary>Releases the lock held by the owner.</summary>
        void ReleaseLock(IActor owner, string objectType, params Object[] objectId);
    }
}
