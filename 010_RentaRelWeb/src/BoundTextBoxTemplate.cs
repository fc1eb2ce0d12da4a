using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web;
using System.ComponentModel;

using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// Represents a template that creates BoundTextBox controls
    /// </summary>
    public class BoundTextBoxTemplate : BoundTemplateBase
    {
        /// <summary>
        /// Creates a new BoundTextBoxTemplate instance
        /// </summary>
        public BoundTextBoxTemplate() : base()
        {
        }

        /// <summary>
        /// Creates a new BoundTextBoxTemplate instance
        /// </summary>
        /// <param name="field">Items to bind to</param>
        public BoundTextBoxTemplate(IBindableField field, IMessageFormatter formatter) : base(field, formatter)
        {
        }

        /// <summary>
        /// Creates a new BoundTextBoxTemplate instance
        /// </summary>
        /// <param name="field">Items to bind to</param>
        /// <param name="formatter">Defines the way the HTML controls should be rendered</param>
        /// <param name="skinID">Defines the skin of the created control</param>
        public BoundTextBoxTemplate(IBindableField field, IMessageFormatter formatter, string skinID) : base(field, formatter, skinID)
        {
        }

        /// <summary>
        /// Creates a new BoundTextBoxTemplate instance 
        /// </summary>
        /// <param name="field">Items to bind to</param>
        /// <param name="width">Hl width of output TextBox</param>
        /// <param name="cssClass">HTML's cssClass of output TextBox</param>
        /// <param name="readOnlyCss">HTML's cssClass of output TextBox in case of its read only mode</param>
        public BoundTextBoxTemplate(IBindableField field, IMessageFormatter formatter, int width, string cssClass, string readOnlyCss)
            : base(field, formatter, width, cssClass, readOnlyCss)
        {
        }

        /// <summary>
        /// Creates a new BoundTextBoxTemplate instance 
        /// </summary>
        /// <param name="field">Items to bind to</param>
        /// <param name="width">Hl width of output TextBox</param>
        /// <param name="cssClass">HTML's cssClass of output TextBox</param>
        /// <param name="readOnlyCss">HTML's cssClass of output TextBox in case of its read only mode</param>
        /// <param name="maxLength">Maximal length of value set in HTML content</param>
        /// <param name="allowedChars">String that defines the list of characters allowed in a TextBox</param>
        public BoundTextBoxTemplate(IBindableField field, IMessageFormatter formatter, int width, string cssClass, string readOnlyCss, int maxLength, string allowedChars)
            : base(field, formatter, width, cssClass, readOnlyCss)
        {
            MaxLength = maxLength;
            AllowedChars = allowedChars;
        }

        /// <summary>
        /// Creates a new BoundTextBoxTemplate instance 
        /// </summary>
        /// <param name="width">Width of output TableBox</param>
        public BoundTextBoxTemplate(Unit width)
        {
            Width = width;
        }

        /// <summary>
        /// Gets or sets the maximal length of the text in the text box
        /// </summary>
        [DefaultValue(0)]
        [Description("Gets or sets the maximal length of the text in the text box"), Category("Appearance")]
        public int MaxLength { get; set; }

        /// <summary>
        /// Gets or sets the allowed characters
        /// </summary>
        [Description("Gets or sets the allowed characters"), Category("Appearance")]
        public string AllowedChars { get; set; }

        /// <summary>
        /// Gets or sets a value indicating how the output TextBox behaves
        /// </summary>
        [DefaultValue(TextBoxMode.SingleLine)]
        [Description("Gets or sets a value indicating how the output TextBox behaves"), Category("Appearance")]
        public TextBoxMode TextMode { get; set; }

        /// <summary>
        /// When the TextMode property is set to Multiline, gets or sets the height of a multiline TextBox in lines
        /// </summary>
        [DefaultValue(2)]
        [Description("Gets or sets the height of multiline TextBox in lines"), Category("Appearance")]
        public int Rows { get; set; }

        /// <summary>
        /// Gets or sets a value indicating how the output control should behave in case of its accessMode 'read only'
        /// </summary>
        [DefaultValue(BoundTextBox.ReadOnlyModeControl.Label)]
        [Description("Gets or sets a value indicating how the output control should behave in case of its accessMode 'read only'"), Category("Appearance")]
        public BoundTextBox.ReadOnlyModeControl ReadOnlyMode { get; set; }

        /// <summary>
        /// When overridden in a derived class, instantiates the template into the specified container.
        /// </summary>
        public override void InstantiateIn(Control container)
        {
            BoundTextBox boundCtrl = new BoundTextBox();
            // DataBinding fires on every DataBind, so all settings and the text are recomputed
            // each time the grid is bound, not only when the control is created.
            boundCtrl.DataBinding += new EventHandler(BindDisplayValue);
            
            // Skin properties are applied in InstantiateIn, before binding, so values assigned in
            // BindDisplayValue take precedence over them.
            if (SkinID != null)
            {
                boundCtrl.SkinID = SkinID;
                // ApplyStyleSheetSkin is skipped when the current handler is not a Page, and the
                // control then keeps only its SkinID.
                Page page = HttpContext.Current.Handler as Page;
                if (page != null)
                {
                    // Ensures that Page theme and UpdatePanel's renderings of controls have the needed attributes at runtime 
                    boundCtrl.ApplyStyleSheetSkin(page);
                }
            }
            // The control is added after the handler is wired, so the container's DataBind reaches
            // it.
            container.Controls.Add(boundCtrl);
        }

        /// <summary>
        /// Recieves a reference to the control that have just raised the "DataBinding" event
        /// In charge for comming up with adequate value for the "Text" property
        /// </summary>
        /// <param name="sender">refrence to the calling control</param>
        /// <param name="e">Not in use</param>
        private void BindDisplayValue(object sender, EventArgs e)
        {
            // The sender is always the BoundTextBox created in InstantiateIn, since the handler is
            // attached only there. The template works only inside a DataGrid, because the naming
            // container cast below throws in any other container.
            BoundTextBox boundCtrl = (BoundTextBox)sender;
            ApplyStyle(boundCtrl);
            // A MaxLength of 0 (the default) or below leaves the control's own limit untouched,
            // including one set by a skin.
            if (this.MaxLength > 0)
            {
                boundCtrl.MaxLength = this.MaxLength;
            }
            // A null or empty string leaves the control's allowed characters as they are.
            if (AllowedChars != null && AllowedChars.Length > 0)
            {
                boundCtrl.AllowedChars = AllowedChars;
            }
            boundCtrl.TextMode = this.TextMode;
            // Copied even when never set: DefaultValue attributes do not initialise
            // auto-properties, so Rows then holds 0, not 2.
            boundCtrl.Rows = this.Rows;
            boundCtrl.ReadOnlyMode = ReadOnlyMode;
            // obtains a reference to a current data record inside the DataGrid
            DataGridItem dgItem = (DataGridItem)boundCtrl.NamingContainer;
            // obtains a value reflected in a current DataBiundField ("value" as a first approx.) 
            object value = DataBinder.Eval(dgItem.DataItem, BoundField.BindingName);
            // A null or DBNull field value is passed through to the code list or formatter
            // unchanged.
            object dispValue = null;
            // If a CodeList is defined, gets a display value for that "value"
            if (BoundField.CodeList == null)
            {
                dispValue = value;
            }
            else
            {
                dispValue = BoundField.CodeList.GetDisplayValue (value);
            }

            // Formats value and sets it its "Text" property
            boundCtrl.Text = Formatter.Format(dispValue);
            // Runs after ApplyStyle, so the transparent background and pointer cursor below
            // override any colour set by the style or skin when ConfigureAccessMode returns true.
            bool isReadOnly = ConfigureAccessMode(boundCtrl);
            if (isReadOnly == true)
            {
                boundCtrl.BackColor = System.Drawing.Color.Transparent;
                boundCtrl.Style["cursor"] = "pointer";
            }
        }
    }
}
