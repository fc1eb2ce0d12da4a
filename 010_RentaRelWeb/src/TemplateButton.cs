/*
 * A span-rendered button that raises Click through the page's postback mechanism. OnPreRender
 * registers its script block and script files once per page. AddAttributesToRender builds one
 * onclick script: the confirmation, then the caller's own onclick, then the postback call followed
 * by "return false". RenderContents writes either the encoded text or the template, filled with
 * the named properties read by reflection.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RentaRel.Web
{
    /// <summary>
    /// A button whose look is an HTML template. The template is a format string whose placeholders
    /// {0}, {1}, ... take the values of the button's properties named in TemplateArguments (for
    /// example "Text;ToolTip"); without a template the button shows its text. A click runs the
    /// onclick attribute, after the confirmation when one is set, and then posts back to raise
    /// <see cref="Click"/> unless the script returns first.
    /// </summary>
    [ToolboxData("<{0}:TemplateButton runat=server></{0}:TemplateButton>")]
    [DefaultEvent("Click")]
    public class TemplateButton : WebControl, IPostBackEventHandler
    {
        public TemplateButton()
            : base(HtmlTextWriterTag.Span)
        {
        }

        [Category("Appearance"), DefaultValue("")]
        [Description("Text of the button.")]
        public virtual string Text
        {
            get { return (string)ViewState["Text"] ?? ""; }
            set { ViewState["Text"] = value; }
        }

        [Category("Behavior"), DefaultValue(null)]
        [Description("HTML template/format of the button.")]
        public virtual string Template
        {
            get { return (string)ViewState["Template"]; }
            set { ViewState["Template"] = value; }
        }

        [Category("Behavior"), DefaultValue(null)]
        [Description("Semicolon delimitted names of the button properties which are formatted as defined by Template.")]
        public virtual string TemplateArguments
        {
            get { return (string)ViewState["TemplateArguments"]; }
            set { ViewState["TemplateArguments"] = value; }
        }

        [Category("Behavior"), DefaultValue(null)]
        [Description("Client side script which is used in Template.")]
        public virtual string ClientScriptBlock
        {
            get { return (string)ViewState["ClientScriptBlock"]; }
            set { ViewState["ClientScriptBlock"] = value; }
        }

        [Category("Behavior"), DefaultValue(null)]
        [Description("Semicolon delimitted JavaScript URLs/files which should be included in the page.")]
        public virtual string ClientScriptIncludeUrls
        {
            get { return (string)ViewState["ClientScriptIncludeUrls"]; }
            set { ViewState["ClientScriptIncludeUrls"] = value; }
        }

        [Category("Behavior"), DefaultValue(null)]
        [Description("Message the user confirms before the click is carried out.")]
        public virtual string ConfirmationMessage
        {
            get { return (string)ViewState["ConfirmationMessage"]; }
            set { ViewState["ConfirmationMessage"] = value; }
        }

        [Category("Action")]
        [Description("Fires when the button is clicked.")]
        public event EventHandler Click;

        protected virtual void OnClick(EventArgs e)
        {
            if (Click != null)
                Click(this, e);
        }

        /// <summary>
        /// The event argument is ignored, because the rendered postback reference always passes an
        /// empty one.
        /// </summary>
        void IPostBackEventHandler.RaisePostBackEvent(string eventArgument)
        {
            OnClick(EventArgs.Empty);
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);

            // The script is also used as its own key, so several buttons with the same script
            // register it only once.
            if (!String.IsNullOrEmpty(ClientScriptBlock))
                Page.ClientScript.RegisterClientScriptBlock(typeof(TemplateButton), ClientScriptBlock, ClientScriptBlock, true);

            if (!String.IsNullOrEmpty(ClientScriptIncludeUrls))
            {
                // Each trimmed URL is its own key, so a file listed by several buttons is included
                // once; ResolveClientUrl turns "~/" paths into paths the browser can use.
                foreach (string url in ClientScriptIncludeUrls.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                    Page.ClientScript.RegisterClientScriptInclude(typeof(TemplateButton), url.Trim(), ResolveClientUrl(url.Trim()));
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // The onclick attribute is written here, in full, so the base must not write it again.
            string onclick = Attributes["onclick"];
            Attributes.Remove("onclick");
            base.AddAttributesToRender(writer);
            // Puts the attribute back after the base has written the others, so the collection
            // still holds it after rendering.
            if (onclick != null)
                Attributes["onclick"] = onclick;

            // A disabled button gets no onclick, so it neither confirms nor posts back.
            if (IsEnabled)
            {
                string script = "";
                // A cancelled confirmation returns before the caller's script and the postback
                // run.
                if (!String.IsNullOrEmpty(ConfirmationMessage))
                    script += "if (!confirm('" + JScript.CleanString(ConfirmationMessage) + "')) return false; ";
                // A separator is added only when one is missing: "doIt()" and "doIt();" both
                // become "doIt(); ".
                if (!String.IsNullOrEmpty(onclick))
                    script += onclick.TrimEnd() + (onclick.TrimEnd().EndsWith(";") ? " " : "; ");
                // The trailing "return false" stops the browser's default action, so the postback
                // call is the only effect of the click.
                script += Page.ClientScript.GetPostBackEventReference(this, "") + "; return false;";
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick, script);
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            if (String.IsNullOrEmpty(Template))
            {
                writer.Write(HttpUtility.HtmlEncode(Text));
                return;
            }

            // With TemplateArguments "Text;ToolTip", placeholder {0} gets Text and {1} gets
            // ToolTip. Names are looked up on the runtime type, so properties of derived buttons
            // can be used.
            string[] names = (TemplateArguments ?? "").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            object[] values = new object[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                PropertyInfo prop = GetType().GetProperty(names[i].Trim());
                // Each value is attribute-encoded before it goes into the template, and the
                // template itself is written as given.
                values[i] = HttpUtility.HtmlAttributeEncode(Convert.ToString(prop.GetValue(this, null)));
            }
            writer.Write(String.Format(Template, values));
        }
    }
}
