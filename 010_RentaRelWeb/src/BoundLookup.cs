using System;
using System.Text;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing;
using System.Drawing.Design;
using RentaRel.BusinessLayer;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace RentaRel.Web
{
	#region BoundLookup
	/// <summary>
	/// A single line text box with two-way binding support. A BoundLookup
	/// provides a user interface for searching dictionaries or bound lookup fields.
	/// </summary>
	[
		ToolboxData("<{0}:BoundLookup runat=server></{0}:BoundLookup>"),
		Designer(typeof(BoundLookupDesigner), typeof(IDesigner)),
		DefaultEvent("ValueSelected"),
	]
	public class BoundLookup: TextBox, IValidator, ISearchPageClient, IBoundLookupControl
	{
		#region Private fields
		private const string onkeyupHandlerFormat = "if ({0} != null) clearTimeout({0}); if (document.getElementById('{3}').value.length >= {4}) {0} = setTimeout('{1}();', {2}); else {5}(); ";
		private const string InitOldTextFormat = "Biz_BoundLookup_InitOldText(this, '{0}')";
		private const string AutoCompleteFormat = "Biz_BoundLookup_AutoComplete(this, '{0}', '{1}', '{2}', {3}, '{4}', {5})";

        // Parameters: selected value textbox id, text control id, lookup div id, lookup iframe id, 
        // popup url textbox id, selected value query key, text query key, lookup top, lookup left.
        private const string displayLookupCallFormat = "Biz_BoundLookup_Display('{0}', '{1}', '{2}', '{3}', '{4}', '{5}', '{6}', {7}, {8}); ";
        
        // Parameters: lookup textbox id, lookup frame id, lookup frame iframe id
		private const string hideLookupCallFormat = "Biz_BoundLookup_Hide('{0}', '{1}', '{2}'); ";

		private Label errorLbl = new Label();
		
		private FieldAccessMode accessMode;
		private IBindableField bizField;
		private string editCss = "";
		private string readOnlyCss = "";
		private ErrorLocation errorLocation;
		private Color errorColor = Color.Red;
		private int popupLeftPx;
		private int popupTopPx;
		private int displayFieldsCount = 1;
        private string displayFieldsDelimiter = " ";
        private string selectedValueQueryKey;
        private string textQueryKey;
        private bool autoPopupOnChange;
        private string additionalDisplayControls = "";
        private bool autoPostBackOnClearOrSelect;
        private PopupPositionMode popupPosition;
        private bool updateUrlOnKeyPress;
        private int updateUrlMinKeyDelayInMs = 1000;
        private int updateUrlMinChars = 3;
        private string onClientValueSelected;
		
		private TextBox selectedValueTxt = new TextBox();
		private HtmlImage lookupBtn = new HtmlImage();
		private HtmlImage deleteBtn = new HtmlImage();
		
		private HtmlGenericControl div = new HtmlGenericControl("div");
		private HtmlGenericControl iframe = new HtmlGenericControl("iframe");
		private Button btnAutoPostBack = new Button();
		private TextBox txtPopupUrl = new TextBox();
		
		private string forcedHideLookupJScript;
		private string forcedDisplayValuesJScript;
		
		private bool fieldCaptionIsDefaultToolTip = true;
		#endregion
		
		public BoundLookup()
		{
			// Only the hidden value box is added to Controls, so only it takes part in the control
			// tree and view state. The other children are rendered by hand in Render.
			Controls.Add(selectedValueTxt);
			selectedValueTxt.Style["display"] = "none";
			btnAutoPostBack.Style["display"] = "none";
			txtPopupUrl.Style["display"] = "none";
			
			lookupBtn.Align = "top";
			lookupBtn.Style["cursor"] = "pointer";
			deleteBtn.Align = "top";
			deleteBtn.Style["cursor"] = "pointer";
			
			div.Style["position"] = "absolute";
			// The div starts hidden behind the page, and Biz_BoundLookup_Display is expected to
			// show it.
			div.Style["z-index"] = "-1";
			div.Style["visibility"] = "hidden";
			// Clicks inside the popup container are stopped so they do not act on the page beneath
			// it.
			div.Attributes["onclick"] = "javascript:return false;";
			popupLeftPx = 50;
			popupTopPx = 50;
			
			iframe.Attributes["frameBorder"] = "0";
			iframe.Attributes["width"] = "600px";
			iframe.Attributes["height"] = "500px";
			iframe.Attributes["allowTransparency"] = "true";
			div.Controls.Add(iframe);
		}

		
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			
			// Child IDs are built from ClientID, which is only final once the control is in the
			// page tree. The ID setter assigns them again when ID changes.
			AssignIDsToChildControls();
			// The control registers as its own page validator, so ErrorText set from business
			// rules makes Page.IsValid false.
			AddMyselfToParentPageValidators();
			Page.ClientScript.RegisterClientScriptResource(GetType(), "RentaRel.Web.BoundLookup.js");
		}
		
		private void AddMyselfToParentPageValidators()
		{
			Page.Validators.Add(this);
		}

		private void AssignIDsToChildControls()
		{
			div.ID = this.ClientID + "__Div";
			iframe.ID = this.ClientID + "__Frame";
			btnAutoPostBack.ID = this.ClientID + "__AutoPostBack";
			txtPopupUrl.ID = this.ClientID + "__Url";
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			
			if (Page.IsPostBack)
			{
				// Posted values are read straight from the request by client ID. These fields are
				// changed by client script, and this also applies during a postback from the
				// hidden button.
				if (ClientID != null && Page.Request[ClientID] != null)
					Text = Page.Request[ClientID];
				if (selectedValueTxt.ClientID != null && Page.Request[selectedValueTxt.ClientID] != null)
					selectedValueTxt.Text = Page.Request[selectedValueTxt.ClientID];
				// This runs after Text and SelectedValue are restored, so ValueSelected handlers
				// see the values the user just picked.
				FireValueSelectedEventIfItOccured();
			}
		}

		/// <summary>
		/// CSS Class name applied to the error label.
		/// </summary>
		[Bindable(false), Category("Appearance"), DefaultValue(null), Description("CSS Class name applied to the error label.")]
		public virtual string ErrorCss
		{
			get
			{
				return errorLbl.CssClass;
			}
			set
			{
				errorLbl.CssClass = value;
			}
		}

		/// <summary>
		/// Color of the error text.
		/// </summary>
		[TypeConverter(typeof(WebColorConverter)), Bindable(false), Category("Appearance"), DefaultValue(typeof(Color), "Red"), Description("Color of the error text.")]
		public virtual Color ErrorColor
		{
			get
			{
				return errorColor;
			}
			set
			{
				errorColor = value;
			}
		}

		/// <summary>
		/// Error text displayed in the error label or in the page's validation summary. Usually set programmatically.
		/// </summary>
		[Bindable(false), Category("Appearance"), DefaultValue(""), Description("Error text displayed in the error label or in the page's validation summary. Usually set programmatically.")]
		public virtual string ErrorText
		{
			get
			{
				return errorLbl.Text;
			}
			set
			{
				errorLbl.Text = value;
			}
		}

		/// <summary>
		/// Indicator placed by the control if it contains an invalid value. Displayed only when the error 
		/// text is displayed in the validation summary.
		/// </summary>
		[Bindable(false), Category("Appearance"), DefaultValue("*"), Description("Indicator placed by the control if it contains an invalid value. Displayed only when the error text is displayed in the validation summary.")]
		public virtual string ErrorIndicator
		{
			// The indicator is fixed at "*", and values assigned to it are ignored.
			get
			{
				return "*";
			}
			set
			{}
		}

		/// <summary>
		/// Specifies where the error text is located.
		/// </summary>
		[Bindable(false), Category("Appearance"), DefaultValue(ErrorLocation.Below), Description("Specifies where the error text is located.")]
		public virtual ErrorLocation ErrorLocation
		{
			get
			{
				return errorLocation;
			}
			set
			{
				errorLocation = value;
			}
		}

		/// <summary>
		/// Indicates whether the contents of the control can be changed.
		/// </summary>
		[Bindable(false), Category("Behavior"), DefaultValue(FieldAccessMode.Automatic), Description("Indicates whether the contents of the control can be changed.")]
		public FieldAccessMode AccessMode
		{
			get
			{
				return accessMode;
			}
			set
			{
				accessMode = value;
			}
		}

		/// <summary>
		/// Business class' property to which the control is bound. Set programmatically.
		/// </summary>
		[Description("Business class' property to which the control is bound. Set programmatically.")]
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] // It's necessary for the CustomControl's Properties window not to show this property
		public virtual IBindableField BusinessField
		{
			get
			{
				return bizField;
			}
			set
			{
				bizField = value;
			}
		}
		
		/// <summary>
		/// Shows the given validation error(s).
		/// </summary>
		public virtual void AppendError(BusinessRuleCollection rules, IMessageFormatter formatter)
		{
			// Errors are appended, not replaced, so call ClearError before validating again.
			// BusinessField must be set or this throws.
			BusinessRuleCollection errorsForThisField = rules.GetRulesForField(BusinessField.BindingName , true);
			ErrorText = ErrorText + errorsForThisField.ToString(formatter) + " ";
		}

		/// <summary>
		/// Clears validation errors from the control.
		/// </summary>
		public virtual void ClearError()
		{
			ErrorText = "";
		}

		public override string Text 
		{
			get { return base.Text; }
			set { base.Text = value; }
		}

		/// <summary>
		/// Cascading Style Sheet (CSS) class rendered by the Web server control 
		/// on the client.
		/// </summary>
		[Category("Behavior"), DefaultValue(typeof(string), ""), Description("Cascading Style Sheet (CSS) class rendered by the Web server control on the client."), Bindable(false)]
		public override string CssClass 
		{
			get { return editCss; }
			set 
			{ 
				editCss = (value == null) ? "" : value.Trim(); 
				base.CssClass = editCss; 
			}
		}

		/// <summary>
		/// Cascading Style Sheet (CSS) class rendered by the Web server control 
		/// on the client when the control is in read-only mode.
		/// </summary>
		[Category("Behavior"), DefaultValue(typeof(string), ""), Description("Cascading Style Sheet (CSS) class rendered by the Web server control on the client when the control is in read-only mode."), Bindable(false)]
		public string ReadOnlyCssClass
		{
			get { return readOnlyCss; }
			set { readOnlyCss = (value == null) ? "" : value.Trim(); }
		}

		/// <summary>
		/// Value selected in the lookup.
		/// </summary>
		[DefaultValue(""), Description("Value selected in the lookup.")]
		public virtual string SelectedValue
		{
			get
			{
				return selectedValueTxt.Text;
			}
			set
			{ 
				selectedValueTxt.Text = value;
			}
		}
		
		/// <summary>
		/// Programmatic identifier assigned to the server control.
		/// </summary>
		[Bindable(false), Category("Misc"), Description("Programmatic identifier assigned to the server control.")]
		public override string ID
		{
			get 
			{
				return base.ID;
			}
			set 
			{ 
				base.ID = value;
				AssignIDsToChildControls();
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual TextBox SelectedValueTextBox
        {
            get { return selectedValueTxt; }
        }
		
		/// <summary>
		/// URL of the popup page which performs the lookup action.
		/// </summary>
		[DefaultValue(""), Category("Behavior"), Bindable(false), Description("URL of the popup page which performs the lookup action.")]
		public virtual string PopupUrl
		{
			get
			{
				return txtPopupUrl.Text;
			}
			set
			{ 
				txtPopupUrl.Text = (value == null) ? "" : value.Trim();
			}
		}

		/// <summary>
		/// Optional popup URL query key by which the current SelectedValue property value is passed to popup page. 
		/// </summary>
		[DefaultValue(null), Category("Behavior"), Bindable(false), Description("Optional popup URL query key by which the current SelectedValue property value is passed to popup page.")]
		public virtual string SelectedValueQueryKey
        {
            get { return selectedValueQueryKey; }
            set { selectedValueQueryKey = value; }
        }

		/// <summary>
		/// Optional popup URL query key by which the current Text property value is passed to popup page. 
		/// </summary>
		[DefaultValue(null), Category("Behavior"), Bindable(false), Description("Optional popup URL query key by which the current Text property value is passed to popup page.")]
		public virtual string TextQueryKey
		{
			get { return textQueryKey; }
			set { textQueryKey = value; }
		}

		/// <summary>
		/// Automatically open the popup page after the text is modified.
		/// </summary>
		[DefaultValue(false), Category("Behavior"), Bindable(false), Description("Automatically open the popup page after the text is modified.")]
		public virtual bool AutoPopupOnChange
		{
			get
			{
				return autoPopupOnChange;
			}
			set
			{
				autoPopupOnChange = value;
			}
		}

		/// <summary>
		/// Height of the popup window/iframe.
		/// </summary>
		[DefaultValue(typeof(Unit), "500px"), Category("Appearance"), Bindable(false), Description("Height of the popup window/iframe.")]
		public virtual Unit PopupHeight
		{
			get
			{
				// Unit.Parse reads the attribute string written by the setter, "500px" by default.
				return Unit.Parse(iframe.Attributes["height"]);
			}
			set
			{
				iframe.Attributes["height"] = value.ToString();
			}
		}

		/// <summary>
		/// Popup position in pixels relative to the left edge of the document.
		/// </summary>
		[DefaultValue(50), Category("Appearance"), Bindable(false), Description("Popup position in pixels relative to the left edge of the document.")]
		public virtual int PopupLeftPx
		{
			get
			{
				return popupLeftPx;
			}
			set
			{
				popupLeftPx = value;
				div.Style["left"] = value.ToString() + "px";
			}
		}

		/// <summary>
		/// Popup position in pixels relative to the top edge of the document.
		/// </summary>
		[DefaultValue(50), Category("Appearance"), Bindable(false), Description("Popup position in pixels relative to the top edge of the document.")]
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
		/// Width of the popup window/iframe.
		/// </summary>
		[DefaultValue(typeof(Unit), "600px"), Category("Appearance"), Bindable(false), Description("Width of the popup window/iframe.")]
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
		/// Semicolon delimited IDs of the text controls which display additional fields.
		/// </summary>
		[DefaultValue(""), Category("Appearance"), Bindable(false), Description("Semicolon delimited IDs of the text controls which display additional fields.")]
		public string AdditionalDisplayControls
		{
			get
			{
				return additionalDisplayControls;
			}
			set
			{
				additionalDisplayControls = value;
			}
		}

		/// <summary>
		/// URL of the lookup button image.
		/// </summary>
		[DefaultValue(""), Category("Appearance"), Bindable(false), Description("URL of the lookup button image.")]
		public string LookupImageUrl
		{
			get
			{
				return lookupBtn.Src;
			}
			set
			{
				lookupBtn.Src = value;
			}
		}

		/// <summary>
		/// URL of the clear button image.
		/// </summary>
		[DefaultValue(""), Category("Appearance"), Bindable(false), Description("URL of the clear button image.")]
		public string ClearImageUrl
		{
			get
			{
				return deleteBtn.Src;
			}
			set
			{
				deleteBtn.Src = value;
			}
		}

		/// <summary>
		/// Indicates whether an automatic post back to the server occurs 
		/// whenever the user clears or selects lookup values.
		/// </summary>
		[DefaultValue(false), Category("Behavior"), Description("Indicates whether an automatic post back to the server occurs whenever the user clears or selects lookup values.")]
		public bool AutoPostBackOnClearOrSelect
		{
			get
			{
				return autoPostBackOnClearOrSelect;
			}
			set
			{
				autoPostBackOnClearOrSelect = value;
			}
		}

		/// <summary>
		/// How the popop window/iframe is positioned on the page.
		/// </summary>
		[DefaultValue(PopupPositionMode.Absolute), Category("Layout"), Description("How the popop window/iframe is positioned on the page.")]
		public PopupPositionMode PopupPosition
		{
			get
			{
				return popupPosition;
			}
			set
			{
				popupPosition = value;
			}
		}

		/// <summary>
		/// Whether the URL of the popup is automatically updated when the user changes the Text.
		/// </summary>
		[DefaultValue(false), Category("Behavior"), Description("Whether the URL of the popup is automatically updated when the user changes the Text.")]
		public virtual bool UpdateUrlOnKeyPress
		{
			get
			{
				return updateUrlOnKeyPress;
			}
			set
			{
				updateUrlOnKeyPress = value;
			}
		}

		/// <summary>
		/// Number of milliseconds BoundLookup waits after the last key 
		/// press occured before it updates the URL of the popup window.
		/// </summary>
		[DefaultValue(1000), Category("Behavior"), Description("Number of milliseconds BoundLookup waits after the last key press occured before it updates the URL of the popup window.")]
		public virtual int UpdateUrlMinKeyPressDelayInMs
		{
			get
			{
				return updateUrlMinKeyDelayInMs;
			}
			set
			{
				updateUrlMinKeyDelayInMs = value;
			}
		}

		/// <summary>
		/// Minimum number of chars a user has to enter before the URL of the 
		/// popup window/iframe is automatically updated and the popup is displayed.
		/// </summary>
		[DefaultValue(3), Category("Behavior"), Description("Minimum number of chars a user has to enter before the URL of the popup window/iframe is automatically updated and the popup is displayed.")]
		public virtual int UpdateUrlMinChars
		{
			get
			{
				return updateUrlMinChars;
			}
			set
			{
				updateUrlMinChars = value;
			}
		}

		/// <summary>
		/// Whether the caption of the bound field is used as default tooltip.
		/// </summary>
		[Bindable(false), DefaultValue(true), Category("Behavior"), Description("Whether the caption of the bound field is used as default tooltip.")]
        public virtual bool FieldCaptionIsDefaultToolTip
        {
            get { return fieldCaptionIsDefaultToolTip; }
            set { fieldCaptionIsDefaultToolTip = value; }
        }

		public override bool Enabled
		{
			get { return base.Enabled; }
			set 
			{ 
				base.Enabled = value; 
				
				lookupBtn.Disabled = !value;
				deleteBtn.Disabled = !value;
			}
		}

		/// <summary>
		/// The number of display fields displayed in the Text property.
		/// </summary>
		[DefaultValue(1), Category("Behavior"), Description("The number of display fields displayed in the Text property.")]
		public virtual int DisplayFieldsCount
		{
			get
			{
				return displayFieldsCount;
			}
			set
			{
				// Values below 1 become 1, so the set-values function always has at least
				// sDisplayVal.
				if (value < 1)
					displayFieldsCount = 1;
				else
					displayFieldsCount = value;
			}
		}

		/// <summary>
		/// The string which delimites the values of satellite/display fields displayed in the Text property.
		/// </summary>
		[DefaultValue(" "), Category("Behavior"), Description("The string which delimites the values of satellite/display fields displayed in the Text property.")]
		public virtual string DisplayFieldsDelimiter
		{
			get
			{
				return displayFieldsDelimiter;
			}
			set
			{
				displayFieldsDelimiter = (value == null) ? "" : value;
			}
		}

		/// <summary>
		/// Client-side script that executes when a user clears or selects lookup values.
		/// </summary>
		[DefaultValue(null), Category("Behavior"), ThemeableAttribute(false), Description("Client-side script that executes when a user clears or selects lookup values.")]
		public string OnClientValueSelected
		{
			get
			{
				return onClientValueSelected;
			}
			set
			{
				onClientValueSelected = value;
			}
		}


		[DefaultValue(""), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string HideLookupJScript
		{
			get
			{
				// By default the hide function is named after ClientID, so each instance on a page
				// gets its own global function.
				if (forcedHideLookupJScript == null)
					return ClientID + "__Hide";
				else
					return forcedHideLookupJScript;
			}
			set
			{
				if (value != null && value.Trim() != "")
					forcedHideLookupJScript = value.Trim();
				else
					forcedHideLookupJScript = null;
			}
		}
		
		/// <summary>
		/// Returns or sets the name of the JavaScript function which sets the different display fields 
		/// (SelectedValue of BoundLookup, Text of BoundLookup, Text of additional display control 
		/// 1, text of display control 2, etc.).
		/// </summary>
		[DefaultValue(""), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string DisplayValuesJScript
		{
			get
			{ 
				// This is the function the popup calls through CreateAcceptCommand and the clear
				// button calls directly, so renaming it changes both.
				if (forcedDisplayValuesJScript == null)
					return ClientID + "__SetVals";
				else
					return forcedDisplayValuesJScript;
			}
			set
			{ 
				if (value != null && value.Trim() != "")
					forcedDisplayValuesJScript = value.Trim();
				else
					forcedDisplayValuesJScript = null;
			}
		}

		string IValidator.ErrorMessage
		{
			get
			{
				// The message reaches the validation summary only in that mode. Otherwise the
				// label beside the control shows it.
				if (errorLocation == ErrorLocation.ValidationSummary)
					return ErrorText;
				else
					return "";
			}
			set
			{}
		}

		void IValidator.Validate()
		{}

		bool IValidator.IsValid
		{
			get
			{
				// Validity is decided only by whether ErrorText is blank, since Validate does
				// nothing.
				if (ErrorText == null || ErrorText.Trim() == "")
					return true;
				else
					return false;
			}
			set
			{}
		}

		/// <summary>
		/// Scripts are registered only when editable. The read-only render shows no buttons and
		/// does not need the client functions.
		/// </summary>
		protected override void OnPreRender(EventArgs e)
		{
			// If the control is not in edit mode, no client scripts are rendered.
			if (! IsInReadOnlyMode())
				RegisterClientScripts(Environment.NewLine);
		}
		
		protected override void Render(HtmlTextWriter output)
		{
            // Optionally, use the caption of the bound field as default tooltip.
            if (FieldCaptionIsDefaultToolTip && String.IsNullOrEmpty(ToolTip) && bizField != null)
                ToolTip = bizField.Caption;

			// Text boxes must not postback!
			base.AutoPostBack = false;

			// In read-only mode a label is written first and then the text box is still rendered
			// with display:none. The posted text and the hidden value therefore survive the round
			// trip while the buttons disappear.
			if (IsInReadOnlyMode())
			{
				RenderAsReadOnlyLabel(output);
				// Do not display this control or its icons.
				Style["display"] = "none";
				lookupBtn.Visible = false;
				deleteBtn.Visible = false;
			}
			
			if (AutoPopupOnChange)
				Attributes["onchange"] = GetDisplayLookupFunctionName() + "();";

			if (UpdateUrlOnKeyPress)
			{
				// Key delay is clamped to at least 100 ms and the minimum length to at least 0
				// before they are written into the client handler, so a bad property value cannot
				// produce a zero or negative timer.
				int updateUrlMinKeyPressDelayInMs = (UpdateUrlMinKeyPressDelayInMs > 100) ? UpdateUrlMinKeyPressDelayInMs : 100;
				int updateUrlMinChars = (UpdateUrlMinChars >= 0) ? UpdateUrlMinChars : 0;
				// onkeydown records the text before the key is applied, and onkeyup compares
				// against it in the client script, so both handlers must use the same variable
				// name.
				Attributes["onkeydown"] = String.Format(InitOldTextFormat, GetOldTextValueVariable());
				Attributes["onkeyup"] = String.Format(AutoCompleteFormat, GetOldTextValueVariable(), GetDisplayLookupFunctionName(), HideLookupJScript, updateUrlMinChars, GetKeyPressTimeOutIdVariable(), updateUrlMinKeyPressDelayInMs);
			}
				
			// Render the elements of the lookup control.
			base.Render(output);
			
			selectedValueTxt.RenderControl(output);

			btnAutoPostBack.RenderControl(output);

			div.RenderControl(output);

			// The URL is resolved just before it is written, so the hidden box and the popup
			// script see the resolved URL.
			txtPopupUrl.Text = WebUtil.ResolveUrl(txtPopupUrl.Text);
			txtPopupUrl.RenderControl(output);

			// Without a popup URL the lookup button is rendered with no click handler.
			if (txtPopupUrl.Text != "")
				lookupBtn.Attributes["onclick"] = GetDisplayLookupFunctionName() + "();";

			lookupBtn.RenderControl(output);

			// The handler is set on every render so the argument count follows the current
			// DisplayFieldsCount and AdditionalDisplayControls.
			if (deleteBtn.Attributes["onclick"] != null)
				deleteBtn.Attributes["onclick"] = RenderClearLookupValuesScriptBody();
			else
				deleteBtn.Attributes.Add("onclick", RenderClearLookupValuesScriptBody());
			deleteBtn.RenderControl(output);

			RenderErrorMessage(output);
		}

		private bool IsInReadOnlyMode()
		{
			switch(AccessMode)
			{
				case FieldAccessMode.Automatic:
					// Automatic mode follows the bound field's read-only flag. With no bound field
					// it is editable.
					if (bizField != null && bizField.IsReadOnly)
						return true;
					else
						return false;
				case FieldAccessMode.Edit:
					return false;
				case FieldAccessMode.ReadOnly:
					return true;
				default:
					throw new Exception("Unsupported field access mode: " + accessMode.ToString() + ".");
			}
		}

		private void RenderAsReadOnlyLabel(HtmlTextWriter output)
		{
			// Render a normal label.
			Label lbl = new Label();
			lbl.CopyBaseAttributes(this);
			// The read-only class falls back to the edit class when it is empty.
			lbl.CssClass = (readOnlyCss != "") ? readOnlyCss : editCss;
			lbl.Text = HttpUtility.HtmlEncode(Text);
			lbl.BackColor = BackColor;
			lbl.RenderControl(output);
		}

		private void RenderErrorMessage(HtmlTextWriter output)
		{
			if (errorLbl.Text != null && errorLbl.Text.Trim() != "")
			{
				errorLbl.ForeColor = ErrorColor;
				errorLbl.EnableViewState = false;
				switch(errorLocation)
				{
					case ErrorLocation.Below:
						output.Write("<br />");
						break;
					case ErrorLocation.Right:
						output.Write("&nbsp;");
						break;
					case ErrorLocation.ValidationSummary:
						output.Write("&nbsp;");
						break;
				}
				errorLbl.RenderControl(output);
			}
		}

		private void RegisterClientScripts(string newLine)
		{
			StringBuilder code = new StringBuilder();

			if (UpdateUrlOnKeyPress)
			{
				code.Append(newLine);
				code.Append("var " + GetOldTextValueVariable() + " = null; " + newLine);
				code.Append("var " + GetKeyPressTimeOutIdVariable() + " = null; " + newLine);
			}

			code.Append(RenderHideLookupScript());
			code.Append(newLine);

			code.Append(RenderSetLookupValuesScript());
			code.Append(newLine);

			code.Append(RenderDisplayLookupScript());
			code.Append(newLine);

			JScript.RegisterClientScriptBlock("BoundLookup_" + ClientID, code.ToString(), true);
		}

		// Returns the identifier of the global JavaScript variable which contains the old text value.
		private string GetOldTextValueVariable()
		{
			return this.ClientID + "__OldText";
		}

		// Returns the identifier of the global JavaScript variable which contains query timeout ids.
		private string GetKeyPressTimeOutIdVariable()
		{
			return this.ClientID + "__KeyTimeOutId";
		}
		
		private string GetDisplayLookupFunctionName()
		{
			return ClientID + "__DisplayLookup";
		}
		
		private string RenderDisplayLookupScript()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("function ");
			sb.Append(GetDisplayLookupFunctionName());
			sb.Append("(){ ");
			
			string lookupTop;
            // Absolute mode uses fixed pixel values. Below mode computes the position in the
            // browser, 20 px below the control's top offset.
            if (PopupPosition == PopupPositionMode.Absolute)
                lookupTop = PopupTopPx.ToString();
            else
                lookupTop = "20 + Biz_BoundLookup_GetElementTopOffset('" + ClientID + "', true)";

            string lookupLeft;
            if (PopupPosition == PopupPositionMode.Absolute)
                lookupLeft = PopupLeftPx.ToString();
            else
                lookupLeft = "Biz_BoundLookup_GetElementLeftOffset('" + ClientID + "', true)";

			// Query keys may be null and then are written as empty strings inside the quotes.
			sb.Append(String.Format(displayLookupCallFormat, selectedValueTxt.ClientID, ClientID, ClientID + "__Div", ClientID + "__Frame", ClientID + "__Url", SelectedValueQueryKey, TextQueryKey, lookupTop, lookupLeft));
		    
			sb.Append("} ");
			return sb.ToString();
		}

		private string RenderHideLookupScript()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("function ");
			sb.Append(HideLookupJScript);
			sb.Append("(){ ");
			
			sb.Append(String.Format(hideLookupCallFormat, ClientID, ClientID + "__Div", ClientID + "__Frame"));
			
			sb.Append("} ");
			return sb.ToString();
		}

		private string RenderSetLookupValuesScript()
		{
			// Empty AdditionalDisplayControls still splits into one empty entry, so the parameter
			// list always has one slot for it. With DisplayFieldsCount 2 and "a;b" the loop adds
			// sDisplayVal2 through sDisplayVal4, giving five parameters in all.
			string[] additionalControls = AdditionalDisplayControls.Split(';');
			string jscript = "function " + DisplayValuesJScript + "(";
			jscript+= "sKeyVal, ";
			jscript+= "sDisplayVal";
			
			// Parameter count is DisplayFieldsCount plus the number of split entries, blanks
			// included. It must match the argument count built in
			// RenderClearLookupValuesScriptBody or the clear button passes too few or too many
			// values.
			for (int i=2, count=DisplayFieldsCount + additionalControls.Length; i<=count; i++)
				jscript+= ", sDisplayVal" + i;
			
			jscript+= ")";
			
			jscript+= "{";
			jscript+= "document.getElementById('" + selectedValueTxt.ClientID + "').value = sKeyVal; ";
			jscript+= "document.getElementById('" + ClientID + "').value = Biz_BoundLookup_TrimString(sDisplayVal";
			
			// The delimiter is placed inside a single-quoted JavaScript literal as it stands, so
			// it is not escaped.
			string concatenation = " + '" + DisplayFieldsDelimiter + "'";
			for (int i = 2; i<=DisplayFieldsCount; i++)
				jscript+= concatenation + " + sDisplayVal" + i;
			jscript+= "); ";
			
			// Additional controls take the values after the display fields. With
			// DisplayFieldsCount 2, the first non-blank additional control gets sDisplayVal3.
			int secondDisplayVariable = DisplayFieldsCount + 1;
			foreach (string displayControl in additionalControls)
			{
				// Blank entries, such as the one left by a trailing semicolon, get no assignment
				// and do not use up a parameter index.
				if (displayControl.Trim() != "")
				{
					jscript+= "document.getElementById('" + displayControl + "').value = sDisplayVal" + secondDisplayVariable + "; ";
					secondDisplayVariable++;
				}
			}
			
			// The popup is hidden before the client handler and the postback run, so it is already
			// closed when they execute.
			jscript+= HideLookupJScript + "(); ";

            string cliendValueSelected = TextUtil.TrimNullableString(OnClientValueSelected);
            if (!String.IsNullOrEmpty(cliendValueSelected))
            {
                cliendValueSelected = TextUtil.EnsureSuffix(cliendValueSelected, ";");
                jscript += cliendValueSelected + " ";
            }
            // The hidden button's click posts back with its ID in the request. OnLoad looks for
            // that ID to raise ValueSelected.
            if (AutoPostBackOnClearOrSelect)
            {
                jscript += "document.getElementById('" + btnAutoPostBack.ClientID + "').click(); ";
            }

			jscript+= "}";
			return jscript;
		}
		
		
		private string RenderClearLookupValuesScriptBody()
		{
			// This must count split entries the same way RenderSetLookupValuesScript does. With
			// DisplayFieldsCount 1 and an empty list the total is 1 + 1 + 1 = 3 and the call is
			// fn('', '', '').
			int extraControlCount = AdditionalDisplayControls.Split(';').Length;
			int totalControlCount = 1 + DisplayFieldsCount + extraControlCount;
			
			string result = DisplayValuesJScript + "(";
			
			// The loop writes all but the last empty argument, and the last one closes the call
			// without a trailing comma.
			for (int i = 0; i < totalControlCount - 1; i++)
				result+= "'', ";
			
			result+= "'');";
			return result;
		}

		internal string GetDesignTimeHtml()
		{
			Unit tempWidth = PopupWidth;
			Unit tempHeight = PopupHeight;
			
			// The popup size is zeroed so the designer preview does not reserve the 600x500 frame,
			// and the real size is restored afterwards.
			PopupWidth = new Unit(0);
			PopupHeight = new Unit(0);

			StringWriter sw = new StringWriter();
			HtmlTextWriter tw = new HtmlTextWriter(sw);
			
			RenderControl(tw);

			string result = sw.GetStringBuilder().ToString();
			PopupWidth = tempWidth;
			PopupHeight = tempHeight;

			return result;
		}

		public IWebCommand CreateAcceptCommand(bool calledFromPopupWindow, string text, string[] requiredParameters)
		{
			// Each parameter becomes a quoted '{i}' placeholder filled by JsCommand. The count
			// should match the set-values function's arity.
			if (requiredParameters == null || requiredParameters.Length == 0)
				throw new ArgumentException("At least one parameter must be provided.", "requiredParameters");

			StringBuilder popupCommandScript = new StringBuilder();
			// From inside the popup iframe the functions live in the host page, so calls go
			// through parent.
			if (calledFromPopupWindow)
				popupCommandScript.Append("parent.");
		
			popupCommandScript.Append(DisplayValuesJScript);
			popupCommandScript.Append("(");
			for (int i = 0; i < requiredParameters.Length; i++)
			{
				popupCommandScript.Append("'{");
				popupCommandScript.Append(i);
				popupCommandScript.Append("}'");
				if (i < requiredParameters.Length - 1)
					popupCommandScript.Append(", ");
			}

			popupCommandScript.Append(")");
		
			JsCommand command = new JsCommand(null, text, popupCommandScript.ToString(), requiredParameters);
			return command;
		}

		public IWebCommand CreateCancelCommand(bool calledFromPopupWindow, string text)
		{
			StringBuilder resetCommandScript = new StringBuilder();
			if (calledFromPopupWindow)
				resetCommandScript.Append("parent.");
		
			resetCommandScript.Append(HideLookupJScript);
			resetCommandScript.Append("()");
		
			return new JsCommand(null, text, resetCommandScript.ToString());
		}
	
		#region ISearchClient, ISearchPageClient members

		/// <summary>
		/// Not supported. 
		/// </summary>
		[Browsable(false)]
		string ISearchClient.SearchProviderKey
		{
			get { return null; }
			set	{ }
		}

		/// <summary>
		/// Same as PopupUrl. 
		/// </summary>
		[Browsable(false)]
		string ISearchPageClient.SearchPageUrl
		{
			get { return PopupUrl; }
			set	{ PopupUrl = value; }
		}
		#endregion 
		
		/// <summary>
		/// Fires when a user clears or selects lookup values. Requires that AutoPostBackOnClearOrSelect is
		/// set to true.
		/// </summary>
		[Description("Fires when a user clears or selects lookup values. Requires that AutoPostBackOnClearOrSelect is set to true.")]
		public event EventHandler ValueSelected;
		private void FireValueSelectedEventIfItOccured()
		{
			// The hidden button's ID appears in the request only when that button caused the
			// postback.
			if (Page.Request[btnAutoPostBack.ClientID] != null)
			{
				if (ValueSelected != null)
					ValueSelected(this, new EventArgs());
			}
		}

		/// <summary>
		/// Control which contains the <b>SelectedValue</b> property.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Control which contains the <b>SelectedValue</b> property.")]
		public Control SelectedValueControl
		{
			get
			{
				return selectedValueTxt;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Control which contains the Text property.")]
		public Control TextControl 
		{
			get { return this; }
		}
		
		public string TwoWayBoundProperty
		{
			// Only SelectedValue is written back to the business object. Text is display-only.
			get { return "SelectedValue"; }
		}

		public string[] OneWayBoundProperties
		{
			get { return new string[] {"Text"}; }
		}

		[Browsable(false)]
		public ITextControl ErrorLabel 
		{
			get { return errorLbl; }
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
		
		public enum PopupPositionMode
		{
			Absolute,
			Below
		}
	}
	#endregion
}
