using System;
namespace RentaRel.Web
{
    /// <summary>
    /// Commands issued by a search filter.
    /// </summary>
    [Flags]
    public enum SearchFilterCommands: long
    {
        /// <summary>
        /// Each value is a separate bit, so several commands can be combined.
        /// </summary>
        FilterStateChanged = 1L,
        Search = 2L,
        Reset = 4L,
        SaveFilterForActor = 8L,
        FindOrManageFiltersForActor = 16L,
        FindPredefinedFilter = 32L
    }
}
