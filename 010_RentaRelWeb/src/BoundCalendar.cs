using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using eWorld.UI;

namespace RentaRel.Web
{
    /// <summary>
    /// A calendar popup bound to a date field of a business object: its text is the date in the culture of the
    /// current UI, which is also the culture the session's formatter reads dates in. Read-only, its text box takes no
    /// entry; its texts come from the calendar text source (<see cref="BoundCalendarTextSourceFactory"/>).
    /// </summary>
    [ToolboxData("<{0}:BoundCalendar runat=server></{0}:BoundCalendar>")]
    public class BoundCalendar : CalendarPopup, IBoundControl
    {
        private readonly Label errorLbl = new Label();
        private FieldAccessMode accessMode;
        private string readOnlyCssClass = "";
        private IBoundCalendarTextSource textSource;

        public BoundCalendar()
        {
            this.Culture = CultureInfo.CurrentUICulture;
        }

        /// <summary>
        /// Gets or sets the date as the text box shows it.
        /// </summary>
        [Browsable(false)]
        public string Text
        {
            get { return this.DateBox.Text; }
            set { this.DateBox.Text = value; }
        }

        private TextBox DateBox
        {
            get { return (TextBox)this.Controls[0]; }
        }

        /// <summary>
        /// Gets or sets whether the date can be changed.
        /// </summary>
        [Category("Behavior"), DefaultValue(typeof(FieldAccessMode), "Automatic")]
        public FieldAccessMode AccessMode
        {
            get { return this.accessMode; }
            set { this.accessMode = value; }
        }

        /// <summary>
        /// Gets or sets the CSS class of the calendar when it is read-only; empty keeps its CssClass.
        /// </summary>
        [Category("Appearance"), DefaultValue("")]
        public string ReadOnlyCssClass
        {
            get { return this.readOnlyCssClass; }
            set { this.readOnlyCssClass = value != null ? value.Trim() : ""; }
        }

        /// <summary>
        /// Gets or sets the source of the calendar's texts; by default the configured one.
        /// </summary>
        [Browsable(false)]
        public IBoundCalendarTextSource TextSource
        {
            get
            {
                if (this.textSource == null)
                    this.textSource = BoundCalendarTextSourceFactory.GetTextSource();
                return this.textSource;
            }
            set { this.textSource = value; }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            string clearDateText = this.TextSource.ClearDateText;
            if (clearDateText != null)
                this.ClearDateText = clearDateText;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            if (this.accessMode == FieldAccessMode.ReadOnly)
            {
                this.DisableTextBoxEntry = true;
                this.ShowClearDate = false;
                if (this.readOnlyCssClass != "")
                    this.CssClass = this.readOnlyCssClass;
            }
            base.Render(writer);
            if (this.errorLbl.Text != null && this.errorLbl.Text.Trim() != "")
            {
                this.errorLbl.ForeColor = Color.Red;
                writer.Write("<br />");
                this.errorLbl.RenderControl(writer);
            }
        }

        #region IBoundControl Members

        public string TwoWayBoundProperty
        {
            get { return "Text"; }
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
    }
}
