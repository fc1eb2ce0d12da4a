using System;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    /// <summary>
    /// A drop-down list bound to a business object's field, whose items are usually a code list: its selected value
    /// is the field's value. It is also a page validator, so its error text can reach a ValidationSummary; read-only,
    /// it is shown disabled.
    /// </summary>
    [ToolboxData("<{0}:BoundDropDownList runat=server></{0}:BoundDropDownList>")]
    public class BoundDropDownList : DropDownList, IBoundListControl, IValidator
    {
        private readonly Label errorLbl = new Label();
        private FieldAccessMode accessMode;
        private Color errorColor = Color.Red;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            this.Page.Validators.Add(this);
        }

        /// <summary>
        /// Gets or sets whether the selection can be changed.
        /// </summary>
        [Category("Behavior"), DefaultValue(typeof(FieldAccessMode), "Automatic")]
        public FieldAccessMode AccessMode
        {
            get { return this.accessMode; }
            set { this.accessMode = value; }
        }

        /// <summary>
        /// Gets or sets the text of the error shown after the list.
        /// </summary>
        [Category("Appearance"), DefaultValue("")]
        public virtual string ErrorText
        {
            get { return this.errorLbl.Text; }
            set { this.errorLbl.Text = value; }
        }

        /// <summary>
        /// Gets or sets the color of the error text.
        /// </summary>
        [Category("Appearance"), DefaultValue(typeof(Color), "Red")]
        public virtual Color ErrorColor
        {
            get { return this.errorColor; }
            set { this.errorColor = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (this.accessMode == FieldAccessMode.ReadOnly)
                this.Enabled = false;
            base.Render(writer);
            if (!string.IsNullOrEmpty(this.errorLbl.Text) && this.errorLbl.Text.Trim() != "")
            {
                this.errorLbl.ForeColor = this.errorColor;
                writer.Write("<br />");
                this.errorLbl.RenderControl(writer);
            }
        }

        #region IBoundControl Members

        public string TwoWayBoundProperty
        {
            get { return "SelectedValue"; }
        }

        public string[] OneWayBoundProperties
        {
            get { return null; }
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

        #region IValidator Members

        string IValidator.ErrorMessage
        {
            get { return ""; }
            set { }
        }

        bool IValidator.IsValid
        {
            get { return this.ErrorText == null || this.ErrorText.Trim() == ""; }
            set { }
        }

        void IValidator.Validate()
        {
        }

        #endregion
    }
}
