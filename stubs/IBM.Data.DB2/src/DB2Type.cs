// Stand-in for IBM.Data.DB2.DB2Type (IBM's DB2 provider): only the member the project uses.
namespace IBM.Data.DB2
{
    public enum DB2Type
    {
        VarChar = 12
    }
}
