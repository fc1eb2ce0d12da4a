namespace RentaRel.Core.Oracle {
	using System.Data;					// IDbTransaction, IDbConnection, IDbCommand, IDataParameter, IDataReader
		using global::Oracle.DataAccess.Client;		// OracleConnection, OracleTransaction, OracleCommand, OracleParameter, OracleDataReader
	using DbPar = RentaRel.Core.DbParameter;		// to avoid confusion in OracleClient namespace
	using RentaRel.Core.ProviderComponents;
    using System.Text.RegularExpressions;
    using System.Text;
	/// <summary>
	/// Writes table names and aliases, putting them in double quotes when they do not match the
	/// unquoted-name pattern.
	/// </summary>
	internal sealed class OracleTableRenderer : ITableRenderer {

        /// <summary>
        /// A letter or underscore first, then letters, digits, underscores and dots; anything else,
        /// such as a leading digit, gets quotes.
        /// </summary>
        static readonly Regex NonquotedIndetifierFormat = new Regex(@"^[a-zA-Z_][a-zA-Z_0-9.]*$");

    public void RenderTableName(IDbTable table, StringBuilder output)
    {
        string tableName = table.TableName;

        if(IsNonquotedIdentifier(tableName)){
            output.Append(tableName);
        }
        else{
            output.Append("\"");
            output.Append(tableName);
            output.Append("\"");
        }
    }

    public void RenderAlias(IDbTable table, StringBuilder output)
    {
        string tableAlias = table.Alias;

        if(IsNonquotedIdentifier(tableAlias)){
            output.Append(tableAlias);
        }
        else{
            output.Append("\"");
            output.Append(tableAlias);
            output.Append("\"");
        }
    }

    /// <summary>
    /// Shared with OracleColumnRenderer so that tables and columns are quoted the same way.
    /// </summary>
    internal static bool IsNonquotedIdentifier(string oraObjectIdentifier) 
    {
        return NonquotedIndetifierFormat.IsMatch(oraObjectIdentifier);
    }
}
}
