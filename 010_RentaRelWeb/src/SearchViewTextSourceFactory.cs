/*
 * Chooses the search-view text source: when app settings name both an assembly and a class, that
 * type is created by reflection and used if it implements ISearchViewTextSource; otherwise the
 * default SearchViewTextSource is returned.
 */
using System.Configuration;
namespace RentaRel.Web
{
    internal static class SearchViewTextSourceFactory
    {
        /// <summary>
        /// Both settings are read once, when the class is first used.
        /// </summary>
        private static readonly string TextSourceAssembly = ConfigurationManager.AppSettings["RentaRel.Web.SearchView.TextSourceAssembly"];
        private static readonly string TextSourceClass = ConfigurationManager.AppSettings["RentaRel.Web.SearchView.TextSourceClass"];

        public static ISearchViewTextSource GetTextSource()
        {
            ISearchViewTextSource textSource = null;
            if (!string.IsNullOrEmpty(TextSourceAssembly) && !string.IsNullOrEmpty(TextSourceClass))
            {
                textSource = RentaRel.BusinessLayer.ReflectionUtil.TryCreateInstance(TextSourceAssembly, TextSourceClass) as ISearchViewTextSource;
            }
            // Also catches an instance of the wrong type, since the as cast turns it into null.
            if (textSource == null)
            {
                textSource = new SearchViewTextSource();
            }
            return textSource;
        }
    }
}
