using System;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Which settings besides the actor's own are found.
    /// </summary>
    [Flags]
    public enum AppSettingsFilterOptions
    {
        /// <summary>Settings of no actor.</summary>
        IncludeGlobalSettings = 1,

        /// <summary>Settings without a context, whatever context the filter names.</summary>
        IncludeContextFreeSettings = 2,

        /// <summary>Settings of any context, when the filter names none.</summary>
        IncludeContextualSettings = 4
    }
}
