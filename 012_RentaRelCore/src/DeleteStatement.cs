using System;
using System.Text;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core
{
    /// <summary>
    /// A DELETE statement of the rows of a table that meet a search condition, rendered by the DBMS's delete renderer.
    /// </summary>
    [Serializable]
    public sealed class DeleteStatement : SqlStatementBase
    {
        private SearchCondition where = new SearchCondition();

        public DeleteStatement(IDbTable table)
            : base(table)
        {
        }

        /// <summary>The table whose rows are deleted.</summary>
        public IDbTable Table
        {
            get { return this.TargetTable; }
        }

        /// <summary>The condition that the deleted rows meet; null or empty deletes every row.</summary>
        public SearchCondition Where
        {
            get { return this.where; }
            set { this.where = value; }
        }

        public override void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            DbmsComponentFactory.GetComponent<IDeleteRenderer>(dbms).Render(this, dbms, output, parameters);
        }

        /// <summary>
        /// Runs the statement and returns the number of rows deleted.
        /// </summary>
        public int Execute(IConnectionProvider conn)
        {
            this.ConnectionProvider = conn;
            return this.ExecuteNonQuery(this);
        }
    }
}
