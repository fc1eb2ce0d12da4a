/*
 * Renders a full-text CONTAINS predicate for Oracle. The first predicate item is the searched
 * column and the second holds the search text. That text is rewritten into a quoted phrase or a
 * quoted prefix pattern and bound as a new parameter sized to the column. The whole predicate is
 * wrapped in parentheses, with NOT placed before CONTAINS when it is negated.
 */
using System;
namespace RentaRel.Core.Oracle {
	using System.Data;					// IDbTransaction, IDbConnection, IDbCommand, IDataParameter, IDataReader
		using global::Oracle.DataAccess.Client;		// OracleConnection, OracleTransaction, OracleCommand, OracleParameter, OracleDataReader
	using DbPar = RentaRel.Core.DbParameter;		// to avoid confusion in OracleClient namespace
	using RentaRel.Core.ProviderComponents;
	using System.Text;
	using System;
internal sealed class OracleContainsPredicateRenderer : IContainsPredicateRenderer {

    public void Render(
        ContainsPredicate contains, 
        DbmsType dbms, 
        StringBuilder output, 
        DbParameterCollection parameters
    ) 
    {
		// Generated SQL semantics:
		// http://download-uk.oracle.com/docs/cd/B14117_01/text.101/b10730/querying.htm#sthref1472
		// http://download-uk.oracle.com/docs/cd/B14117_01/text.101/b10730/cqspcl.htm#sthref1835
		output.Append("(");

		if(contains.Negate) {
			output.Append("NOT CONTAINS(");
		}
		else {
			output.Append("CONTAINS(");
		}
		contains.PredicateItems[0].Render(dbms, output, parameters);
		output.Append(", ");


		// The first item is cast to a column and the second item's value to a string, so both
		// items must hold those types.
		IDbColumn dbColumn = (IDbColumn)contains.PredicateItems[0].Item;
        string sqlString = (string)(contains.PredicateItems[1].Item as DbParameter).Value;

		if(contains.TermType == ContainsTermType.Phrase) {
			sqlString = '"'
					   + sqlString
					   + '"';
		}
		else {
			// Non-phrase terms become a prefix match: the text abc is sent as "abc%".
			sqlString = '"'
					   + sqlString
					   + "%\"";
		}

		PredicateItem sqlStringPredItem = 
			new PredicateItem(
			sqlString,
			System.Data.DbType.String,
			dbColumn.MaxLengthIfText,
			dbColumn.GetPrefixedAlias()
		);
		sqlStringPredItem.Render(dbms, output, parameters);

		output.Append(")");	// close CONTAINS SQL function

		output.Append(")");	// close entire predicate body
	}

	}
}
