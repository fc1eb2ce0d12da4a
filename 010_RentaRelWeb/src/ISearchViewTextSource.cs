namespace RentaRel.Web
{
    /// <summary>
    /// Provides a resource bundle for localization of search view (i.e. SearchResults)
    /// You can create your own source of localized text by implementing this interface.
    /// </summary>
    public interface ISearchViewTextSource
    {
        // SearchView record count format
        string RecordCountFormat { get; }
    }
}
