namespace RentaRel.Core
{
    /// <summary>
    /// The state of an entity compared to its row in the database.
    /// </summary>
    /// <remarks>
    /// Generated code of several generations names two of the states in more than one way: Unchanged, NotModified
    /// and Retrieved are Synchronized; Modified, Changed and Updated are OutOfSync.
    /// </remarks>
    public enum EntityState
    {
        /// <summary>The entity is not in the database yet: saving it inserts a row.</summary>
        New,

        /// <summary>The entity holds the values of its row: saving it writes nothing.</summary>
        Synchronized,

        /// <summary>The entity was changed after it was read or saved: saving it updates its row.</summary>
        OutOfSync,

        /// <summary>The entity is marked for deletion: saving it deletes its row.</summary>
        Deleted,

        /// <summary>Same as <see cref="Synchronized"/>.</summary>
        Unchanged = Synchronized,

        /// <summary>Same as <see cref="Synchronized"/>.</summary>
        NotModified = Synchronized,

        /// <summary>Same as <see cref="Synchronized"/>.</summary>
        Retrieved = Synchronized,

        /// <summary>Same as <see cref="OutOfSync"/>.</summary>
        Modified = OutOfSync,

        /// <summary>Same as <see cref="OutOfSync"/>.</summary>
        Changed = OutOfSync,

        /// <summary>Same as <see cref="OutOfSync"/>.</summary>
        Updated = OutOfSync
    }
}
