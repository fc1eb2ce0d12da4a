namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// How thoroughly an object is validated; each level includes the ones before it.
    /// </summary>
    public enum ValidationLevel
    {
        /// <summary>Only field constraints: nulls, lengths and ranges.</summary>
        BasicFieldConstraints,

        /// <summary>Field constraints and the rules that are checked without database access.</summary>
        RulesThatDontRequireDatabaseAccess,

        /// <summary>All rules, database checks included.</summary>
        AllBusinessRules
    }
}
