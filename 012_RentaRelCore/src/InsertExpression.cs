using System;

namespace RentaRel.Core
{
    /// <summary>
    /// A column of an INSERT statement and the expression of its value.
    /// </summary>
    [Serializable]
    public sealed class InsertExpression
    {
        private readonly IDbColumn column;
        private readonly IRenderSql valueExpression;

        /// <exception cref="ArgumentNullException">The column is null.</exception>
        public InsertExpression(IDbColumn column, IRenderSql valueExpression)
        {
            if (column == null)
                throw new ArgumentNullException("column", Messages.InsertStatement_ColMayNoBeNull);
            this.column = column;
            this.valueExpression = valueExpression;
        }

        public IDbColumn Column
        {
            get { return this.column; }
        }

        public IRenderSql ValueExpression
        {
            get { return this.valueExpression; }
        }
    }
}
