/*
 * Writes into the shared output and passes the same DBMS and parameter collection to each
 * argument's own Render, so any parameters an argument adds go into the statement's collection.
 */
using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Renders an aggregate function as "NAME([DISTINCT ]argument)", or "NAME(*)" when it has no argument.
    /// </summary>
    internal sealed class GenericAggregateFunctionRenderer : IAggregateFunctionRenderer
    {
        public void Render(IDbAggregateFunction function, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            output.Append(function.Name).Append("(");
            if (function.Distinct)
                output.Append("DISTINCT ");
            // With zero arguments the loop below adds nothing, so the star is the only content;
            // with several, they are comma-separated, e.g. two give "NAME(a, b)".
            if (function.Arguments.Length == 0)
                output.Append("*");
            for (int i = 0; i < function.Arguments.Length; i++)
            {
                if (i > 0)
                    output.Append(", ");
                function.Arguments[i].Render(dbms, output, parameters);
            }
            output.Append(")");
        }
    }
}
