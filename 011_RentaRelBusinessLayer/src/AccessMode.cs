namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Kind of access to data.
    /// </summary>
    public enum AccessMode
    {
        /// <summary>Reading.</summary>
        Read,

        /// <summary>Creating and changing.</summary>
        Write,

        /// <summary>Deleting.</summary>
        Delete
    }
}
