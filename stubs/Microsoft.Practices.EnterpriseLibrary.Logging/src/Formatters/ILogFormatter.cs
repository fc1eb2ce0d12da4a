// Stand-in for Enterprise Library's Logging ILogFormatter: turns a log entry into text.
namespace Microsoft.Practices.EnterpriseLibrary.Logging.Formatters
{
    public interface ILogFormatter
    {
        string Format(LogEntry log);
    }
}
