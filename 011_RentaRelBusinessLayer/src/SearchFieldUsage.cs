namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Where a search filter shows a search field.
    /// </summary>
    public enum SearchFieldUsage
    {
        /// <summary>Among the fields that are always shown.</summary>
        Default,

        /// <summary>Among the advanced options, which the user shows and hides.</summary>
        AdvancedOptions
    }
}
