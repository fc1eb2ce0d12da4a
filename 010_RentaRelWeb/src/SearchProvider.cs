using System;
using System.Collections.Generic;
using System.Globalization;
using System.Web;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// A search that a <see cref="SearchProviderBuilder"/> registered for a client under a key, kept in the user's
    /// session: the builder of its engine, the filter and results components of the search page with their
    /// settings, the culture of the page, and the client's accept and cancel commands.
    /// </summary>
    internal sealed class SearchProvider
    {
        private const string SessionKeyPrefix = "RentaRel.Web.SearchProvider.";

        public ISearchEngineBuilder EngineBuilder { get; set; }

        public CultureInfo Culture { get; set; }

        /// <summary>Type of the filter component, or null for a <see cref="SearchFilter"/>.</summary>
        public Type FilterType { get; set; }

        public IDictionary<string, object> FilterSettings { get; set; }

        /// <summary>Type of the results component, or null for a <see cref="SearchResults"/>.</summary>
        public Type ViewType { get; set; }

        public IDictionary<string, object> ViewSettings { get; set; }

        /// <summary>The command that writes the chosen row's values into the client.</summary>
        public IWebCommand AcceptCommand { get; set; }

        /// <summary>The command that closes the search without a choice.</summary>
        public IWebCommand CancelCommand { get; set; }

        /// <summary>Keeps the provider in the session under the key.</summary>
        public void Register(string key)
        {
            HttpContext.Current.Session[SessionKeyPrefix + key] = this;
        }

        /// <summary>The provider registered under the key in the session, or null.</summary>
        public static SearchProvider Find(string key)
        {
            return HttpContext.Current.Session[SessionKeyPrefix + key] as SearchProvider;
        }

        /// <summary>A new filter component of the provider's type, with its settings.</summary>
        public ISearchFilter CreateFilter()
        {
            ISearchFilter filter = this.FilterType != null ? (ISearchFilter)Activator.CreateInstance(this.FilterType) : new SearchFilter();
            if (this.FilterSettings != null)
                filter.ApplySettings(this.FilterSettings);
            return filter;
        }

        /// <summary>A new results component of the provider's type, with its settings.</summary>
        public ISearchView CreateView()
        {
            ISearchView view = this.ViewType != null ? (ISearchView)Activator.CreateInstance(this.ViewType) : new SearchResults();
            if (this.ViewSettings != null)
                view.ApplySettings(this.ViewSettings);
            return view;
        }
    }
}
