using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace RentaRel.Web.Tests
{
    /// <summary>
    /// Test helper: drives the site as a browser does, with its own session cookie. Post sends back the fields of the
    /// last page (view state and selected list options included) with the given changes; redirects are not followed.
    /// </summary>
    public sealed class Browser
    {
        private readonly CookieContainer cookies = new CookieContainer();
        private readonly string baseUrl;

        public Browser(string baseUrl)
        {
            this.baseUrl = baseUrl;
        }

        /// <summary>The body of the last response.</summary>
        public string Html { get; private set; }

        /// <summary>The Location header of the last response, or null.</summary>
        public string Location { get; private set; }

        public string Get(string path)
        {
            return Send(path, null);
        }

        /// <summary>
        /// Posts the last page's form to the path: its text, hidden and selected fields, overridden by the changes;
        /// a submit button takes part only when the changes name it.
        /// </summary>
        public string Post(string path, IDictionary<string, string> changes)
        {
            Dictionary<string, string> fields = FormFields(Html);
            foreach (KeyValuePair<string, string> change in changes)
                fields[change.Key] = change.Value;

            StringBuilder body = new StringBuilder();
            foreach (KeyValuePair<string, string> field in fields)
            {
                if (field.Value == null)
                    continue;
                if (body.Length > 0)
                    body.Append('&');
                body.Append(HttpUtility.UrlEncode(field.Key)).Append('=').Append(HttpUtility.UrlEncode(field.Value));
            }
            return Send(path, body.ToString());
        }

        private string Send(string path, string formBody)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(baseUrl + path);
            request.CookieContainer = cookies;
            request.AllowAutoRedirect = false;
            request.Timeout = 120000;
            if (formBody != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                byte[] bytes = Encoding.UTF8.GetBytes(formBody);
                using (Stream stream = request.GetRequestStream())
                    stream.Write(bytes, 0, bytes.Length);
            }

            HttpWebResponse response;
            try
            {
                response = (HttpWebResponse)request.GetResponse();
            }
            catch (WebException error)
            {
                response = (HttpWebResponse)error.Response;
                if (response == null)
                    throw;
            }
            using (response)
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                Location = response.Headers["Location"];
                Html = reader.ReadToEnd();
                if ((int)response.StatusCode >= 500)
                    throw new InvalidOperationException(path + " failed: " + Html);
            }
            return Html;
        }

        private static Dictionary<string, string> FormFields(string html)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (Match input in Regex.Matches(html, "<input[^>]*>"))
            {
                string name = Attribute(input.Value, "name");
                string type = Attribute(input.Value, "type") ?? "text";
                if (name == null || type == "submit" || type == "image")
                    continue;
                if ((type == "checkbox" || type == "radio") && !input.Value.Contains("checked"))
                    continue;
                fields[name] = Attribute(input.Value, "value") ?? (type == "checkbox" ? "on" : "");
            }
            foreach (Match area in Regex.Matches(html, "<textarea[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                fields[Attribute(area.Value, "name")] = HttpUtility.HtmlDecode(area.Groups[1].Value.TrimStart('\r', '\n'));
            // A list that is not disabled sends its selected option, or its first one.
            foreach (Match list in Regex.Matches(html, "(<select[^>]*>)(.*?)</select>", RegexOptions.Singleline))
            {
                Match option = Regex.Match(list.Groups[2].Value, "<option[^>]*selected=\"selected\"[^>]*>");
                if (!option.Success)
                    option = Regex.Match(list.Groups[2].Value, "<option[^>]*>");
                if (!list.Groups[1].Value.Contains("disabled") && option.Success)
                    fields[Attribute(list.Groups[1].Value, "name")] = Attribute(option.Value, "value");
            }
            return fields;
        }

        private static string Attribute(string tag, string name)
        {
            Match match = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return match.Success ? HttpUtility.HtmlDecode(match.Groups[1].Value) : null;
        }
    }
}
