using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Renders and runs INSERT statements, reading back the key that the DBMS generates for an auto-increment column.
    /// </summary>
    public interface IInserter
    {
        /// <summary>
        /// Renders the statement.
        /// </summary>
        /// <param name="nextSequence">For DBMSs that take the key from a sequence, the parameter that receives it; otherwise null.</param>
        /// <returns>The parameter that receives the generated key, or null.</returns>
        DbParameter RenderInsert(InsertStatement insert, DbParameter nextSequence, DbmsType dbms, StringBuilder output, DbParameterCollection parameters);

        /// <summary>
        /// Runs the statement and returns the generated key, or null when the table has no auto-increment column.
        /// </summary>
        object Execute(InsertStatement insert, DbmsType dbms, IConnectionProvider conn, out CommandExecutionStatistics lastExecutedCommandInfo);
    }
}
