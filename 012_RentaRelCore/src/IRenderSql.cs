using System.Text;

namespace RentaRel.Core
{
    /// <summary>
    /// An object that renders itself as SQL in the dialect of a DBMS.
    /// </summary>
    public interface IRenderSql
    {
        /// <summary>
        /// Appends the SQL of the object to the output; values go into the parameter collection.
        /// </summary>
        void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters);
    }
}
