/*
 * Renders an EXISTS test around a select statement by writing the subquery's SQL inside
 * parentheses, using the same DBMS, builder and parameter collection.
 */
using System;
using System.Text;

namespace RentaRel.Core
{
    /// <summary>
    /// Tests whether a subquery returns any row: "EXISTS (subquery)".
    /// </summary>
    [Serializable]
    internal sealed class ExistsPredicate : IRenderSql
    {
        private readonly SelectStatement subquery;

        /// <exception cref="ArgumentException">The subquery is null.</exception>
        public ExistsPredicate(SelectStatement subquery)
        {
            // A null subquery is rejected here with an ArgumentException, so Render can call the
            // subquery without checking it.
            if (subquery == null)
                throw new ArgumentException(Messages.ExistsPredicate_OnlySubqueriesAreAllowed, "subquery");
            this.subquery = subquery;
        }

        public void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            output.Append("EXISTS (");
            this.subquery.Render(dbms, output, parameters);
            output.Append(")");
        }
    }
}
