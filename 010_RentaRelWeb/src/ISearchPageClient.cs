using System.Web.UI;
using System.Web.UI.WebControls;

namespace RentaRel.Web
{
    /// <summary>
    /// Defines methods and properties for a lookup control.
    /// </summary>
    public interface ISearchPageClient : ISearchClient
    {
        /// <summary>
        /// A URL that defines billiteral communication channel between the lookup control and SearchPage used to launch it.
        /// </summary>
        string SearchPageUrl { get; set;}
    }
}
