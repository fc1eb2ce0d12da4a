using System;
using System.Web.UI.WebControls;

namespace RentaRel.Web.Example
{
    /// <summary>
    /// Signs a user in (query "user": admin or guest, "culture": e.g. en-US or de-DE) and shows what the session
    /// keeps: the actor, the UI culture, a date through the session's formatter, and UI texts of that culture.
    /// </summary>
    public class DefaultPage : ExamplePage
    {
        protected Label lblActor, lblCulture, lblDate, lblSave, lblCancel, lblOpen;

        protected override void OnPreInit(EventArgs e)
        {
            if (Request.QueryString["user"] != null)
                SignIn(Request.QueryString["user"], Request.QueryString["culture"] ?? "en-US");
            base.OnPreInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            lblActor.Text = UserSession.Actor.Name;
            lblCulture.Text = UserSession.UiCulture.Name;
            lblDate.Text = UserSession.Formatter.Format(new DateTime(2024, 12, 31));
            lblSave.Text = UiMessages.SaveText;
            lblCancel.Text = UiMessages.CancelText;
            lblOpen.Text = UiMessages.OpenText;
        }
    }
}
