using System;
using RentaRel.BusinessLayer;
using System.Web.UI;

namespace RentaRel.Web
{
    /// <summary>
    /// enables displaying a BoundAutoComplete control 
    /// inside the items of System.Web.UI.WebControls.DataGrid or 
    /// System.Web.UI.WebControls.Repeater
    /// </summary>
    public class BoundAutoCompleteTemplate : BoundTemplateBase, ISearchClient
    {
        /// <summary>
        /// initializes a new instance of the BoundAutoCompleteTemplate class
        /// </summary>
        public BoundAutoCompleteTemplate()
        {
        }

        /// <summary>
        /// initializes a new instance of the BoundAutoCompleteTemplate class with the specified settings
        /// </summary>
        /// <param name="field"></param>
        /// <param name="formatter"></param>
        public BoundAutoCompleteTemplate(IBindableField field, IMessageFormatter formatter)
            : base(field, formatter)
        {
        }

        /// <summary>
        /// creates BoundAutoComplete controls and populates their properties with the specified values
        /// </summary>
        /// <param name="container"></param>
        public override void InstantiateIn(Control container)
        {
            // InstantiateIn runs once for each templated item, so every row gets its own lookup
            // control.
            BoundAutoComplete lookup = new BoundAutoComplete();

            // Values are filled in from the DataBinding event rather than here, because the row's
            // DataItem is only available once the row is data-bound.
            lookup.DataBinding += new EventHandler(this.BindDisplayValue);
            if (this.SkinID != null)
            {
                lookup.SkinID = this.SkinID;
                // The skin is applied by hand because this control is created at run time. It is
                // applied only when the current handler is a Page; for any other handler the
                // SkinID is set but no skin is applied.
                System.Web.UI.Page thePage = System.Web.HttpContext.Current.Handler as System.Web.UI.Page;
                if (thePage != null)
                {
                    lookup.ApplyStyleSheetSkin(thePage);
                }
            }
            container.Controls.Add(lookup);

        }

        /// <summary>
        /// binds the key and the display value to the autocomplete control
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BindDisplayValue(object sender, EventArgs e)
        {
            // the display field is either the first satellite field or the key if there are no satellite fields
            string displayFieldName = BoundField.BindingName;
            if (BoundField.SatelliteFields != null && BoundField.SatelliteFields.Length > 0)
            {
                displayFieldName = BoundField.SatelliteFields[0];
            }


            // All template settings are copied on every DataBinding call. Changing a template
            // property therefore affects the rows at their next bind, not the controls already
            // bound.
            BoundAutoComplete lookup = (BoundAutoComplete)sender;
            this.ApplyStyle(lookup);
            lookup.AccessMode = AccessMode;
            this.SetControlProperties(lookup);


            // The cast requires the control's naming container to be a DataGridItem, which holds
            // when this template is placed directly in a DataGrid cell; any other naming container
            // makes this cast throw InvalidCastException.
            System.Web.UI.WebControls.DataGridItem container = (System.Web.UI.WebControls.DataGridItem)lookup.NamingContainer;
            // DataBinder.Eval resolves the field name by reflection at run time. A name that the
            // data item does not have makes it throw, and the key and display fields are both
            // resolved against the same row item.
            object keyValue = System.Web.UI.DataBinder.Eval(container.DataItem, BoundField.BindingName);
            object displayValue = System.Web.UI.DataBinder.Eval(container.DataItem, displayFieldName);

            // The key and the display text both pass through the same formatter, so SelectedValue
            // and Text are always strings in the formatter's output form.
            lookup.SelectedValue = Formatter.Format(keyValue);
            lookup.Text = Formatter.Format(displayValue);
        }

        #region auto-complete related properties
        /// <summary>
        /// Gets/sets the search provider key that will be used for fetching the auto list data.
        /// </summary>
        /// <remarks>
        /// The key is defined in the Web.config file. For an example, see the documentation of the 
        /// <see cref="SearchProvider"/> class.
        /// </remarks>
        public string SearchProviderKey { get; set; }

        /// <summary>
        /// Gets/sets the servie path that will be used by the autocomplete extender control 
        /// for making a remote service call to fetch the items of the auto list.
        /// </summary>
        public string ServicePath { get; set; }

        /// <summary>
        /// Gets/sets the service method name that will be used by the autocomplete extender control 
        /// for making a remote service call to fetch the items of the auto list.
        /// </summary>
        public string GetCompletionListServiceMethod { get; set; }

        /// <summary>
        /// Gets/sets the service method name that will be used by the autocomplete extender control 
        /// for making a remote service call to fetch the key and the display value that will be shown 
        /// after the current user selects an item from the auto list.
        /// </summary>
        public string GetKeyValueServiceMethod { get; set; }
        /// <summary>
        /// Gets/sets the service method name that will be used by the autocomplete extender control 
        /// for making a remote service call to fetch the key and the display value that will be shown 
        /// after the current user selects an item from the auto list.
        /// </summary>
        public string GetKeyAndDisplayValueServiceMethod { get; set; }

