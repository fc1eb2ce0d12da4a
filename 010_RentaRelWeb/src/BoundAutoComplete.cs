using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RentaRel.Web
{
    /// <summary>
    /// A lookup text box that completes what the user types: the text box shows the display value, a hidden box holds
    /// the key. When a service is set, the completion list comes from its <see cref="GetCompletionListServiceMethod"/>
    /// (a script service method called with prefixText, count and contextKey, the last being
    /// <see cref="SearchProviderKey"/>, that returns texts), and the key of the chosen text from
    /// <see cref="GetKeyAndDisplayValueServiceMethod"/> (key and text) or <see cref="GetKeyValueServiceMethod"/>
    /// (key), each called with text and contextKey. A search provider writes key and text back through the accept
    /// command.
    /// </summary>
    [ToolboxData("<{0}:BoundAutoComplete runat=server></{0}:BoundAutoComplete>")]
    public class BoundAutoComplete : TextBox, IBoundLookupControl
    {
        private const string AutoCompleteScript = @"
function Biz_BoundAutoComplete_Call(url, args, done) {
  var r = new XMLHttpRequest(); r.open('POST', url, true);
  r.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
  r.onreadystatechange = function() { if (r.readyState == 4 && r.status == 200) done(JSON.parse(r.responseText).d); };
  r.send(JSON.stringify(args));
}
function Biz_BoundAutoComplete_Complete(box, listId, url, minChars, count, contextKey) {
  if (!url || box.value.length < minChars) return;
  Biz_BoundAutoComplete_Call(url, { prefixText: box.value, count: count, contextKey: contextKey }, function(items) {
    var list = document.getElementById(listId); list.innerHTML = '';
    for (var i = 0; i < items.length; i++) { var o = document.createElement('option'); o.value = items[i]; list.appendChild(o); }
  });
}
function Biz_BoundAutoComplete_Choose(box, valId, keyAndTextUrl, keyUrl, contextKey) {
  var val = document.getElementById(valId);
  if (box.value == '') { val.value = ''; return; }
  if (keyAndTextUrl) Biz_BoundAutoComplete_Call(keyAndTextUrl, { text: box.value, contextKey: contextKey }, function(d) { val.value = d[0]; box.value = d[1]; });
  else if (keyUrl) Biz_BoundAutoComplete_Call(keyUrl, { text: box.value, contextKey: contextKey }, function(d) { val.value = d; });
}
";

        private readonly TextBox selectedValueTxt = new TextBox();
        private readonly Label errorLbl = new Label();
        private FieldAccessMode accessMode;
        private string readOnlyCssClass = "";
        private int minimumPrefixLength = 3;
        private int completionSetCount = 10;
        private bool clearImageVisible = true;

        public BoundAutoComplete()
        {
            this.Controls.Add(this.selectedValueTxt);
            this.selectedValueTxt.Style["display"] = "none";
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            this.selectedValueTxt.ID = this.ClientID + "__Value";
        }

        #region Properties

        /// <summary>
        /// Gets or sets the key of the search provider that supplies the completions; sent as the contextKey.
        /// </summary>
        [Category("Behavior"), DefaultValue(null)]
        public string SearchProviderKey { get; set; }

        /// <summary>
        /// Gets or sets the URL of the service that completes the text.
        /// </summary>
        [Category("Behavior"), DefaultValue(null)]
        public string ServicePath { get; set; }

        [Category("Behavior"), DefaultValue(null)]
        public string GetCompletionListServiceMethod { get; set; }

        [Category("Behavior"), DefaultValue(null)]
        public string GetKeyValueServiceMethod { get; set; }

        [Category("Behavior"), DefaultValue(null)]
        public string GetKeyAndDisplayValueServiceMethod { get; set; }

        /// <summary>
        /// Gets or sets how many characters must be typed before completions are fetched.
        /// </summary>
        [Category("Behavior"), DefaultValue(3)]
        public int MinimumPrefixLength
        {
            get { return this.minimumPrefixLength; }
            set { this.minimumPrefixLength = value; }
        }

        /// <summary>
        /// Gets or sets how many completions are fetched at a time.
        /// </summary>
        [Category("Behavior"), DefaultValue(10)]
        public int CompletionSetCount
        {
            get { return this.completionSetCount; }
            set { this.completionSetCount = value; }
        }

        [Category("Appearance"), DefaultValue(null)]
        public string CompletionListCssClass { get; set; }

        [Category("Appearance"), DefaultValue(null)]
        public string CompletionListItemCssClass { get; set; }

        [Category("Appearance"), DefaultValue(null)]
        public string CompletionListHighlightedItemCssClass { get; set; }

        /// <summary>
        /// Gets or sets whether the image that clears key and text is shown (when <see cref="ClearImageUrl"/> is set).
        /// </summary>
        [Category("Appearance"), DefaultValue(true)]
        public bool ClearImageVisible
        {
            get { return this.clearImageVisible; }
            set { this.clearImageVisible = value; }
        }

        [Category("Appearance"), DefaultValue(null)]
        public string ClearImageUrl { get; set; }

        [Category("Appearance"), DefaultValue(null)]
        public string ClearImageCssClass { get; set; }

        /// <summary>
        /// Gets or sets the CSS class of the text box when it is read-only; empty keeps its CssClass.
        /// </summary>
        [Category("Appearance"), DefaultValue("")]
        public string ReadOnlyCssClass
        {
            get { return this.readOnlyCssClass; }
            set { this.readOnlyCssClass = value != null ? value.Trim() : ""; }
        }

        /// <summary>
        /// Gets or sets whether key and text can be changed.
        /// </summary>
        [Category("Behavior"), DefaultValue(typeof(FieldAccessMode), "Automatic")]
        public FieldAccessMode AccessMode
        {
            get { return this.accessMode; }
            set { this.accessMode = value; }
        }

        /// <summary>
        /// Gets or sets the key of the chosen item.
        /// </summary>
        [Browsable(false)]
        public string SelectedValue
        {
            get { return this.selectedValueTxt.Text; }
            set { this.selectedValueTxt.Text = value; }
        }

        /// <summary>
        /// Gets the name of the script function that sets key and text, which the accept command calls.
        /// </summary>
        [Browsable(false)]
        public string DisplayValuesJScript
        {
            get { return this.ClientID + "__SetVals"; }
        }

        [Browsable(false)]
        public Control SelectedValueControl
        {
            get { return this.selectedValueTxt; }
        }

        [Browsable(false)]
        public Control TextControl
        {
            get { return this; }
        }

        #endregion

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            JScript.RegisterClientScriptBlock(AutoCompleteScript, true);
            JScript.RegisterClientScriptBlock(string.Format(
                "function {0}(key, text) {{ document.getElementById('{1}').value = key; document.getElementById('{2}').value = text; }}",
                this.DisplayValuesJScript, this.selectedValueTxt.ClientID, this.ClientID), true);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            bool readOnly = this.accessMode == FieldAccessMode.ReadOnly;
            if (readOnly)
            {
                this.ReadOnly = true;
                if (this.readOnlyCssClass != "")
                    this.CssClass = this.readOnlyCssClass;
            }
            else if (!string.IsNullOrEmpty(this.ServicePath))
            {
                string listId = this.ClientID + "__List";
                this.Attributes["list"] = listId;
                this.Attributes["autocomplete"] = "off";
                this.Attributes["oninput"] = string.Format("Biz_BoundAutoComplete_Complete(this, '{0}', '{1}', {2}, {3}, '{4}')",
                    listId, MethodUrl(this.GetCompletionListServiceMethod), this.minimumPrefixLength, this.completionSetCount,
                    JScript.CleanString(this.SearchProviderKey));
                this.Attributes["onchange"] = string.Format("Biz_BoundAutoComplete_Choose(this, '{0}', '{1}', '{2}', '{3}')",
                    this.selectedValueTxt.ClientID, MethodUrl(this.GetKeyAndDisplayValueServiceMethod),
                    MethodUrl(this.GetKeyValueServiceMethod), JScript.CleanString(this.SearchProviderKey));
                writer.AddAttribute(HtmlTextWriterAttribute.Id, listId);
                if (!string.IsNullOrEmpty(this.CompletionListCssClass))
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, this.CompletionListCssClass);
                writer.RenderBeginTag("datalist");
                writer.RenderEndTag();
            }

            base.Render(writer);
            this.selectedValueTxt.RenderControl(writer);

            if (!readOnly && this.clearImageVisible && !string.IsNullOrEmpty(this.ClearImageUrl))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Src, this.ResolveClientUrl(this.ClearImageUrl));
                if (!string.IsNullOrEmpty(this.ClearImageCssClass))
                    writer.AddAttribute(HtmlTextWriterAttribute.Class, this.ClearImageCssClass);
                writer.AddAttribute(HtmlTextWriterAttribute.Alt, "");
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, this.DisplayValuesJScript + "('', '');");
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();
            }

            if (this.errorLbl.Text != null && this.errorLbl.Text.Trim() != "")
            {
                this.errorLbl.ForeColor = Color.Red;
                writer.Write("<br />");
                this.errorLbl.RenderControl(writer);
            }
        }

        /// <summary>The URL of the service method, or an empty string when either is not set.</summary>
        private string MethodUrl(string method)
        {
            if (string.IsNullOrEmpty(this.ServicePath) || string.IsNullOrEmpty(method))
                return "";
            return JScript.CleanString(this.ResolveClientUrl(this.ServicePath) + "/" + method);
        }

        #region ISearchClient Members

        /// <summary>
        /// Creates the command that writes the first two parameters, key and text, into the control.
        /// </summary>
        public IWebCommand CreateAcceptCommand(bool calledFromPopupWindow, string text, string[] requiredParameters)
        {
            if (requiredParameters == null || requiredParameters.Length == 0)
                throw new ArgumentException("At least one parameter must be provided.", "requiredParameters");

            StringBuilder script = new StringBuilder();
            if (calledFromPopupWindow)
                script.Append("parent.");
            script.Append(this.DisplayValuesJScript);
            script.Append(requiredParameters.Length > 1 ? "('{0}', '{1}')" : "('{0}', '{0}')");
            return new JsCommand(null, text, script.ToString(), requiredParameters);
        }

        /// <summary>
        /// Creates a command that leaves key and text as they are: the control opens no window to close.
        /// </summary>
        public IWebCommand CreateCancelCommand(bool calledFromPopupWindow, string text)
        {
            return new JsCommand(null, text, "");
        }

        #endregion

        #region IBoundControl Members

        public string TwoWayBoundProperty
        {
            get { return "SelectedValue"; }
        }

        public string[] OneWayBoundProperties
        {
            get { return new string[] { "Text" }; }
        }

        [Browsable(false)]
        public ITextControl ErrorLabel
        {
            get { return this.errorLbl; }
        }

        [Browsable(false)]
        ITextControl IBoundControl.CaptionLabel
        {
            get { return null; }
        }

        [Browsable(false)]
        ITextControl IBoundControl.TooltipLabel
        {
            get { return null; }
        }

        [Browsable(false)]
        Control IBoundControl.RequiredFieldIndicatorControl
        {
            get { return null; }
        }

        #endregion
    }
}
