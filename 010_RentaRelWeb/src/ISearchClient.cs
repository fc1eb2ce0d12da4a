using System.Web.UI;
using System.Web.UI.WebControls;

namespace RentaRel.Web
{
    /// <summary>
    /// Defines methods and properties for a lookup control.
    /// </summary>
    public interface ISearchClient
    {
        /// <summary>
        /// Creates a hyperlink command that when clicked will launch a search provider and set client-side values of SelectedValue and Text.
        /// </summary>
        /// <returns>A dynamically created hyperlink command</returns>
       IWebCommand CreateAcceptCommand(bool calledFromPopupWindow, string text, string[] requiredParameters);

        /// <summary>
        /// Returns a command that will restore previously saved SelectedValue and Text client-side values to the initial state.
        /// </summary>
        /// <returns>An instance of simple hyperlink command</returns>
        IWebCommand CreateCancelCommand(bool calledFromPopupWindow, string text);

        /// <summary>
        /// Gets or sets the ID of the search provider window declared to have been opened in response to commands built by this lookup object.
        /// </summary>
        string SearchProviderKey { get; set;}
    }
}
