namespace RentaRel.Core
{
    /// <summary>
    /// Settings that apply to every connection of the application.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// The timeout in seconds that the command builders set on every command; null leaves the provider's own default.
        /// </summary>
        public static int? DefaultCommandTimeout { get; set; }

        /// <summary>
        /// Whether DBMSs with a full-text engine render contains predicates with it; otherwise they are rendered as LIKE.
        /// Read once, when a DBMS's components are first requested.
        /// </summary>
        public static bool ContainsPredicateEnabled { get; set; }
    }
}
