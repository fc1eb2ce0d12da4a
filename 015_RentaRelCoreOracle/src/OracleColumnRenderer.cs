/*
 * Writes Oracle SQL text for a column: the name exactly as given, and the alias bare when it
 * matches the table renderer's nonquoted identifier pattern, otherwise wrapped in double quotes.
 */
namespace RentaRel.Core.Oracle {
	using System.Data;					// IDbTransaction, IDbConnection, IDbCommand, IDataParameter, IDataReader
		using global::Oracle.DataAccess.Client;		// OracleConnection, OracleTransaction, OracleCommand, OracleParameter, OracleDataReader
	using DbPar = RentaRel.Core.DbParameter;		// to avoid confusion in OracleClient namespace
	using RentaRel.Core.ProviderComponents;
    using System.Text;
internal sealed class OracleColumnRenderer : IColumnRenderer {
    
    public void RenderColumnName(IDbColumn column, StringBuilder output)
    {
        output.Append(column.ColumnName);
    }

    public void RenderAlias(IDbColumn column, StringBuilder output)
    {
        // An alias such as 1st or one containing a space fails the pattern and is written as
        // "1st".
        if(OracleTableRenderer.IsNonquotedIdentifier(column.Alias)){
            output.Append(column.Alias);
        }
        else{
            output.Append("\"");
            output.Append(column.Alias);
            output.Append("\"");
        }
    }
}
	}
