namespace RentaRel.Core
{
    /// <summary>
    /// An aggregate function (COUNT, SUM, MIN, MAX) over the rows of a group; with no arguments it counts rows.
    /// </summary>
    public interface IDbAggregateFunction : IDbFunction
    {
        /// <summary>Whether the function works on distinct values only.</summary>
        bool Distinct { get; }
    }
}
