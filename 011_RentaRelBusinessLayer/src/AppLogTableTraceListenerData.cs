using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Configuration element of <see cref="AppLogTableTraceListener"/>.
    /// </summary>
    public class AppLogTableTraceListenerData : TraceListenerData
    {
    }
}
