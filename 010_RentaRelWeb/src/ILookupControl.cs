using System.Web.UI;
using System.Web.UI.WebControls;

namespace RentaRel.Web
{
    /// <summary>
    /// Defines methods and properties for a combined Edit & Select type control for looking up DataRecords.
    /// </summary>
    public interface ILookupControl : ISearchClient
    {
        #region IComboBox members. Primitive method definitions

        /// <summary>
        /// Control ID, matching the member of the same name on web controls.
        /// </summary>
        string ID { get; }

        /// <summary>
        /// Gets or sets the SelectedValue in HTML.
        /// </summary>
        string SelectedValue { get;set;}

        /// <summary>
        /// Gets or sets the Text in HTML.
        /// </summary>
        string Text { get;set;}

        #endregion

        /// <summary>
        /// Hidden or underlying controls that hold the selected key and the shown text; client
        /// scripts write into them.
        /// </summary>
        Control SelectedValueControl { get;}

        Control TextControl { get;}
    }
}