        /// <summary>
        /// Gets/sets the prefix length after which time the AutoComplete extender will start 
        /// fetching auto completion values.
        /// </summary>
        public int? MinimumPrefixLength { get; set; }
        /// <summary>
        /// Gets/sets the number of auto completion items that will be fetched at a time.
        /// </summary>
        public int? CompletionSetCount { get; set; }
        /// <summary>
        /// Gets/sets the css class for rendering the auto completion list element.
        /// </summary>
        public string CompletionListCssClass { get; set; }
        /// <summary>
        /// Gets/sets the css class for rendering the item of the auto completion list element.
        /// </summary>
        public string CompletionListItemCssClass { get; set; }
        /// <summary>
        /// Gets/sets the css class for rendering the item of the auto completion list element.
        /// The element that is highlighted because the cursor is positioned over it.
        /// </summary>
        public string CompletionListHighlightedItemCssClass { get; set; }
        /// <summary>
        /// Gets/sets the number of characters that will be visible in the autocomplete control.
        /// </summary>
        public int? Columns { get; set; }

        // Clear support
        /// <summary>
        /// gets/sets whether the clear button is visible
        /// </summary>
        public bool? ClearImageVisible { get; set; }
        /// <summary>
        /// gets/sets the clear image url
        /// </summary>
        public string ClearImageUrl { get; set; }
        /// <summary>
        /// gets/sets the clear image css class
        /// </summary>
        public string ClearImageCssClass { get; set; }


        /// <summary>
        /// Copies only the settings that were given: non-empty strings and nullable values that
        /// have a value. Anything left null or empty keeps the control's own default. For example,
        /// Columns = null leaves the default width, while Columns = 0 is copied as 0.
        /// </summary>
        private void SetControlProperties(BoundAutoComplete lookup)
        {
            // This is copied with no check, unlike the settings below, so a null key also clears
            // the control's key.
            lookup.SearchProviderKey = this.SearchProviderKey;
            if (!string.IsNullOrEmpty(this.ReadOnlyCss))
            {
                lookup.ReadOnlyCssClass = this.ReadOnlyCss;
            }
            // Auto complete specific properties

            if (!string.IsNullOrEmpty(this.ServicePath))
            {
                lookup.ServicePath = this.ServicePath;
            }
            if (!string.IsNullOrEmpty(this.GetCompletionListServiceMethod))
            {
                lookup.GetCompletionListServiceMethod = this.GetCompletionListServiceMethod;
            }
            if (!string.IsNullOrEmpty(this.GetKeyValueServiceMethod))
            {
                lookup.GetKeyValueServiceMethod = this.GetKeyValueServiceMethod;
            }
            if (!string.IsNullOrEmpty(this.GetKeyAndDisplayValueServiceMethod))
            {
                lookup.GetKeyAndDisplayValueServiceMethod = this.GetKeyAndDisplayValueServiceMethod;
            }

            if (this.MinimumPrefixLength.HasValue)
            {
                lookup.MinimumPrefixLength = this.MinimumPrefixLength.Value;
            }
            if (this.CompletionSetCount.HasValue)
            {
                lookup.CompletionSetCount = this.CompletionSetCount.Value;
            }
            if (!string.IsNullOrEmpty(this.CompletionListCssClass))
            {
                lookup.CompletionListCssClass = this.CompletionListCssClass;
            }
            if (!string.IsNullOrEmpty(this.CompletionListItemCssClass))
            {
                lookup.CompletionListItemCssClass = this.CompletionListItemCssClass;
            }
            if (!string.IsNullOrEmpty(this.CompletionListHighlightedItemCssClass))
            {
                lookup.CompletionListHighlightedItemCssClass = this.CompletionListHighlightedItemCssClass;
            }
            if (this.Columns.HasValue)
            {
                lookup.Columns = this.Columns.Value;
            }

            // A value of false is copied and hides the clear button; only null leaves the
            // control's default.
            if (this.ClearImageVisible.HasValue)
            {
                lookup.ClearImageVisible = this.ClearImageVisible.Value;
            }
            if (!string.IsNullOrEmpty(this.ClearImageUrl))
            {
                lookup.ClearImageUrl = this.ClearImageUrl;
            }
            if (!string.IsNullOrEmpty(this.ClearImageCssClass))
            {
                lookup.ClearImageCssClass = this.ClearImageCssClass;
            }
        }
        #endregion

        #region ISearchClient members
        IWebCommand ISearchClient.CreateAcceptCommand(bool calledFromPopupWindow, string text, string[] requiredParameters)
        {
            return null;
        }

        IWebCommand ISearchClient.CreateCancelCommand(bool calledFromPopupWindow, string text)
        {
            return null; 
        }
        #endregion
    }
}
