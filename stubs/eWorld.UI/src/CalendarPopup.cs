// Stand-in for eWorld.UI's CalendarPopup: a date picker control. Here it is a text box that formats its date with the
// short date pattern of its Culture and parses what the user typed back in that culture, followed by the calendar
// image and a link that clears the date. Only the members that 010 calls are here.
using System;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace eWorld.UI
{
    public class CalendarPopup : WebControl, INamingContainer
    {
        private readonly TextBox textBox = new TextBox();

        public CalendarPopup()
            : base(HtmlTextWriterTag.Span)
        {
            this.textBox.ID = "txt";
            this.Controls.Add(this.textBox);
            this.Culture = CultureInfo.CurrentCulture;
            this.Nullable = true;
            this.ControlDisplay = DisplayType.TextBoxImage;
            this.WeekdayStyle = new Style();
            this.MonthHeaderStyle = new Style();
            this.OffMonthStyle = new Style();
            this.ButtonStyle = new Style();
            this.GoToTodayStyle = new Style();
            this.TodayDayStyle = new Style();
            this.DayHeaderStyle = new Style();
            this.WeekendStyle = new Style();
            this.SelectedDateStyle = new Style();
            this.ClearDateStyle = new Style();
        }

        /// <summary>Culture whose short date pattern formats and parses the date.</summary>
        public CultureInfo Culture { get; set; }

        /// <summary>Whether the date may be empty; when false an empty text reads as today.</summary>
        public bool Nullable { get; set; }

        public bool DisableTextBoxEntry { get; set; }

        public bool ShowClearDate { get; set; }

        /// <summary>Earliest date accepted; the default value means no bound.</summary>
        public DateTime LowerBoundDate { get; set; }

        /// <summary>Latest date accepted; the default value means no bound.</summary>
        public DateTime UpperBoundDate { get; set; }

        public string ImageUrl { get; set; }

        public DisplayType ControlDisplay { get; set; }

        public Style WeekdayStyle { get; set; }
        public Style MonthHeaderStyle { get; set; }
        public Style OffMonthStyle { get; set; }
        public Style ButtonStyle { get; set; }
        public Style GoToTodayStyle { get; set; }
        public Style TodayDayStyle { get; set; }
        public Style DayHeaderStyle { get; set; }
        public Style WeekendStyle { get; set; }
        public Style SelectedDateStyle { get; set; }
        public Style ClearDateStyle { get; set; }

        /// <summary>Text of the link that clears the date; "&amp;times;" when empty.</summary>
        public string ClearDateText { get; set; }

        /// <summary>
        /// The date in the text box, or null when the text is empty, is not a date in <see cref="Culture"/> or lies
        /// outside the bounds.
        /// </summary>
        public DateTime? SelectedValue
        {
            get
            {
                string text = this.textBox.Text.Trim();
                if (text.Length == 0)
                    return this.Nullable ? (DateTime?)null : DateTime.Today;

                DateTime value;
                if (!DateTime.TryParse(text, this.Culture, DateTimeStyles.AllowWhiteSpaces, out value))
                    return null;
                if (this.LowerBoundDate != default(DateTime) && value < this.LowerBoundDate)
                    return null;
                if (this.UpperBoundDate != default(DateTime) && value > this.UpperBoundDate)
                    return null;

                return value;
            }
            set
            {
                this.textBox.Text = value.HasValue ? value.Value.ToString("d", this.Culture) : "";
            }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            this.textBox.ReadOnly = this.DisableTextBoxEntry;
            foreach (string key in this.Attributes.Keys)
                this.textBox.Attributes[key] = this.Attributes[key];
            this.textBox.RenderControl(writer);

            if (!string.IsNullOrEmpty(this.ImageUrl))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Src, this.ResolveClientUrl(this.ImageUrl));
                writer.AddAttribute(HtmlTextWriterAttribute.Alt, "");
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();
            }

            if (this.ShowClearDate)
            {
                this.ClearDateStyle.AddAttributesToRender(writer);
                writer.AddAttribute(HtmlTextWriterAttribute.Href, "#");
                writer.AddAttribute(HtmlTextWriterAttribute.Onclick,
                    "document.getElementById('" + this.textBox.ClientID + "').value=''; return false;");
                writer.RenderBeginTag(HtmlTextWriterTag.A);
                writer.Write(string.IsNullOrEmpty(this.ClearDateText) ? "&times;" : System.Web.HttpUtility.HtmlEncode(this.ClearDateText));
                writer.RenderEndTag();
            }
        }
    }
}
