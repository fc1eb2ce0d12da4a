using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// Search view texts from the current user's message source (<see cref="UserSession.MessageSource"/>),
    /// under the key prefix "SearchView_". A text is null when there is no message source or it
    /// has no such key.
    /// </summary>
    public class SearchViewTextSource : ISearchViewTextSource
    {
        private const string KeyPrefix = "SearchView_";

        private static string GetText(string property)
        {
            ITextSource textSource = CommonGetters.GetMessageSource();
            return textSource != null ? textSource.GetString(KeyPrefix + property) : null;
        }

        /// <summary>
        /// Format of the record count, for example "{0} records".
        /// </summary>
        public string RecordCountFormat
        {
            get { return GetText("RecordCountFormat"); }
        }
    }
}
