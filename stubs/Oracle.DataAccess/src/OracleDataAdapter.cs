// Stand-in for Oracle.DataAccess.Client.OracleDataAdapter (ODP.NET): the framework's DbDataAdapter does the work.
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
    public sealed class OracleDataAdapter : DbDataAdapter
    {
        public OracleDataAdapter(OracleCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }
    }
}
