using System;
using System.Text;
using System.Web;
using System.Web.UI;

namespace RentaRel.Web
{
    /// <summary>
    /// URL and control tree helpers for web forms.
    /// </summary>
    public static class WebUtil
    {
        /// <summary>
        /// Turns an application-relative URL ("~/Forms/Edit.aspx") into an absolute path of the
        /// current application ("/app/Forms/Edit.aspx"); other URLs are returned unchanged.
        /// </summary>
        public static string ResolveUrl(string url)
        {
            if (string.IsNullOrEmpty(url) || !url.StartsWith("~"))
                return url;

            string appPath = HttpRuntime.AppDomainAppVirtualPath ?? "/";
            return appPath.TrimEnd('/') + "/" + url.Substring(1).TrimStart('/');
        }

        /// <summary>
        /// Sets the query parameter of the URL to the URL-encoded value, replacing an existing value
        /// of the same name (names compare case-insensitively).
        /// </summary>
        public static string SetUrlParam(string url, string name, string value)
        {
            string fragment = "";
            int hashPos = url.IndexOf('#');
            if (hashPos >= 0)
            {
                fragment = url.Substring(hashPos);
                url = url.Substring(0, hashPos);
            }

            int queryPos = url.IndexOf('?');
            string path = queryPos >= 0 ? url.Substring(0, queryPos) : url;
            string query = queryPos >= 0 ? url.Substring(queryPos + 1) : "";

            StringBuilder result = new StringBuilder(path);
            char separator = '?';
            foreach (string pair in query.Split(new char[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eqPos = pair.IndexOf('=');
                string pairName = HttpUtility.UrlDecode(eqPos >= 0 ? pair.Substring(0, eqPos) : pair);
                if (string.Equals(pairName, name, StringComparison.OrdinalIgnoreCase))
                    continue;

                result.Append(separator).Append(pair);
                separator = '&';
            }

            result.Append(separator).Append(HttpUtility.UrlEncode(name)).Append('=').Append(HttpUtility.UrlEncode(value ?? ""));
            return result.Append(fragment).ToString();
        }

        /// <summary>
        /// Finds the control with the given ID under root at any depth, searching depth-first
        /// across naming containers; returns null when there is none.
        /// </summary>
        public static Control RecursivelyFindControl(Control root, string id)
        {
            foreach (Control child in root.Controls)
            {
                if (child.ID == id)
                    return child;

                Control found = RecursivelyFindControl(child, id);
                if (found != null)
                    return found;
            }
            return null;
        }
    }
}
