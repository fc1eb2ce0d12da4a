// Stand-in for Enterprise Library's static Logging facade Logger. Write hands the entry to the trace listeners that
// the app.config section "loggingConfiguration" routes its categories to (see Configuration/LoggingSettings.cs). The
// section is read and the listeners are built once, on the first Write; without the section Write does nothing.
using System;
using System.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public static class Logger
    {
        private static readonly Lazy<LogWriter> writer = new Lazy<LogWriter>(CreateWriter);

        private static LogWriter CreateWriter()
        {
            LoggingSettings settings = (LoggingSettings)ConfigurationManager.GetSection(LoggingSettings.SectionName);
            return settings != null ? new LogWriter(settings) : null;
        }

        public static void Write(LogEntry log)
        {
            LogWriter w = writer.Value;
            if (w != null)
                w.Write(log);
        }
    }
}
