using System;
using System.Globalization;
using System.Text;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core
{
    /// <summary>
    /// An INSERT statement of one row, rendered and run by the DBMS's inserter, which also reads back the key that the
    /// DBMS generates for an auto-increment column.
    /// </summary>
    [Serializable]
    public sealed class InsertStatement : SqlStatementBase
    {
        private readonly InsertList columnsAndValues = new InsertList();

        public InsertStatement(IDbTable table)
            : base(table)
        {
        }

        /// <summary>The table into which the row is inserted.</summary>
        public IDbTable Table
        {
            get { return this.TargetTable; }
        }

        /// <summary>The columns and values of the row; the inserters leave out auto-increment columns.</summary>
        public InsertList ColumnsAndValues
        {
            get { return this.columnsAndValues; }
        }

        /// <summary>
        /// Adds a column and its value: a column, parameter or function as it is, any other value in a parameter.
        /// </summary>
        public void AddExpression(IDbColumn column, object value)
        {
            this.columnsAndValues.Add(new InsertExpression(column, PredicateItem.FromValue(value, column)));
        }

        public override void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            GetInserter(dbms).RenderInsert(this, null, dbms, output, parameters);
        }

        /// <summary>
        /// Inserts the row and returns the generated key, or null when the table has no auto-increment column.
        /// </summary>
        public object Execute(IConnectionProvider conn)
        {
            this.ConnectionProvider = conn;
            CommandExecutionStatistics statistics;
            object key = GetInserter(conn.DBMS).Execute(this, conn.DBMS, conn, out statistics);
            this.LastExecutedCommandInfo = statistics;
            return key;
        }

        private static IInserter GetInserter(DbmsType dbms)
        {
            IInserter inserter = DbmsComponentFactory.GetComponent<IInserter>(dbms);
            if (inserter == null)
                throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, Messages.DbmsComponentFactory_DbmsXIsNotSupported, dbms));
            return inserter;
        }
    }
}
