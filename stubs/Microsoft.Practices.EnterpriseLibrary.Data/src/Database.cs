// Stand-in for Enterprise Library's Data block Database class. The business layer only declares a local of this type
// in a method that is never called, so nothing more is needed.
namespace Microsoft.Practices.EnterpriseLibrary.Data
{
    public abstract class Database
    {
    }
}
