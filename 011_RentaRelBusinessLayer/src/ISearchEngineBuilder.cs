namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Creates the search engine of a search screen or a lookup.
    /// </summary>
    public interface ISearchEngineBuilder
    {
        /// <summary>Creates a search engine with the fields and the rows that the actor may see.</summary>
        ISearchEngine CreateSearchEngine(IActor actorRequestingData);
    }
}
