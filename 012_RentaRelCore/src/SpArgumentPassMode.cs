namespace RentaRel.Core
{
    /// <summary>
    /// How an argument is passed to a stored procedure.
    /// </summary>
    public enum SpArgumentPassMode
    {
        /// <summary>Input value.</summary>
        ByValue,
        /// <summary>Input/output or output value.</summary>
        ByRef,
        /// <summary>A result set, e.g. a REF CURSOR, returned through the argument.</summary>
        Result,
        /// <summary>A result set that the data adapter fills into a DataTable.</summary>
        DataTableValueFilledByDataAdapter
    }
}
