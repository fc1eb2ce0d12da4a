using System;
using System.Text;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core
{
    /// <summary>
    /// An UPDATE statement of the rows of a table that meet a search condition, rendered by the DBMS's updater.
    /// </summary>
    [Serializable]
    public sealed class UpdateStatement : SqlStatementBase
    {
        private UpdateList updateList = new UpdateList();
        private SearchCondition where = new SearchCondition();

        public UpdateStatement(IDbTable table)
            : base(table)
        {
        }

        /// <summary>The table whose rows are updated.</summary>
        public IDbTable Table
        {
            get { return this.TargetTable; }
        }

        /// <summary>The columns to set and their values; it may not be empty when the statement runs.</summary>
        public UpdateList UpdateList
        {
            get { return this.updateList; }
            set { this.updateList = value; }
        }

        /// <summary>The condition that the updated rows meet; null or empty updates every row.</summary>
        public SearchCondition Where
        {
            get { return this.where; }
            set { this.where = value; }
        }

        public override void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            DbmsComponentFactory.GetComponent<IUpdater>(dbms).Render(this, dbms, output, parameters);
        }

        /// <summary>
        /// Runs the statement and returns the number of rows updated.
        /// </summary>
        public int Execute(IConnectionProvider conn)
        {
            this.ConnectionProvider = conn;
            return this.ExecuteNonQuery(this);
        }
    }
}
