// Stand-in for Enterprise Library's Logging TraceListenerData: the settings of one listeners/add entry of the
// "loggingConfiguration" section (see LoggingSettings.cs). A listener's own settings class derives from it and is
// named by the entry's listenerDataType, or by [ConfigurationElementType] on the listener class.
using System;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    public class TraceListenerData
    {
        public TraceListenerData()
        {
        }

        /// <summary>The listener's name, which category sources refer to.</summary>
        public string Name { get; set; }

        /// <summary>The TraceListener type to build.</summary>
        public Type Type { get; set; }

        /// <summary>The name of the formatter the listener gets, or null.</summary>
        public string Formatter { get; set; }

        /// <summary>The class of these settings (this object's type).</summary>
        public Type ListenerDataType { get; set; }
    }
}
