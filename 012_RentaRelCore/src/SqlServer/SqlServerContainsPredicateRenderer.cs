using System.Text;
using System;
using System.Data;
using RentaRel.Core.ProviderComponents;


namespace RentaRel.Core.SqlServer
{
    sealed class SqlServerContainsPredicateRenderer : IContainsPredicateRenderer
    {
        public void Render(ContainsPredicate contains, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            // Example of generated CONATAINS predicate: CONTAINS(OfferTable.OfferDescr, '"klima*"')
            output.Append("(");
                // WHERE (CONTAINS
                if (contains.Negate)
                    output.Append("NOT CONTAINS(");
                else
                    output.Append("CONTAINS(");
                // Left operand
                contains.PredicateItems[0].Render(dbms, output, parameters);
                output.Append(", ");
                // Right operand - term required by CONTAINS syntax
                IDbColumn column = (IDbColumn)contains.PredicateItems[0].Item;
                // Assumes the second predicate item is a DbParameter holding a string. Any other
                // item throws here.
                string term = (string)(contains.PredicateItems[1].Item as DbParameter).Value;
                // The term is wrapped in double quotes, and a prefix term gets a trailing
                // asterisk, e.g. klima becomes "klima*".
                if (contains.TermType == ContainsTermType.PrefixTerm)
                    term = '"' + term + @"*""";
                else
                    term = '"' + term + '"';
                // For rendering parameter PredicateItem is used ratehr then DbParameter. Reason for this is:
                //   Column name of left operand is used for generating new paramater name.
                //   Parameter type must be re-set to have proper length when length will be rendered in brakcets (example: US-OLEDB driver requires this) 
                PredicateItem item = new PredicateItem(term, DbType.String, column.MaxLengthIfText, column.GetPrefixedAlias()) ;
                item.Render(dbms, output, parameters);                
            // The first parenthesis closes the CONTAINS call and the second closes the outer group
            // opened at the start.
            output.Append(")");
            output.Append(")");
        }
    }
}
