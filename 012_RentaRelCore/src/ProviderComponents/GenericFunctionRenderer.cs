/*
 * Writes a plain function call: each argument renders itself into the same output with the same
 * DBMS and parameter collection, separated by ", ". Zero arguments give "NAME()".
 */
using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Renders a function call as "NAME(argument, ...)".
    /// </summary>
    internal sealed class GenericFunctionRenderer : IFunctionRenderer
    {
        public void Render(IDbFunction function, DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            output.Append(function.Name).Append("(");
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
