using System;
using Northwind.BL;
using RentaRel.BusinessLayer;

namespace RentaRel.Web.Example
{
    /// <summary>
    /// A search filter and its results over Northwind's CategoriesSearch, or OrdersSearch with "engine=Orders": the
    /// filter writes its values into the engine, Search and Reset show the engine's rows again, two to a page.
    /// </summary>
    public class SearchFilterPage : ExamplePage
    {
        protected SearchFilter filter;
        protected SearchResults results;

        protected void Page_Init(object sender, EventArgs e)
        {
            ISearchEngineBuilder builder = Request.QueryString["engine"] == "Orders" ? (ISearchEngineBuilder)new OrdersSearch() : new CategoriesSearch();
            ISearchEngine engine = builder.CreateSearchEngine(UserSession.Actor);
            filter.Engine = engine;
            filter.Formatter = UserSession.Formatter;
            filter.FilterCommand += filter_FilterCommand;
            results.Engine = engine;
            results.Actor = UserSession.Actor;
            results.Formatter = UserSession.Formatter;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
                results.Search();
        }

        private void filter_FilterCommand(object sender, SearchFilterCommandEventArgs e)
        {
            if ((e.Commands & SearchFilterCommands.Search) != 0)
                results.Search();
        }
    }
}
