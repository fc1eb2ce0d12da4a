// Stand-in for Oracle.DataAccess.Client.OracleDbType (ODP.NET): the members the project uses.
namespace Oracle.DataAccess.Client
{
    public enum OracleDbType
    {
        RefCursor = 121
    }
}
