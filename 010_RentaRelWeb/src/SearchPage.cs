using System;
using System.Collections.Generic;
using System.Threading;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// The search page that a <see cref="SearchProviderBuilder"/> points its clients at (a site's page inherits it,
    /// e.g. <c>&lt;%@ Page Inherits="RentaRel.Web.SearchPage" %&gt;</c>): it runs the search provider named in the
    /// query with the provider's filter and results components, in the provider's culture. Each result row offers
    /// the client's accept command, which writes the row's values into the client; Cancel runs the client's cancel
    /// command.
    /// </summary>
    public class SearchPage : Page
    {
        private ISearchFilter filter;
        private ISearchView view;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            SearchProvider provider = SearchProvider.Find(this.Request.QueryString[SearchProviderBuilder.ProviderQueryKey]);
            if (provider == null)
                throw new InvalidOperationException("No search provider is registered under the key in the query.");
            if (provider.Culture != null)
                Thread.CurrentThread.CurrentUICulture = provider.Culture;

            ISearchEngine engine = provider.EngineBuilder.CreateSearchEngine(UserSession.Actor);
            this.filter = provider.CreateFilter();
            this.filter.Engine = engine;
            this.filter.Formatter = UserSession.Formatter;
            this.filter.FilterCommand += this.filter_FilterCommand;
            this.view = provider.CreateView();
            this.view.Engine = engine;
            this.view.Actor = UserSession.Actor;
            this.view.Formatter = UserSession.Formatter;
            this.view.Commands = new List<ICommand> { provider.AcceptCommand };

            HtmlAnchor cancel = new HtmlAnchor();
            cancel.ID = "cancel";
            cancel.HRef = "#";
            cancel.InnerText = provider.CancelCommand.Text;
            cancel.Attributes["onclick"] = provider.CancelCommand.ExecuteOnClient + "; return false;";

            HtmlForm form = new HtmlForm();
            form.ID = "form1";
            ((Control)this.filter).ID = "filter";
            ((Control)this.view).ID = "results";
            form.Controls.Add((Control)this.filter);
            form.Controls.Add((Control)this.view);
            form.Controls.Add(cancel);
            this.Controls.Add(new LiteralControl("<html><body>"));
            this.Controls.Add(form);
            this.Controls.Add(new LiteralControl("</body></html>"));
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (!this.IsPostBack)
                this.view.Search();
        }

        private void filter_FilterCommand(object sender, SearchFilterCommandEventArgs e)
        {
            if ((e.Commands & SearchFilterCommands.Search) != 0)
                this.view.Search();
        }
    }
}
