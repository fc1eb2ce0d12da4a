using System.Configuration;
namespace RentaRel.Web
{
    internal static class SearchFilterTextSourceFactory
    {
        /// <summary>
        /// The settings are read once when the type is initialized, so changing them takes effect
        /// only after the application restarts.
        /// </summary>
        private static readonly string TextSourceAssembly = ConfigurationManager.AppSettings["RentaRel.Web.SearchFilter.TextSourceAssembly"];
        private static readonly string TextSourceClass = ConfigurationManager.AppSettings["RentaRel.Web.SearchFilter.TextSourceClass"];

        public static ISearchFilterTextSource GetTextSource()
        {
            ISearchFilterTextSource textSource = null;
            if (!string.IsNullOrEmpty(TextSourceAssembly) && !string.IsNullOrEmpty(TextSourceClass))
            {
                // The configured type is used only when both settings are present, it can be
                // instantiated and it implements ISearchFilterTextSource.
                textSource = RentaRel.BusinessLayer.ReflectionUtil.TryCreateInstance(TextSourceAssembly, TextSourceClass) as ISearchFilterTextSource;
            }
            // Otherwise the filter keeps its own texts.
            if (textSource == null)
            {
                textSource = NullSearchFilterTextSource.GetInstance();
            }
            return textSource;
        }
    }
}
