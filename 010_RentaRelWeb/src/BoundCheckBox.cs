using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Drawing;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// Acts as a checkbox bound to a business field and also as a page validator, so that its error
    /// text can reach a ValidationSummary.
    /// </summary>
    [DefaultProperty("Text"), ToolboxData("<{0}:BoundCheckBox runat=server></{0}:BoundCheckBox>")]
    public class BoundCheckBox : CheckBox, IBoundControl, System.Web.UI.IValidator
    {
        private FieldAccessMode accessMode;
        private IBindableField bizField;
        private ErrorLocation errorLocation;
        /// <summary>
        /// The error label is never added to Controls; it is rendered by hand after the checkbox in
        /// RenderErrorMessage.
        /// </summary>
        private Label errorLbl = new System.Web.UI.WebControls.Label();
        private String editCss = "";
        private String readOnlyCss = "";
        private Color errorColor = Color.Red;
        /// <summary>
        /// The checkbox state maps to these two values. They default to Boolean values, and any
        /// object can replace them.
        /// </summary>
        private Object falseValue = false;
        private Object trueValue = true;
        private Boolean fieldCaptionIsDefaultToolTip = true;

        public BoundCheckBox()
            : base()
        {
        }

        /// <summary>
        /// Raises the <see cref="System.Web.UI.Control.Init"/> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> object that contains the event data.</param>
        protected override void OnInit(EventArgs e)
        {
            // The base OnInit runs first, and registration happens during Init, before the page's
            // own initialization handler, as the summary below requires.
            base.OnInit(e);
            this.AddMyselfToParentPageValidators();
        }

        /// <summary>
        /// Adds itself to Page.Validators collection. This method needs to be called
        /// before Page's Page_Init runs since the ValidationSummary control adds error
        /// messages to itself during initialization.
        /// </summary>
        private void AddMyselfToParentPageValidators()
        {
            // Needs this.Page to be set, so the control must be inside a Page by Init.
            this.Page.Validators.Add(this);
        }

        #region Properties

        /// <summary>
        /// Gets or sets the css class of the error label
        /// </summary>
        [Category("Appearance"), Description("CSS Class name applied to the error label."), Bindable(false)]
        [DefaultValue(null)]
        public virtual String ErrorCss
        {
            get
            {
                return this.errorLbl.CssClass;
            }
            set
            {
                this.errorLbl.CssClass = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the error text inside the error label.
        /// </summary>
        [Category("Appearance"), Description("Color of the error text."), Bindable(false), TypeConverter(typeof(WebColorConverter))]
        [DefaultValue(typeof(Color), "Red")]
        public virtual Color ErrorColor
        {
            get
            {
                return this.errorColor;
            }
            set
            {
                this.errorColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the text of the error label.
        /// </summary>
        [Description("Error text displayed in the error label or in the page's validation summary. Usually set programmatically."), Category("Appearance"), Bindable(false), DefaultValue("")]
        public virtual String ErrorText
        {
            get
            {
                return this.errorLbl.Text;
            }
            set
            {
                this.errorLbl.Text = value;
            }
        }

        /// <summary>
        /// Indicator placed by the control if it contains an invalid value. Displayed
        /// only when the error text is displayed in the validation summary.
        /// </summary>
        [Category("Appearance"), Bindable(false), DefaultValue("*"), Description("Indicator placed by the control if it contains an invalid value. Displayed only when the error text is displayed in the validation summary.")]
        public virtual String ErrorIndicator
        {
            get
            {
                // Always returns "*" and the setter ignores any value, so the indicator cannot be
                // changed.
                return "*";
            }
            set
            {
            }
        }

        /// <summary>
        /// Specifies where the error label is located.
        /// </summary>
        [Description("Specifies where the error text is located."), Category("Appearance"), DefaultValue(typeof(ErrorLocation), "Below"), Bindable(false)]
        public virtual ErrorLocation ErrorLocation
        {
            get
            {
                return this.errorLocation;
            }
            set
            {
                this.errorLocation = value;
            }
        }

        /// <summary>
        /// Gets or sets the Cascading Style Sheet (CSS) class rendered by the Web server control on the client.
        /// </summary>
        [DefaultValue(typeof(String), ""), Category("Behavior"), Bindable(false), Description("Cascading Style Sheet (CSS) class rendered by the Web server control on the client.")]
        public override String CssClass
        {
            get
            {
                // Returns the edit-mode class, not base.CssClass, which SetAccessMode may replace
                // with the read-only class while rendering.
                return this.editCss;
            }
            set
            {
                // Null is stored as "" and other values are trimmed, so later comparisons with ""
                // are reliable.
                this.editCss = value != null ? value.Trim() : "";
                base.CssClass = this.editCss;
            }
        }

        /// <summary>
        /// Gets or sets the Cascading Style Sheet (CSS) class rendered by the Web server control on the client when the control is in read-only mode.
        /// </summary>
        [Bindable(false), Category("Behavior"), DefaultValue(typeof(String), ""), Description("Cascading Style Sheet (CSS) class rendered by the Web server control on the client when the control is in read-only mode.")]
        public String ReadOnlyCssClass
        {
            get
            {
                return this.readOnlyCss;
            }
            set
            {
                this.readOnlyCss = value != null ? value.Trim() : "";
            }
        }

        /// <summary>
        /// Indicates whether the Caption of the bound field is used as default tooltip.
        /// </summary>
        [Category("Behavior"), Bindable(false), DefaultValue(true), Description("Whether the caption of the bound field is used as default tooltip.")]
        public virtual Boolean FieldCaptionIsDefaultToolTip
        {
            get
            {
                return this.fieldCaptionIsDefaultToolTip;
            }
            set
            {
                this.fieldCaptionIsDefaultToolTip = value;
            }
        }


        /// <summary>
        /// Default value is <c>false</c>.
        /// </summary>
        [Browsable(false), DefaultValue(false)]
        public virtual Object FalseValue
        {
            get
            {
                return this.falseValue;
            }
            set
            {
                this.falseValue = value;
            }
        }

        /// <summary>
        /// Default value is <c>true</c>.
        /// </summary>
        [DefaultValue(true), Browsable(false)]
        public virtual Object TrueValue
        {
            get
            {
                return this.trueValue;
            }
            set
            {
                this.trueValue = value;
            }
        }

        /// <summary>
        /// Indicates whether the contents of the control can be changed.
        /// </summary>
        [Bindable(false), DefaultValue(typeof(FieldAccessMode), "Automatic"), Category("Behavior"), Description("Indicates whether the contents of the control can be changed.")]
        public FieldAccessMode AccessMode
        {
            get
            {
                return this.accessMode;
            }
            set
            {
                this.accessMode = value;
            }
        }

        /// <summary>
        /// Business class' property to which the control is bound. Set programmatically.
        /// </summary>
        [Browsable(false), Description("Business class' property to which the control is bound. Set programmatically.")]
        public virtual IBindableField BusinessField
        {
            get
            {
                return this.bizField;
            }
            set
            {
                this.bizField = value;
            }
        }

        #endregion

        /// <summary>
        /// Appends the specified error message(s) to the existing information or error message(s).
        /// </summary>
        public virtual void AppendError(BusinessRuleCollection rules, IMessageFormatter formatter)
        {
            // Needs BusinessField to be set; a null field throws here. Only the rules for this
            // field are appended.
            BusinessRuleCollection errors = rules.GetRulesForField(this.BusinessField.BindingName, true);
            // Keeps earlier messages and adds a trailing space, so repeated calls give "a b "
            // rather than "ab".
            this.ErrorText = this.ErrorText + errors.ToString(formatter) + " ";
        }

        public virtual void ClearError()
        {
            this.ErrorText = "";
        }

        #region IValidator Members

        String System.Web.UI.IValidator.ErrorMessage
        {
            get
            {
                // Other locations return an empty message so that the ValidationSummary does not
                // repeat text already shown next to the control.
                if (this.errorLocation == Web.ErrorLocation.ValidationSummary)
                    return this.ErrorText;
                return "";
            }
            set
            {
            }
        }

        /// <summary>
        /// Does nothing: validity comes only from error text set through AppendError or ErrorText.
        /// </summary>
        void System.Web.UI.IValidator.Validate()
        {
        }

        Boolean System.Web.UI.IValidator.IsValid
        {
            get
            {
                // Text made only of whitespace, such as the trailing space AppendError adds, still
                // counts as valid.
                if (this.ErrorText == null || this.ErrorText.Trim() == "") return true;
                return false;
            }
            set
            {
            }
        }

        #endregion

        protected override void Render(HtmlTextWriter output)
        {
            // The tooltip is only filled from the caption when none is set, so a tooltip set
            // explicitly always wins.
            if (this.FieldCaptionIsDefaultToolTip && String.IsNullOrEmpty(this.ToolTip) && this.bizField != null)
            {
                this.ToolTip = this.bizField.Caption;
            }
            // Runs during Render, after ViewState is saved, so the Enabled and CSS changes it
            // makes are not persisted across postbacks.
            this.SetAccessMode(this.accessMode);
            base.Render(output);
            this.RenderErrorMessage(output);
        }

        private void RenderErrorMessage(HtmlTextWriter output)
        {
            // With no error text nothing is written, not even the separator.
            if (this.errorLbl.Text != null && this.errorLbl.Text.Trim() != "")
            {
                this.errorLbl.ForeColor = this.ErrorColor;
                // The error text is rendered fresh on each request and must not come back through
                // ViewState on a later postback.
                this.errorLbl.EnableViewState = false;
                switch (this.errorLocation)
                {
                    case Web.ErrorLocation.Below:
                        output.Write("<br />");
                        break;
                    case Web.ErrorLocation.Right:
                        output.Write("&nbsp;");
                        break;
                    // With the summary location the text is still rendered next to the checkbox,
                    // in addition to appearing in the summary.
                    case Web.ErrorLocation.ValidationSummary:
                        output.Write("&nbsp;");
                        break;
                }
                this.errorLbl.RenderControl(output);
            }
        }

        private void SetAccessMode(FieldAccessMode mode)
        {
            Boolean isReadOnly;
            switch (mode)
            {
                case FieldAccessMode.Automatic:
                    if (this.bizField != null && this.bizField.IsReadOnly)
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
                default:
                    // The message reads the field rather than the parameter; both are the same
                    // value because Render passes this.accessMode.
                    throw new Exception("Unsupported field access mode: " + this.accessMode.ToString() + ".");
            }
            if (isReadOnly)
            {
                // Read-only is shown as a disabled checkbox. Edit mode does not set Enabled back
                // to true, so a disabled checkbox stays disabled.
                this.Enabled = false;
                // Falls back to the edit class when no read-only class is set.
                base.CssClass = (this.readOnlyCss != "" ? this.readOnlyCss : this.editCss);
            }
            else
            {
                base.CssClass = this.editCss;
            }
        }

        #region IBoundControl Members

        public String TwoWayBoundProperty
        {
            get
            {
                // Names the property that a two-way binding reads and writes.
                return "Checked";
            }
        }

        [Browsable(false)]
        public System.Web.UI.ITextControl ErrorLabel
        {
            get
            {
                return this.errorLbl;
            }
        }

        public String[] OneWayBoundProperties
        {
            get
            {
                // Returns null rather than an empty array, so callers must check for null.
                return null;
            }
        }

        [Browsable(false)]
        System.Web.UI.ITextControl IBoundControl.CaptionLabel
        {
            get
            {
                // Caption, tooltip and required-field indicator controls are not provided; callers
                // receive null for all three.
                return null;
            }
        }

        [Browsable(false)]
        System.Web.UI.ITextControl IBoundControl.TooltipLabel
        {
            get
            {
                return null;
            }
        }

        [Browsable(false)]
        System.Web.UI.Control IBoundControl.RequiredFieldIndicatorControl
        {
            get
            {
                return null;
            }
        }

        #endregion
    }
}
