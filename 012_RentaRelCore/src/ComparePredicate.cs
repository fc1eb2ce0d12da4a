/*
 * Renders a comparison between two predicate items. The constructor allows only seven operator
 * tokens, so no other string reaches the SQL text.
 */
using System;
using System.Text;

namespace RentaRel.Core
{
    /// <summary>
    /// Compares two operands: "left operator right".
    /// </summary>
    [Serializable]
    internal sealed class ComparePredicate : IRenderSql
    {
        private static readonly string[] Operators = { "=", "<>", "!=", "<", "<=", ">", ">=" };

        private readonly PredicateItem left;
        private readonly string comparisonOperator;
        private readonly PredicateItem right;

        /// <exception cref="ArgumentOutOfRangeException">The operator is none of =, &lt;&gt;, !=, &lt;, &lt;=, &gt; and &gt;=.</exception>
        public ComparePredicate(PredicateItem left, string comparisonOperator, PredicateItem right)
        {
            // Array.IndexOf matches exactly and is case-sensitive, so a padded " = " or an
            // operator such as LIKE throws here, before any object is built.
            if (Array.IndexOf(Operators, comparisonOperator) < 0)
                throw new ArgumentOutOfRangeException("comparisonOperator", comparisonOperator, null);
            this.left = left;
            this.comparisonOperator = comparisonOperator;
            this.right = right;
        }

        public void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            this.left.Render(dbms, output, parameters);
            // One space on each side, so the operator "<=" between two rendered items yields "left
            // <= right".
            output.Append(" ").Append(this.comparisonOperator).Append(" ");
            this.right.Render(dbms, output, parameters);
        }
    }
}
