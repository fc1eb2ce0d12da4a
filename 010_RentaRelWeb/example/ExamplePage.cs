using System;
using System.Globalization;
using System.Threading;
using System.Web.UI;
using RentaRel.BusinessLayer;

namespace RentaRel.Web.Example
{
    /// <summary>
    /// Base of the example's pages: the user session (actor, formatter, message source and UI culture in
    /// <see cref="UserSession"/>) is set up on the first request, as the administrator in English unless Default.aspx
    /// signed someone in, and every request runs in the session's UI culture.
    /// </summary>
    public class ExamplePage : Page
    {
        protected override void OnPreInit(EventArgs e)
        {
            if (UserSession.UiCulture == null)
                SignIn("admin", "en-US");
            Thread.CurrentThread.CurrentUICulture = UserSession.UiCulture;
            base.OnPreInit(e);
        }

        /// <summary>
        /// Starts the session of the example's user "admin" (may do everything) or "guest" (may do nothing that
        /// needs a permission) in the given culture.
        /// </summary>
        protected static void SignIn(string user, string culture)
        {
            UserSession.InitializeSession(CultureInfo.GetCultureInfo(culture));
            UserSession.Actor = user == "guest" ? (IActor)new Actor(2, "guest") : SuperUser.Instance;
        }
    }
}
