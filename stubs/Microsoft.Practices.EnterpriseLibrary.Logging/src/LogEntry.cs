// Stand-in for Enterprise Library's Logging LogEntry: one message with its categories, severity and extended
// properties. Serializable, because clients send it BinaryFormatter-serialized to the log receiving web service.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    /// <summary>
    /// Unlike the library's LogEntry, this stub has no event id, process, thread, activity or
    /// error-message members and no formatted ToString; only the members below exist.
    /// </summary>
    [Serializable]
    public class LogEntry : ICloneable
    {
        private string message = "";
        private string title = "";
        private ICollection<string> categories = new List<string>();
        private int priority = -1;
        private TraceEventType severity = TraceEventType.Information;
        private DateTime timeStamp = DateTime.UtcNow;
        private string machineName = Environment.MachineName;
        private string appDomainName = AppDomain.CurrentDomain.FriendlyName;
        private IDictionary<string, object> extendedProperties = new Dictionary<string, object>();

        public LogEntry()
        {
        }

        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public ICollection<string> Categories
        {
            get { return categories; }
            set { categories = value; }
        }

        public int Priority
        {
            get { return priority; }
            set { priority = value; }
        }

        public TraceEventType Severity
        {
            get { return severity; }
            set { severity = value; }
        }

        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        public string MachineName
        {
            get { return machineName; }
            set { machineName = value; }
        }

        public string AppDomainName
        {
            get { return appDomainName; }
            set { appDomainName = value; }
        }

        public IDictionary<string, object> ExtendedProperties
        {
            get { return extendedProperties; }
            set { extendedProperties = value; }
        }

        /// <summary>
        /// Copies the entry; the categories and extended properties go into new collections, their values are shared.
        /// </summary>
        public object Clone()
        {
            LogEntry copy = (LogEntry)MemberwiseClone();
            copy.categories = new List<string>(categories);
            copy.extendedProperties = new Dictionary<string, object>(extendedProperties);
            return copy;
        }
    }
}
