namespace RentaRel.Web
{
    /// <summary>
    /// Specifies location of an error label relative to the bound control
    /// </summary>
    public enum ErrorLocation
    {
        /// <summary>
        /// Error text placed under the bound control, to its right, or in the summary.
        /// </summary>
        Below,
        Right,
        ValidationSummary
    }
}
