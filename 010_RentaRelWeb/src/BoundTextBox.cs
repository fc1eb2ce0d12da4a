using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
  /// <summary>
  ///   <para>Textbox control that can display data from a business object.</para>
  /// </summary>
  [DefaultProperty("Text"), ToolboxData("<{0}:BoundTextBox runat=server></{0}:BoundTextBox>")]
  public class BoundTextBox : TextBox, IBoundControl, IValidator
  {
    /// <summary>
    /// Client-side keypress filter, registered once per page from OnPreRender. Control characters
    /// (code below 32, such as backspace and tab) and an empty allowed list always pass, so only
    /// printable characters are checked against the list.
    /// </summary>
    private const string Biz_BoundTextBox_IsAllowedKeyPress =
      "function Biz_BoundTextBox_IsAllowedKeyPress(ctlSender, evt, sAllowedChars){ "
      + "var iKeyCode = (evt.charCode >= 0) ? evt.charCode : evt.keyCode; "
      + "var bIsControlChar = (iKeyCode < 32); "
      + "var bIsNullOrEmpty = (sAllowedChars == null || sAllowedChars == \"\"); "
      + "if (bIsControlChar || bIsNullOrEmpty)  return true; "
      + "var sChar = String.fromCharCode(iKeyCode); "
      + "var bIsAllowed = sAllowedChars.indexOf(sChar) >= 0; "
      + "return bIsAllowed;}";
    /// <summary>
    /// The allowed list is placed inside a JavaScript double-quoted string as given, so a list
    /// holding a double quote or backslash changes the script text instead of being matched as a
    /// character.
    /// </summary>
    private const string JsCheckAllowedChars = "return Biz_BoundTextBox_IsAllowedKeyPress(this, event, \"{0}\");";

    #region fields

    /// <summary>
    /// Defaults to the enum's zero value; the designer default states Automatic, which
    /// IsInReadOnlyMode resolves from the bound field.
    /// </summary>
    private FieldAccessMode accessMode;
    private ReadOnlyModeControl readOnlyMode = ReadOnlyModeControl.Label;

    //error display fields
    private Label errorLbl = new Label();
    /// <summary>
    /// Defaults to the enum's zero value, while the designer attribute names Below as the default.
    /// </summary>
    private ErrorLocation errorLocation;

    //fields linking to business object's field
    private IBindableField bizField;

    //style and color fields
    private string editCss = "";
    private string readOnlyCss = "";
    /// <summary>
    /// An empty list turns off both the script registration and the onkeypress attribute.
    /// </summary>
    private string allowedChars = "";
    private Color errorColor = Color.Red;
    private bool fieldCaptionIsDefaultToolTip = true;
    #endregion

    /// <summary>
    ///   <para>Creates a new instance of the class.</para>
    /// </summary>
    public BoundTextBox(){}

    #region control life-cycle handlers

    /// <summary>
    /// Raises the init event. Adds itself to parent page's validators.
    /// </summary>
    /// <param name="e">EventArgs</param>
    protected override void OnInit(EventArgs e)
    {
      base.OnInit(e);
      // Registering as a page validator makes Page.IsValid reflect ErrorText, and the validation
      // summary picks up the message through IValidator.ErrorMessage.
      AddMyselfToParentPageValidators();
    }

    void AddMyselfToParentPageValidators()
    {
      // Page must already be assigned here, which is why this runs only after base.OnInit.
      Page.Validators.Add(this);
    }

    #endregion

    #region control properties

    /// <summary>
    ///   Gets or sets the CSS class in non readonly mode.
    /// </summary>
    [DefaultValue(""), Category("Behavior"), 
    Bindable(false), Description("Cascading Style Sheet (CSS) class rendered by the Web server control on the client.")]
    public override string CssClass
    {
      get 
      {
        return editCss;
      }
      set 
      {
        // Kept separately from base.CssClass so the label rendering can fall back to the edit
        // class when no read-only class is set.
        editCss = (value != null) ? value.Trim() : "";
        base.CssClass = editCss;
      }
    }

    /// <summary>
    ///   Gets or sets the CSS class in readonly mode.
    /// </summary>
    [DefaultValue(""), Category("Behavior"), 
    Bindable(false), Description("Cascading Style Sheet (CSS) class rendered by the Web server control on the client when the control is in read-only mode.")]
    public string ReadOnlyCssClass 
    {
      get 
      {
        return readOnlyCss;
      }
      set 
      {
        readOnlyCss = (value != null) ? value.Trim() : "";
      }
    }

    /// <summary>
    /// Whether the field caption should be used as default tooltip.
    /// </summary>
    [DefaultValue(true), Category("Behavior"), Bindable(false),
    Description("Whether the caption of the bound field is used as default tooltip.")]
    public virtual bool FieldCaptionIsDefaultToolTip
    {
      get { return fieldCaptionIsDefaultToolTip; }
      set { fieldCaptionIsDefaultToolTip = value; }
    }

    /// <summary>
    ///   Gets or sets the mode in which control must be rendered when control is not
    ///   <see cref="FieldAccessMode.Edit"/>.
    /// </summary>
    [DefaultValue(ReadOnlyModeControl.Label), Category("Behavior"), Bindable(false),
    Description("Type of control rendered in ReadOnly access mode.")]
    public virtual ReadOnlyModeControl ReadOnlyMode
    {
      set { readOnlyMode = value; }
      get { return readOnlyMode; }
    }
    
    /// <summary>
    ///   Gets or sets a value representing the CSS class to apply to the error label of this 
    ///   control.
    /// </summary>
    [DefaultValue(null), Category("Appearance"), Bindable(false),
    Description("CSS Class name applied to the error label.")]
    public virtual string ErrorCss
    {
      set { errorLbl.CssClass = value; }
      get { return errorLbl.CssClass; }
    }
    
    /// <summary>
    ///   Gets or sets a value representing the color of the error displayed when control's value 
    ///   is invalid.
    /// </summary>
    [DefaultValue(typeof(Color), "Red"), Category("Appearance"), Bindable(false),
    TypeConverter(typeof(WebColorConverter)),
    Description("Color of the error text.")]
    public virtual Color ErrorColor
    {
      set { errorColor = value; }
      get { return errorColor; }
    }

    /// <summary>
    ///   Gets or sets the value representing the text displayed when control's value is
    ///   invalid. Usually set programmatically.
    /// </summary>
    [DefaultValue(""), Category("Appearance"), Bindable(false),
    Description("Error text displayed in the error label or in the page's validation summary. Usually set programmatically.")]
    public virtual string ErrorText
    {
      get { return errorLbl.Text; }
      set { errorLbl.Text = value; }
    }
    
    /// <summary>
    ///   Gets the indicator displayed when control's value is invalid. Use it in the 
    ///   <see cref="ErrorText"/>.
    /// </summary>
    /// <remarks>
    ///   Indicator is meant for use when <see cref="ErrorLocation"/> 
    ///   property is set to <see cref="RentaRel.Web.ErrorLocation.ValidationSummary"/>. In this case it must be
    ///   incorporated into the <see cref="ErrorText"/>.
    /// </remarks>
    [DefaultValue("*"), Category("Appearance"), Bindable(false), 
    Description("Indicator placed by the control if it contains an invalid value. Displayed only when the error text is displayed in the validation summary.")]
    public virtual string ErrorIndicator
    {
      // Always returns "*"; the setter discards whatever is assigned.
      get { return "*"; }
      set { }
    }

    /// <summary>
    ///   Gets or sets a value representing the location of the <see cref="ErrorText"/>. 
    /// </summary>
    [DefaultValue(typeof(ErrorLocation), "Below"), Category("Appearance"), 
    Bindable(false),
    Description("Specifies where the error text is located.")]
    public virtual ErrorLocation ErrorLocation
    {
      set { errorLocation = value; }
      get { return errorLocation; }
    }

    /// <summary>
    ///   Gets or sets a value representing whether the control's content should be rendered in
    ///   Edit or ReadOnly mode.
    /// </summary>
    [DefaultValue(typeof(FieldAccessMode), "Automatic"), Category("Behavior"), 
    Bindable(false),
    Description("Indicates whether the contents of the control can be changed.")]
    public FieldAccessMode AccessMode
    {
      set{accessMode = value;}
      get{return accessMode;}
    }
    
    /// <summary>
    ///   Gets or Sets the <see cref="RentaRel.BusinessLayer.IBindableField"/> to which
    ///   the control is bound. Set programmatically.
    /// </summary>
    [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
    Description("Business class' property to which the control is bound. Set programmatically.")]
    public virtual IBindableField BusinessField 
    {
      get { return bizField; }
      set { bizField = value; }
    }

    #endregion

    #region business logic

    /// <summary>
    /// Adds error from list of <see cref="BusinessRule"/>s to the <see cref="ErrorText"/>.
    /// </summary>
    /// <param name="rules">The collection of <see cref="BusinessRule"/>s.</param>
    /// <param name="formatter">The message formatter.</param>
    public virtual void AppendError(BusinessRuleCollection rules, IMessageFormatter formatter) 
    {
      // BusinessField must be set before this is called; a null field fails here rather than being
      // skipped.
      BusinessRuleCollection broken = rules.GetRulesForField(BusinessField.BindingName, true);
      // Messages accumulate across calls with a trailing space, so call ClearError before a fresh
      // validation pass. For example, two calls with the messages "A" and "B" leave the text "A B
      // ".
      ErrorText = ErrorText + broken.ToString(formatter) + " ";
    }

    /// <summary>
    ///   Clears the control's <see cref="ErrorText"/>.
    /// </summary>
    public virtual void ClearError() 
    {
      ErrorText = "";
    }

    #endregion

    #region IValidator implementation

    string IValidator.ErrorMessage
    {
      get 
      {
        // Only the summary location exposes text to the ValidationSummary; the Below and Right
        // locations render the text next to the control instead.
        if (errorLocation == ErrorLocation.ValidationSummary) 
        {
          return ErrorText;
        }
        return "";
      }
      set { }
    }

    /// <summary>
    /// This does nothing because validity is decided entirely by ErrorText, which business rule
    /// checks set from outside.
    /// </summary>
    void IValidator.Validate() {}
    
    bool IValidator.IsValid
    {
      get 
      {
        // Whitespace-only text counts as valid, matching the check RenderErrorMessage uses to
        // decide whether to render.
        if (ErrorText == null || ErrorText.Trim() == "") 
        {
          return true;
        }
        return false;
      }
      set {}
    }

    /// <summary>
    /// Allows restricting which characters a user can type into the textbox.
    /// </summary>
    [Bindable(false), Description("Characters a user is allowed to enter. Client-side rejects characters not in the list."),
    Category("Behavior"), DefaultValue("")]
    public string AllowedChars
    {
      get { return allowedChars; }
      set { allowedChars = value; }
    }

    protected override void OnPreRender(EventArgs e)
    {
      base.OnPreRender(e);
      // The script is emitted only when a list is set; Render adds the matching onkeypress call
      // under the same condition.
      if (!string.IsNullOrEmpty(AllowedChars))
        JScript.RegisterClientScriptBlock(Biz_BoundTextBox_IsAllowedKeyPress, true);
    }

    /// <summary>
    /// Outputs server control content to a provided System.Web.UI.HtmlTextWriter object
    /// and stores tracking information about the control if tracing is enabled.
    /// </summary>
    /// <param name="output">
    /// The System.Web.UI.HtmlTextWriter object that receives the control content.
    /// </param>
    protected override void Render(HtmlTextWriter output) 
    {
      bool isReadOnlyLabel = false;
      bool isReadOnlyTextBox = false;

      // determine whether the content is rendered in read only mode, is so
      // determine wheter it should be rendered as a Label or as readonly TextBox.
      if (IsInReadOnlyMode()) 
      {
        isReadOnlyLabel = ReadOnlyMode == ReadOnlyModeControl.Label;
        isReadOnlyTextBox = ReadOnlyMode == ReadOnlyModeControl.TextBox;
      }

      if (isReadOnlyLabel)
      {
        RenderAsReadOnlyLabel(output);
      }
      else if (isReadOnlyTextBox) 
      {
        // The caption is copied into ToolTip only while ToolTip is empty, so an explicit tooltip
        // always wins, and the copied value then persists on the control.
        if (FieldCaptionIsDefaultToolTip && string.IsNullOrEmpty(ToolTip) && bizField != null)
        {
            ToolTip = bizField.Caption;
        }
        // This uses the HTML readonly attribute rather than ReadOnly, so the box stays rendered
        // with its edit styling while the browser blocks typing.
        Attributes["readonly"] = "readonly";
        base.Render(output);
      }
      else 
      {
        if (FieldCaptionIsDefaultToolTip && string.IsNullOrEmpty(ToolTip) && bizField != null)
        {
            ToolTip = bizField.Caption;
        }

        // The keypress filter is attached only in edit mode; a read-only box gets no handler.
        if (!string.IsNullOrEmpty(AllowedChars))
          Attributes.Add("onkeypress", string.Format(JsCheckAllowedChars, AllowedChars));
        
        base.Render(output);
      }
      // Errors are rendered in every mode, including the read-only label.
      RenderErrorMessage(output);
    }

    bool IsInReadOnlyMode() 
    {
      bool isReadOnly;
      switch (AccessMode) 
      {
        case FieldAccessMode.Automatic:
        // A null field counts as editable in Automatic mode.
        if (bizField != null && bizField.IsReadOnly)               
          isReadOnly = true;               
        else 
          isReadOnly = false;
        break;
        
        case FieldAccessMode.Edit:
        isReadOnly = false;
        break;
        
        case FieldAccessMode.ReadOnly:
        isReadOnly = true;
        break;

        // Reached only for values outside the three declared members, for example an integer cast
        // to the enum.
        default: throw new Exception("Unsupported field access mode: " + accessMode + ".");
      }
      return isReadOnly;
    }

    void RenderAsReadOnlyLabel(HtmlTextWriter output) 
    {
      Label visLbl = new Label();
      // Copies id, style and other base attributes so the label stands where the input would have
      // been. No input element is rendered, so no value is posted back from this control in label
      // mode.
      visLbl.CopyBaseAttributes(this);
      visLbl.CssClass = readOnlyCss != "" ? readOnlyCss : editCss;
      // The text is encoded because Label writes Text raw; without this, field values would be
      // injected as markup.
      visLbl.Text = HttpUtility.HtmlEncode(Text);
      visLbl.BackColor = BackColor;
      visLbl.RenderControl(output);
    }

    void RenderErrorMessage(HtmlTextWriter output) 
    {
      if (errorLbl.Text != null && errorLbl.Text.Trim() != "") 
      {
        errorLbl.ForeColor = ErrorColor;
        // The error is recomputed on every request, so it is kept out of ViewState to stop a stale
        // message reappearing on postback.
        errorLbl.EnableViewState = false;
        switch (errorLocation) 
        {
          case ErrorLocation.Below: 
          output.Write("<br />"); 
          break;
          
          case ErrorLocation.Right: 
          output.Write("&nbsp;");
          break;

          // The label is also rendered inline for the summary location, so the text appears both
          // beside the control and in the summary.
          case ErrorLocation.ValidationSummary:
          output.Write("&nbsp;");
          break;
        }
        errorLbl.RenderControl(output);
      }
    }

    #endregion

    #region IBoundControl implementation

    #region IBoundControl implementation

    /// <summary>
    ///   Gets the name of the property that is bound in both directions.
    /// </summary>
    public string TwoWayBoundProperty
    {
      get { return "Text"; }
    }

    /// <summary>
    ///   This control has no one-way bound properties.
    /// </summary>
    public string[] OneWayBoundProperties
    {
      // Null rather than an empty array, so callers must check for null.
      get { return null; }
    }

    /// <summary>
    ///   Returns the label used to display errors.
    /// </summary>
    [Browsable(false)]
    public ITextControl ErrorLabel
    {
      get { return errorLbl; }
    }

    /// <summary>
    ///   This control has 'no caption'.
    /// </summary>
    [Browsable(false)]
    ITextControl IBoundControl.CaptionLabel
    {
      get { return null; }
    }

    /// <summary>
    /// This control has 'no tooltip label'.
    /// </summary>
    [Browsable(false)]
    ITextControl IBoundControl.TooltipLabel
    {
      get { return null; }
    }

    /// <summary>
    /// This control has 'no indicator'.
    /// </summary>
    [Browsable(false)]
    Control IBoundControl.RequiredFieldIndicatorControl
    {
      get { return null; }
    }
    #endregion

    #endregion
    public enum ReadOnlyModeControl
    {
      /// <summary>
      /// ReadOnly TextBox implemented using Label
      /// </summary>
      Label = 0,
      /// <summary>
      /// ReadOnly TextBox implemented using TextBox
      /// </summary>
      TextBox = 1
    }}
}
