// Part of the stand-in for Enterprise Library's Logging block: the built form of the "loggingConfiguration" section,
// which routes each entry to the listeners of its categories' sources.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    internal sealed class LogWriter
    {
        private readonly Dictionary<string, TraceListener[]> sources = new Dictionary<string, TraceListener[]>();
        private readonly string notProcessedName;
        private readonly TraceListener[] notProcessed;

        public LogWriter(LoggingSettings settings)
        {
            Dictionary<string, ILogFormatter> formatters = new Dictionary<string, ILogFormatter>();
            foreach (FormatterData data in settings.Formatters)
                formatters.Add(data.Name, CreateFormatter(data));

            Dictionary<string, TraceListener> listeners = new Dictionary<string, TraceListener>();
            foreach (TraceListenerData data in settings.Listeners)
                listeners.Add(data.Name, CreateListener(data, data.Formatter != null ? formatters[data.Formatter] : null));

            foreach (TraceSourceData source in settings.CategorySources)
                sources.Add(source.Name, Resolve(source, listeners));
            if (settings.NotProcessed != null)
            {
                notProcessedName = settings.NotProcessed.Name;
                notProcessed = Resolve(settings.NotProcessed, listeners);
            }
        }

        private static ILogFormatter CreateFormatter(FormatterData data)
        {
            ConstructorInfo withTemplate = data.Type.GetConstructor(new Type[] { typeof(string) });
            if (withTemplate != null)
                return (ILogFormatter)withTemplate.Invoke(new object[] { data.Template });
            return (ILogFormatter)Activator.CreateInstance(data.Type);
        }

        /// <summary>
        /// A listener with a constructor taking an ILogFormatter gets the configured formatter (or null) through it;
        /// otherwise it is made with its parameterless constructor.
        /// </summary>
        private static TraceListener CreateListener(TraceListenerData data, ILogFormatter formatter)
        {
            ConstructorInfo withFormatter = data.Type.GetConstructor(new Type[] { typeof(ILogFormatter) });
            TraceListener listener = (withFormatter != null)
                ? (TraceListener)withFormatter.Invoke(new object[] { formatter })
                : (TraceListener)Activator.CreateInstance(data.Type);
            listener.Name = data.Name;
            return listener;
        }

        private static TraceListener[] Resolve(TraceSourceData source, Dictionary<string, TraceListener> listeners)
        {
            TraceListener[] resolved = new TraceListener[source.Listeners.Count];
            for (int i = 0; i < resolved.Length; i++)
                resolved[i] = listeners[source.Listeners[i]];
            return resolved;
        }

        /// <summary>
        /// Each category with a source goes to that source's listeners, under the category name; the categories
        /// without one (or an entry with no category) go to the notProcessed source, if configured. A listener gets
        /// an entry once, however many of its categories lead to it.
        /// </summary>
        public void Write(LogEntry log)
        {
            HashSet<TraceListener> reached = new HashSet<TraceListener>();
            TraceEventCache eventCache = new TraceEventCache();
            bool unrouted = log.Categories.Count == 0;
            foreach (string category in log.Categories)
            {
                TraceListener[] listeners;
                if (sources.TryGetValue(category, out listeners))
                    Dispatch(listeners, category, log, eventCache, reached);
                else
                    unrouted = true;
            }
            if (unrouted && notProcessed != null)
                Dispatch(notProcessed, notProcessedName, log, eventCache, reached);
        }

        /// <summary>
        /// As in the library stood in for, a failing listener does not fail the write (callers write from background
        /// threads): the error is reported to System.Diagnostics.Trace. Listeners that are not thread safe are locked.
        /// </summary>
        private static void Dispatch(TraceListener[] listeners, string source, LogEntry log, TraceEventCache eventCache, HashSet<TraceListener> reached)
        {
            foreach (TraceListener listener in listeners)
            {
                if (!reached.Add(listener))
                    continue;
                try
                {
                    if (listener.IsThreadSafe)
                        listener.TraceData(eventCache, source, log.Severity, 0, log);
                    else
                        lock (listener)
                            listener.TraceData(eventCache, source, log.Severity, 0, log);
                }
                catch (Exception error)
                {
                    Trace.TraceError("Trace listener '{0}' failed to write a log entry: {1}", listener.Name, error);
                }
            }
        }
    }
}
