using System;
using System.Text;

namespace RentaRel.Core
{
    /// <summary>
    /// An assignment of an UPDATE statement: "column = value".
    /// </summary>
    [Serializable]
    public sealed class UpdateExpression : IRenderSql
    {
        private readonly IDbColumn column;
        private readonly PredicateItem value;

        /// <summary>
        /// Creates the assignment; the value is a column, parameter or function, or any other value (null included),
        /// which goes into a parameter of the column's type.
        /// </summary>
        /// <exception cref="ArgumentException">The value is SQL of another kind, e.g. a statement or a condition.</exception>
        public UpdateExpression(IDbColumn column, object value)
        {
            if (value is IRenderSql && !(value is DbParameter || value is IDbFunction))
                throw new ArgumentException(Messages.UpdateExpression_UnsupportedItemType, "value");
            this.column = column;
            this.value = PredicateItem.FromValue(value, column);
        }

        public void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            this.column.RenderColumnName(dbms, output);
            output.Append(" = ");
            this.value.Render(dbms, output, parameters);
        }
    }
}
