// Stand-in for Enterprise Library's Logging FormattedTraceListenerBase: a System.Diagnostics trace listener that
// carries the formatter its configuration gave it.
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
    public abstract class FormattedTraceListenerBase : TraceListener
    {
        public FormattedTraceListenerBase()
        {
        }

        public FormattedTraceListenerBase(ILogFormatter formatter)
        {
            Formatter = formatter;
        }

        public ILogFormatter Formatter { get; set; }
    }
}
