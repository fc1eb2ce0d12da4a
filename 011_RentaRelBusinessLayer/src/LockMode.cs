namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// How a pessimistic lock is acquired. While an actor holds a lock, other actors may neither read nor write the object.
    /// </summary>
    public enum LockMode
    {
        /// <summary>Acquiring a lock that another actor holds fails.</summary>
        UseLock,

        /// <summary>Acquiring a lock that another actor holds throws an exception.</summary>
        ExceptionOnLockFailure
    }
}
