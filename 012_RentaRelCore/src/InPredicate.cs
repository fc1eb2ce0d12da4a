using System;
using System.Text;

namespace RentaRel.Core
{
    /// <summary>
    /// Tests whether a column's value is one of a list of values or of the rows of a subquery: "column IN (...)".
    /// </summary>
    [Serializable]
    internal sealed class InPredicate : IRenderSql
    {
        private readonly PredicateItem field;
        private readonly IRenderSql[] values;

        /// <summary>
        /// Each value goes into a parameter of the column's type.
        /// </summary>
        /// <exception cref="ArgumentException">The array is empty or holds a null.</exception>
        public InPredicate(IDbColumn field, Array values)
        {
            if (values.Length == 0)
                throw new ArgumentException(Messages.InPredicate_AtLeastOneValueIsRequired, "values");
            this.field = new PredicateItem(field);
            this.values = new IRenderSql[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                object value = values.GetValue(i);
                if (value == null || value == DBNull.Value)
                    throw new ArgumentException(Messages.InPredicate_NullsAreNotAllowedInArray, "values");
                this.values[i] = PredicateItem.FromValue(value, field);
            }
        }

        public InPredicate(IDbColumn field, SelectStatement subquery)
        {
            this.field = new PredicateItem(field);
            this.values = new IRenderSql[] { subquery };
        }

        public void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            this.field.Render(dbms, output, parameters);
            output.Append(" IN (");
            for (int i = 0; i < this.values.Length; i++)
            {
                if (i > 0)
                    output.Append(", ");
                this.values[i].Render(dbms, output, parameters);
            }
            output.Append(")");
        }
    }
}
