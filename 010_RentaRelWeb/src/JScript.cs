using System;
using System.Text;
using System.Web;
using System.Web.UI;

namespace RentaRel.Web
{
    /// <summary>
    /// Registers and renders client scripts on the page that handles the current request.
    /// </summary>
    public static class JScript
    {
        private static Page CurrentPage
        {
            get { return (Page)HttpContext.Current.Handler; }
        }

        /// <summary>
        /// Registers a script block once per page; the script text itself is the key, so the same
        /// script registered by several controls is written once.
        /// </summary>
        public static void RegisterClientScriptBlock(string script, bool addScriptTags)
        {
            RegisterClientScriptBlock(script, script, addScriptTags);
        }

        /// <summary>
        /// Registers a script block under the given key.
        /// </summary>
        public static void RegisterClientScriptBlock(string key, string script, bool addScriptTags)
        {
            CurrentPage.ClientScript.RegisterClientScriptBlock(typeof(JScript), key, script, addScriptTags);
        }

        /// <summary>
        /// Registers a script that runs when the page has loaded; the script text is the key.
        /// </summary>
        public static void RegisterStartupScript(string script, bool addScriptTags)
        {
            CurrentPage.ClientScript.RegisterStartupScript(typeof(JScript), script, script, addScriptTags);
        }

        /// <summary>
        /// Returns a script that opens the URL in a new browser window of the given size and position.
        /// </summary>
        public static string RenderOpenWindow(string url, int width, int height, int left, int top, bool resizable)
        {
            return String.Format("window.open('{0}', '_blank', 'width={1},height={2},left={3},top={4},resizable={5},scrollbars=yes'); ",
                CleanString(url), width, height, left, top, resizable ? "yes" : "no");
        }

        /// <summary>
        /// Escapes the text so that it can be placed inside a single- or double-quoted JavaScript
        /// string literal.
        /// </summary>
        public static string CleanString(string text)
        {
            if (text == null)
                return "";

            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                switch (c)
                {
                    case '\\': sb.Append(@"\\"); break;
                    case '\'': sb.Append(@"\'"); break;
                    case '"': sb.Append("\\\""); break;
                    case '\r': sb.Append(@"\r"); break;
                    case '\n': sb.Append(@"\n"); break;
                    // "</script>" inside a literal would end the script block.
                    case '<': sb.Append(@"\x3C"); break;
                    default: sb.Append(c); break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Shows the message in a browser alert once the page has loaded.
        /// </summary>
        public static void Alert(string message)
        {
            RegisterStartupScript("alert('" + CleanString(message) + "'); ", true);
        }

        /// <summary>
        /// Moves the input focus to the control once the page has loaded.
        /// </summary>
        public static void Focus(Control control)
        {
            CurrentPage.SetFocus(control);
        }

        /// <summary>
        /// Moves the input focus to the element with the given client ID after the delay.
        /// </summary>
        public static void Focus(string clientId, int delayMs)
        {
            RegisterStartupScript(String.Format(
                "setTimeout(function(){{ var el = document.getElementById('{0}'); if (el) el.focus(); }}, {1}); ",
                CleanString(clientId), delayMs), true);
        }
    }
}
