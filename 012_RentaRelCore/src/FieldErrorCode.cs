namespace RentaRel.Core
{
    /// <summary>
    /// Why a field value breaks its column's constraints.
    /// </summary>
    public enum FieldErrorCode
    {
        /// <summary>The value is valid.</summary>
        None,

        /// <summary>The value is null, and the column neither accepts nulls nor gets its value from the database.</summary>
        NullNotAllowed,

        /// <summary>The text or binary value is longer than the column allows.</summary>
        MaxLengthExceeded,

        /// <summary>The value is less than the column's minimum or greater than its maximum.</summary>
        ValueOutOfRange,

        /// <summary>The value breaks a rule of the application.</summary>
        ValueIsInvalid
    }
}
