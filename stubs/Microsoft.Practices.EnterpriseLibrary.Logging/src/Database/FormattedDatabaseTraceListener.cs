// Stand-in for Enterprise Library's Logging FormattedDatabaseTraceListener. The business layer only declares a local
// of this type in a method that is never called; there is no database listener here, so the class cannot be built.
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.Database
{
    public abstract class FormattedDatabaseTraceListener : FormattedTraceListenerBase
    {
    }
}
