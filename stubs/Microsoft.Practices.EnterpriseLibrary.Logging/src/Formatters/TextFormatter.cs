// Stand-in for Enterprise Library's Logging TextFormatter: fills a template's tokens from the log entry.
// Tokens (case-sensitive); any other text, unknown tokens included, is copied as is:
//   {message} {title} {severity} {priority} {machine} {appDomain}
//   {category}        the entry's categories, joined with ", "
//   {timestamp}       the entry's TimeStamp, in the current culture's default format
//   {property(Name)}  the value of ExtendedProperties["Name"]; empty when the key is missing or its value is null
// Example: "ActorID={property(ActorID)};Category={property(Category)};Message={message}".
using System.Globalization;
using System.Text.RegularExpressions;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Formatters
{
    public class TextFormatter : ILogFormatter
    {
        private static readonly Regex Token = new Regex(@"\{(\w+)(?:\(([^)]*)\))?\}");

        private readonly string template;

        public TextFormatter(string template)
        {
            this.template = template;
        }

        public string Format(LogEntry log)
        {
            return Token.Replace(template, match => Evaluate(match, log));
        }

        private static string Evaluate(Match match, LogEntry log)
        {
            string name = match.Groups[1].Value;
            if (match.Groups[2].Success)
            {
                if (name != "property")
                    return match.Value;
                object value;
                log.ExtendedProperties.TryGetValue(match.Groups[2].Value, out value);
                return value != null ? value.ToString() : "";
            }
            switch (name)
            {
                case "message": return log.Message;
                case "title": return log.Title;
                case "category": return string.Join(", ", log.Categories);
                case "timestamp": return log.TimeStamp.ToString(CultureInfo.CurrentCulture);
                case "severity": return log.Severity.ToString();
                case "priority": return log.Priority.ToString(CultureInfo.CurrentCulture);
                case "machine": return log.MachineName;
                case "appDomain": return log.AppDomainName;
                default: return match.Value;
            }
        }
    }
}
