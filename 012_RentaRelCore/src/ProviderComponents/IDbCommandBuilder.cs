using System.Data;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Builds DBMS specific commands.
    /// </summary>
    public interface IDbCommandBuilder
    {
        /// <summary>Builds a command with the given text, parameters and type.</summary>
        IDbCommand BuildCommand(string cmdText, DbParameterCollection parameters, CommandType cmdType);
    }
}
