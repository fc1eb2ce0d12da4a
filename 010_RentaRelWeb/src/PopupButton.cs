using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Design;
using System.Text;
using System.IO;
using Util = RentaRel.BusinessLayer.TextUtil;
using WebUtil = RentaRel.Web.WebUtil;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// Button that opens a lookup page in an absolutely positioned iframe, takes back the chosen
    /// value through a hidden text box, posts the page with a hidden button and raises ItemSelected
    /// once the page has finished loading.
    /// </summary>
    [DefaultProperty("Text")]
    [ToolboxData("<{0}:PopupButton runat=server></{0}:PopupButton>")]
    [Designer(typeof(PopupButtonDesigner), typeof(IDesigner))]
    [DefaultEvent(nameof(ItemSelected))]
    public class PopupButton : WebControl, ISearchPageClient, ISearchClient, INamingContainer
    {

        //js code that displays the search dialog
        private const string displayLookupCallFormat =
              @"Biz_BoundLookup_Display('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', {7}, {8}); ";

        //js function that hides the search dialog
        private const string hideLookupCallFormat =
                @"Biz_BoundLookup_Hide('{0}', '{1}', '{2}'); ";

        //private member assignments
        private HtmlInputButton lookupBtn = new HtmlInputButton();
        /// <summary>
        /// Hidden field the popup writes the chosen value into; a non-empty value on postback is
        /// what triggers ItemSelected.
        /// </summary>
        private TextBox selectedValueTxt = new TextBox();
        private HtmlGenericControl div = new HtmlGenericControl("div");
        private HtmlGenericControl iframe = new HtmlGenericControl("iframe");
        /// <summary>
        /// Hidden submit button clicked from script so that choosing a value causes a postback.
        /// </summary>
        private Button autoSubmitBtn = new Button();
        /// <summary>
        /// The popup URL lives in a hidden text box, so it survives postbacks in view state and the
        /// client script can read it by ClientID.
        /// </summary>
        private TextBox txtPopupUrl = new TextBox();

        /// <summary>
        /// Public constructor which sets the default styles and attributes of child controls
        /// </summary>
        public PopupButton()
        {
            selectedValueTxt.Style["display"] = "none";
            autoSubmitBtn.Style["display"] = "none";

            txtPopupUrl.Style["display"] = "none";

            div.Style["position"] = "absolute";
            // The frame starts hidden and behind the page; the client display function is expected
            // to bring it forward.
            div.Style["z-index"] = "-1";
            div.Style["visibility"] = "hidden";
            // Backing fields are set directly, so no left/top style is written until the
            // properties are assigned; the script still receives 50 and 50.
            popupLeftPx = 50;
            popupTopPx = 50;

            iframe.Attributes["frameBorder"] = "0";
            iframe.Attributes["width"] = "600px";
            iframe.Attributes["height"] = "500px";

            // The iframe sits inside the div, so hiding the div hides the frame as well.
            div.Controls.Add(iframe);
        }

        /// <summary>
        /// Creates child controls
        /// </summary>
        protected override void CreateChildControls()
        {
            // Clearing first avoids adding the same child controls twice if this runs again.
            Controls.Clear();
            Controls.Add(lookupBtn);
            Controls.Add(selectedValueTxt);
            Controls.Add(autoSubmitBtn);
            Controls.Add(div);
            Controls.Add(txtPopupUrl);
        }

        /// <summary>
        /// Subscribes to page's LoadComplete event and registers the client script
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // The event is raised at LoadComplete, after postback data has loaded the hidden field
            // and after the page's own Load handlers have run.
            Page.LoadComplete += new EventHandler(FireEventIfRowSelected);
            // The script resource has to be embedded under exactly this name in the control's
            // assembly.
            Page.ClientScript.RegisterClientScriptResource(GetType(), "RentaRel.Web.BoundLookup.js");
        }

        //set of public properties

        /// <summary>
        /// Getset the accessKey
        /// </summary>
        [DefaultValue(null)]
        [Description("Access key (underlined letter) that allows quick navigation to the Web server control.")]
        [Bindable(false)]
        [Category("Behavior")]
        public override string AccessKey
        {
            get
            {
                return lookupBtn.Attributes["accessKey"];
            }
            set
            {
                lookupBtn.Attributes["accessKey"] = value;
            }
        }

        /// <summary>
        /// getset cssclass
        /// </summary>
        [Category("Appearance")]
        [Description("CSS Class name applied to the button.")]
        [DefaultValue(null)]
        [Bindable(false)]
        public override string CssClass
        {
            get
            {
                return lookupBtn.Attributes["class"];
            }
            set
            {
                lookupBtn.Attributes["class"] = value;
            }
        }


        /// <summary>
        /// getset the height of the popup
        /// </summary>
        [Category("Appearance")]
        [Bindable(false)]
        [DefaultValue(typeof(Unit), "500px")]
        [Description("Height of the popup window/iframe.")]
        public virtual Unit PopupHeight
        {
            get
            {
                // Unit.Parse throws if the attribute holds text that is not a valid unit.
                return Unit.Parse(iframe.Attributes["height"]);
            }
            set
            {
                iframe.Attributes["height"] = value.ToString();
            }
        }

        private int popupLeftPx;
        /// <summary>
        /// getset the left position of the popup
        /// </summary>
        [Category("Appearance")]
        [Bindable(false)]
        [DefaultValue(50)]
        [Description("Object position in pixels relative to the left edge of the document.")]
        public virtual int PopupLeftPx
        {
            get
            {
                return popupLeftPx;
            }
            set
            {
                popupLeftPx = value;
                // The style is written only when the property is set, so the default position of
                // 50 never reaches the div's style.
                div.Style["left"] = value.ToString() + "px";
            }
        }

        private int popupTopPx;
        /// <summary>
        /// getset the top position of the popup
        /// </summary>
        [Category("Appearance")]
        [Bindable(false)]
        [DefaultValue(50)]
        [Description("Object position in pixels relative to the top edge of the document.")]
        public virtual int PopupTopPx
        {
            get
            {
                return popupTopPx;
            }
            set
            {
                popupTopPx = value;
                div.Style["top"] = value.ToString() + "px";
            }
        }


        /// <summary>
        /// getset the Popup's Url
        /// </summary>
        [Category("Behavior")]
        [Bindable(false)]
        [DefaultValue("")]
        [Description("URL of the popup page which performs the lookup action.")]
        public virtual string PopupUrl
        {
            get
            {
                return txtPopupUrl.Text;
            }
            set
            {
                // Null is stored as an empty string and other values are trimmed; Render later
                // replaces the stored text with the resolved URL.
                txtPopupUrl.Text = (value != null) ? value.Trim() : "";
            }
        }

        /// <summary>
        /// getset the the width of the popup
        /// </summary>
        [Category("Appearance")]
        [Bindable(false)]
        [DefaultValue(typeof(Unit), "600px")]
        [Description("Width of the popup window/iframe.")]
        public virtual Unit PopupWidth
        {
            get
            {
                return Unit.Parse(iframe.Attributes["width"]);
            }
            set
            {
                iframe.Attributes["width"] = value.ToString();
            }
        }


        /// <summary>
        /// getset the buttom's text
        /// </summary>
        [Bindable(true)]
        [Localizable(true)]
        [Category("Appearance")]
        [Description("Text caption displayed in the button control.")]
        [DefaultValue("")]
        public string Text
        {
            get
            {
                return lookupBtn.Value;
            }
            set
            {
                lookupBtn.Value = value;
            }
        }

        /// <summary>
        /// getset the tool tip
        /// </summary>
        [Localizable(true)]
        [Bindable(true)]
        [Category("Behavior")]
        [Description("Text displayed when the mouse pointer hovers over the Web server control.")]
        [DefaultValue("")]
        public override string ToolTip
        {
            get
            {
                return lookupBtn.Attributes["title"] ?? "";
            }
            set
            {
                lookupBtn.Attributes["title"] = value;
            }
        }

        /// <summary>
        /// getset the width of the button
        /// </summary>
        [Bindable(false)]
        [Description("Width of the button.")]
        [Category("Appearance")]
        public override Unit Width
        {
            get
            {
                // When no width style is set, Unit.Parse receives null and returns an empty unit.
                return Unit.Parse(lookupBtn.Style["width"]);
            }
            set
            {
                lookupBtn.Style["width"] = value.ToString();
            }
        }

        private string itemDelimiter = ";";

        /// <summary>
        /// getset the string which delimitates selected items
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(";")]
        [Description("Delimites values when multiple items are selected.")]
        public virtual string ItemDelimiter
        {
            get
            {
                return itemDelimiter;
            }
            set
            {
                itemDelimiter = value;
            }
        }

        //events

        [Description("Occurs when the popup/lookup selects a value.")]
        public event CommandEventHandler ItemSelected;



        /// <summary>
        /// Raises the ItemSelected event if a value has been selected.
        /// </summary>
        private void FireEventIfRowSelected(object sender, EventArgs e)
        {
            //firs only if there is some data
            if (!String.IsNullOrEmpty(selectedValueTxt.Text))
            {
                // Fires only for a non-empty value; the field is cleared afterwards whether or not
                // there are subscribers, so a later postback does not raise the event again for
                // the same value.
                if (ItemSelected != null)
                {
                    ItemSelected(this, new CommandEventArgs("ItemSelected", selectedValueTxt.Text));
                }

                //clear the values
                selectedValueTxt.Text = "";
            }
        }

        /// <summary>
        /// Render
        /// </summary>
        protected override void Render(HtmlTextWriter output)
        {

            //render the script if only there is a popup url
            if (!String.IsNullOrEmpty(txtPopupUrl.Text))
            {
                // Any existing onclick handler is replaced, not chained, whenever a popup URL is
                // set.
                if(lookupBtn.Attributes["onclick"] != null) 
                {
                    lookupBtn.Attributes["onclick"] = RenderDisplayLookupScriptBody();
                }
                else
                {
                    // With no popup URL, the button is rendered without a display handler and does
                    // nothing on click.
                    lookupBtn.Attributes.Add("onclick", RenderDisplayLookupScriptBody());
                }
            }

            //changes the url from vitual (~/bla-bla) to http...
            txtPopupUrl.Text = WebUtil.ResolveUrl(txtPopupUrl.Text);

            //emits the two JS functions
            EmitJavaScript(output);

            //renders the button
            base.Render(output);
        }

        /// <summary>
        /// emits the JS script
        /// </summary>
        private void EmitJavaScript(HtmlTextWriter output)
        {
            output.Write("<script type=\"text/javascript\">");
            output.Write(output.NewLine);
            // Both functions are named after ID, so two PopupButtons with the same ID in different
            // naming containers would emit functions that overwrite each other.
            output.Write(RenderHideLookupScript());
            output.Write(output.NewLine);
            output.Write(RenderSetSelectedValueScript());
            output.Write(output.NewLine);
            output.Write("</script>");
        }

        /// <summary>
        /// Renders the JS method that sets the slected value
        /// </summary>
        private string RenderSetSelectedValueScript()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("function ");
            sb.Append(SetSelectedValueFunctionName);
            sb.Append("(sValue) ");
            sb.Append("{ ");

            //set the selected value to the textfield
            sb.Append("document.getElementById('");
            sb.Append(selectedValueTxt.ClientID);
            // The value is placed in the hidden field before the submit click, so it is posted
            // back and picked up at LoadComplete.
            sb.Append("').value = sValue; ");

            //call the function which hides the box
            sb.Append(HideLookupJScript);
            sb.Append("(); ");

            //click the autosubmitbutton
            sb.Append("document.getElementById('");
            sb.Append(autoSubmitBtn.ClientID);
            // Clicking the hidden submit button posts the form, which carries the selected value
            // to the server.
            sb.Append("').click();");

            sb.Append("}");
            return sb.ToString();
        }

        //renders the call to the function which displays the lookup
        private string RenderDisplayLookupScriptBody()
        {
            // The two empty strings fill the sixth and seventh arguments of the display call; top
            // and left are emitted as bare numbers, for example "50, 50".
            string func = String.Format(
                    displayLookupCallFormat,
                    selectedValueTxt.ClientID,
                    ClientID,
                    div.ClientID,
                    iframe.ClientID,
                    txtPopupUrl.ClientID,
                    "",
                    "",
                    PopupTopPx.ToString(),
                    PopupLeftPx.ToString()
                    );
            return func;
        }

        /// <summary>
        /// renders the js method that hides the lookup
        /// </summary>
        private string RenderHideLookupScript()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("function ");
            sb.Append(HideLookupJScript);
            sb.Append("(){ ");
            // Example: with ClientID "ctl1", the function body becomes
            // Biz_BoundLookup_Hide('ctl1', '<div id>', '<iframe id>').
            sb.Append(String.Format(hideLookupCallFormat, ClientID, div.ClientID, iframe.ClientID));
            sb.Append("} ");
            return sb.ToString();
        }

        /// <summary>
        /// Renders the html displayed at designtime
        /// </summary>
        internal string GetDesignTimeHtml()
        {
            StringWriter sw = new StringWriter();
            HtmlTextWriter writer = new HtmlTextWriter(sw);
            // Only the button is rendered at design time; the hidden fields, frame and script are
            // left out.
            lookupBtn.RenderControl(writer);
            string result = sw.GetStringBuilder().ToString();
            return result;
        }

        /// <summary>
        /// Creates web command that closes the popup window and sets the selected value
        /// </summary>
        /// <param name="calledFromPopupWindow">true if the command is created by popup window, false otherwise</param>
        /// <param name="text">Text of command</param>
        /// <param name="requiredParameters">Array of requred parameters</param>
        /// <returns>Accept command</returns>
        public IWebCommand CreateAcceptCommand(bool calledFromPopupWindow, string text, string[] requiredParameters)
        {
            // The accept command carries exactly one value placeholder, '{0}', so exactly one
            // parameter is required.
            if (requiredParameters == null || requiredParameters.Length != 1)
            {
                throw new ArgumentException("Exactly one parameter is required.", "requiredParameters");
            }

            StringBuilder sb = new StringBuilder();
            if (calledFromPopupWindow)
            {
                // Inside the popup iframe the functions belong to the hosting page, so they are
                // reached through parent.
                sb.Append("parent.");
            }
            sb.Append(SetSelectedValueFunctionName);
            // '{0}' is left as a placeholder for MultiChoiceCommand to fill with the selected
            // values, joined by ItemDelimiter.
            sb.Append("('{0}')");

            return new MultiChoiceCommand(null, text, sb.ToString(), requiredParameters)
            {
                Delimiter = ItemDelimiter
            };
        }

        /// <summary>
        /// Creates web command that closes the popup window
        /// </summary>
        /// <param name="calledFromPopupWindow">true if the command is created by popup window, false otherwise</param>
        /// <param name="text">Text of command</param>
        /// <returns>Cancel command</returns>
        public IWebCommand CreateCancelCommand(bool calledFromPopupWindow, string text)
        {
            StringBuilder sb = new StringBuilder();
            if (calledFromPopupWindow)
            {
                // Inside the popup iframe the functions belong to the hosting page, so they are
                // reached through parent.
                sb.Append("parent.");
            }
            sb.Append(HideLookupJScript);
            sb.Append("()");

            return new JsCommand(null, text, sb.ToString());
        }

        /// <summary>
        /// js method that hides the lookup
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string HideLookupJScript
        {
            get
            {
                // The function name is built from ID, not ClientID, and must match the name
                // emitted by RenderHideLookupScript.
                return this.ID + "__Hide";
            }
        }

        /// <summary>
        /// js method that sets the value of selectedValueText box
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SetSelectedValueFunctionName
        {
            get
            {
                // The function name is built from ID, not ClientID, and must match the name
                // emitted by RenderSetSelectedValueScript.
                return this.ID + "__SetVal";
            }
        }

        [Browsable(false)]
        string ISearchClient.SearchProviderKey
        {
            // This control has no search provider key; the getter always returns null and any
            // value set is discarded.
            get { return null; }
            set { }
        }

        [Browsable(false)]
        string ISearchPageClient.SearchPageUrl
        {
            // The search page URL is the popup URL, so setting it goes through the same trimming
            // and null handling.
            get { return PopupUrl; }
            set { PopupUrl = value; }
        }


    }
}
