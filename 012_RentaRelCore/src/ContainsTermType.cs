namespace RentaRel.Core
{
    /// <summary>
    /// How the term of a full-text contains predicate is matched.
    /// </summary>
    public enum ContainsTermType
    {
        /// <summary>Words that begin with the term.</summary>
        PrefixTerm,

        /// <summary>The term as an exact phrase.</summary>
        Phrase
    }
}
