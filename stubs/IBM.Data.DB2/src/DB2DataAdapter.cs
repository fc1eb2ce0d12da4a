// Stand-in for IBM.Data.DB2.DB2DataAdapter (IBM's DB2 provider): the framework's DbDataAdapter does the work.
using System.Data.Common;

namespace IBM.Data.DB2
{
    public sealed class DB2DataAdapter : DbDataAdapter
    {
        public DB2DataAdapter()
        {
        }

        public DB2DataAdapter(string selectCommandText, DB2Connection selectConnection)
        {
            SelectCommand = new DB2Command(selectCommandText, selectConnection);
        }
    }
}
