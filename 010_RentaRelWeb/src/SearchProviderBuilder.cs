using System.ComponentModel;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// Sets up the search that a lookup client opens: registers a search provider (its engine builder, the filter and
    /// results components it holds as children, and the client's accept and cancel commands) in the user's session
    /// and points the client at it. A page client gets the URL of the search page (<see cref="SearchPageUrl"/>,
    /// whose page is a <see cref="SearchPage"/>) with the provider's key in the query. The builder itself renders
    /// nothing; its filter and results children are only patterns of the search page's components.
    /// </summary>
    [ToolboxData("<{0}:SearchProviderBuilder runat=server></{0}:SearchProviderBuilder>")]
    [ParseChildren(false), PersistChildren(true)]
    public class SearchProviderBuilder : WebControl
    {
        /// <summary>
        /// Name of the query value that carries the provider's key to the search page.
        /// </summary>
        public const string ProviderQueryKey = "searchProvider";

        private string searchPageUrl = "~/SearchPage.aspx";

        /// <summary>
        /// Initializes a builder; it is invisible, so the components it holds take no part in the host page's
        /// lifecycle and rendering.
        /// </summary>
        public SearchProviderBuilder()
        {
            this.Visible = false;
        }

        /// <summary>
        /// Gets or sets the builder of the engine that the registered search runs.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ISearchEngineBuilder EngineBuilder { get; set; }

        /// <summary>
        /// Gets or sets the URL of the search page.
        /// </summary>
        [Category("Behavior"), DefaultValue("~/SearchPage.aspx"), Themeable(true)]
        public string SearchPageUrl
        {
            get { return this.searchPageUrl; }
            set { this.searchPageUrl = value; }
        }

        /// <summary>
        /// Gets or sets the text of the accept command that each result row offers; null for the "Open" text.
        /// </summary>
        [Category("Appearance"), DefaultValue(null), Themeable(true)]
        public string AcceptText { get; set; }

        /// <summary>
        /// Registers the search under the provider name for the client; the accept command passes the values of the
        /// fields (the key first, then the display value) of the chosen row.
        /// </summary>
        public void RegisterForClient(string providerName, ISearchClient client, bool isPageClient, string[] fields)
        {
            this.RegisterForClient(providerName, null, client, isPageClient, fields);
        }

        /// <summary>
        /// Registers the search, with its page in the culture, for the client; the accept command passes the chosen
        /// row's value and display columns.
        /// </summary>
        public void RegisterForClient(CultureInfo culture, ISearchClient client, bool isPageClient, string valueColumn, string displayColumn)
        {
            Control clientControl = client as Control;
            string providerName = this.EngineBuilder.GetType().FullName + "." + (clientControl != null ? clientControl.ClientID : "");
            this.RegisterForClient(providerName, culture, client, isPageClient, new string[] { valueColumn, displayColumn });
        }

        private void RegisterForClient(string providerName, CultureInfo culture, ISearchClient client, bool isPageClient, string[] fields)
        {
            SearchProvider provider = new SearchProvider();
            provider.EngineBuilder = this.EngineBuilder;
            provider.Culture = culture;
            foreach (Control component in this.Controls)
            {
                ISearchFilter filter = component as ISearchFilter;
                if (filter != null && provider.FilterType == null)
                {
                    provider.FilterType = component.GetType();
                    provider.FilterSettings = filter.GetSettings();
                }
                ISearchView view = component as ISearchView;
                if (view != null && provider.ViewType == null)
                {
                    provider.ViewType = component.GetType();
                    provider.ViewSettings = view.GetSettings();
                }
            }
            provider.AcceptCommand = client.CreateAcceptCommand(true, this.AcceptText ?? UiMessages.OpenText, fields);
            provider.CancelCommand = client.CreateCancelCommand(true, UiMessages.CancelText);
            provider.Register(providerName);

            client.SearchProviderKey = providerName;
            ISearchPageClient pageClient = client as ISearchPageClient;
            if (isPageClient && pageClient != null)
                pageClient.SearchPageUrl = WebUtil.SetUrlParam(this.SearchPageUrl, ProviderQueryKey, providerName);
        }

        protected override void Render(HtmlTextWriter writer)
        {
        }
    }
}
