using System;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Options of the access filter that is applied to queries.
    /// </summary>
    [Flags]
    public enum AccessFilterOptions
    {
        /// <summary>No options.</summary>
        None = 0,

        /// <summary>Select distinct rows instead of filtering through subqueries where possible.</summary>
        PreferDistinct = 1,

        /// <summary>Filter through IN predicates with subqueries.</summary>
        PreferInPredicateWithSubquery = 2
    }
}
