/*
 * Shows a bound date field in a DataGrid cell, either as an editable BoundCalendar or, in
 * read-only access mode, as a Label styled like that calendar. InstantiateIn picks the control and
 * hooks its DataBinding event. When each DataGridItem binds, the handler reads the field named by
 * BoundField.BindingName from the item's data and pushes it into the control. The skin comes from
 * the current page, so the label can copy the skinned calendar's look.
 */
#region using
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using RentaRel.BusinessLayer;

using RentaRel.Core;
#endregion

namespace RentaRel.Web
{
    public class BoundCalendarTemplate : BoundTemplateBase
    {
        public BoundCalendarTemplate()
            : base()
        {
        }


        public BoundCalendarTemplate(IBindableField field, IMessageFormatter formatter)
            : base(field, formatter)
        {
        }

        public BoundCalendarTemplate(IBindableField field, IMessageFormatter formatter, string skinID)
            : base(field, formatter, skinID)
        {
        }


        public override void InstantiateIn(Control container)
        {
            Control controlToAdd;
            // Every mode except ReadOnly gets a calendar, so the calendar handler still asks
            // ConfigureAccessMode whether to render it read-only.
            if (AccessMode != FieldAccessMode.ReadOnly)
            {
                controlToAdd = CreateCalendar(false);
                controlToAdd.DataBinding += new EventHandler(BindDisplayValueToCalendar);
            }
            else
            {
                controlToAdd = CreateLabel();
                controlToAdd.DataBinding += new EventHandler(BindDisplayValueToLabel);
            }

            container.Controls.Add(controlToAdd);
        }

        /// <summary>
        /// With forceApplySkin true, the page skin is applied even when no SkinID is set.
        /// CreateLabel relies on this to read the skinned CSS class and back color.
        /// </summary>
        BoundCalendar CreateCalendar(bool forceApplySkin)
        {
            BoundCalendar calendar = new BoundCalendar();

            if (SkinID != null)
                calendar.SkinID = SkinID;

            if (forceApplySkin || SkinID != null)
            {
                // The skin is applied only when the current handler is a Page; otherwise the
                // calendar keeps its default style.
                Page page = HttpContext.Current.Handler as Page;
                if (page != null)
                {
                    calendar.ApplyStyleSheetSkin(page);
                }
            }
            return calendar;
        }

        Label CreateLabel()
        {
            BoundCalendar calendar = CreateCalendar(true);

            Label lbl = new Label();

            lbl.CopyBaseAttributes(calendar);

            // ReadOnlyCssClass wins unless it is the empty string, in which case the label falls
            // back to the calendar's normal CssClass.
            lbl.CssClass = calendar.ReadOnlyCssClass != "" ? calendar.ReadOnlyCssClass : calendar.CssClass;
            lbl.BackColor = calendar.BackColor;
            return lbl;
        }
        void BindDisplayValueToCalendar(object sender, EventArgs e)
        {
            BoundCalendar calendar = (BoundCalendar)sender;
            this.ApplyStyle(calendar);
            // The cast assumes the template is used inside a DataGrid item; any other naming
            // container throws InvalidCastException.
            DataGridItem item = (DataGridItem)calendar.NamingContainer;
            object fieldValue = DataBinder.Eval(item.DataItem, BoundField.BindingName);
            // A null (or DBNull) field value leaves no date selected; anything else goes through
            // Convert.ToDateTime.
            calendar.SelectedValue = fieldValue == null || fieldValue == DBNull.Value ? null : (DateTime?)Convert.ToDateTime(fieldValue);
            bool isReadOnly = ConfigureAccessMode(calendar);

            // Transparent background and pointer cursor apply only when ConfigureAccessMode
            // reports the calendar read-only.
            if (isReadOnly)
            {
                calendar.BackColor = System.Drawing.Color.Transparent;
                calendar.Style["cursor"] = "pointer";
            }
        }


        void BindDisplayValueToLabel(object sender, EventArgs e)
        {
            Label lbl = (Label)sender;
            this.ApplyStyle(lbl);
            DataGridItem item = (DataGridItem)lbl.NamingContainer;
            object fieldValue = DataBinder.Eval(item.DataItem, BoundField.BindingName);
            // Without a Formatter, Convert.ToString turns a null value into an empty label.
            lbl.Text = Formatter != null ? Formatter.Format(fieldValue) : Convert.ToString(fieldValue);
            lbl.BackColor = System.Drawing.Color.Transparent;
        }

    }
}
