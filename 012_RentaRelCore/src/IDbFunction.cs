namespace RentaRel.Core
{
    /// <summary>
    /// A call of a SQL function, usable in a select list and as an operand of a predicate.
    /// </summary>
    public interface IDbFunction : IRenderSql
    {
        /// <summary>The name of the function in SQL, e.g. "MAX".</summary>
        string Name { get; }

        /// <summary>The arguments of the call, in order.</summary>
        PredicateItem[] Arguments { get; }

        /// <summary>The name of the result column when the function is selected, or null.</summary>
        string Alias { get; }
    }
}
