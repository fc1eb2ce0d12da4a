using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core
{
    /// <summary>
    /// A SELECT statement over a table and the tables joined to it, rendered by the DBMS's select renderer.
    /// </summary>
    [Serializable]
    public sealed class SelectStatement : SqlStatementBase
    {
        private readonly SelectItemCollection selectList = new SelectItemCollection();
        private readonly RelationBucket relations = new RelationBucket();
        private readonly GroupByClause groupBy = new GroupByClause();
        private SearchCondition where = new SearchCondition();
        private SearchCondition having = new SearchCondition();
        private OrderByClause orderBy = new OrderByClause();
        private int top;
        private bool distinct;

        /// <summary>
        /// Creates a statement that selects the given items from the table; with no items it selects all columns.
        /// </summary>
        /// <param name="fromTable">The table in the FROM clause.</param>
        /// <param name="selectListItems">Columns, collections or arrays of columns, aggregate functions, parameters or select items.</param>
        public SelectStatement(IDbTable fromTable, params object[] selectListItems)
            : base(fromTable)
        {
            foreach (object item in selectListItems)
            {
                IEnumerable<IDbColumn> columns = item as IEnumerable<IDbColumn>;
                if (columns == null)
                {
                    this.selectList.Add(item);
                    continue;
                }
                foreach (IDbColumn column in columns)
                    this.selectList.Add(column);
            }
        }

        /// <summary>The table in the FROM clause.</summary>
        public IDbTable FromTable
        {
            get { return this.TargetTable; }
        }

        /// <summary>The selected items; when empty, all columns are selected.</summary>
        public SelectItemCollection SelectList
        {
            get { return this.selectList; }
        }

        /// <summary>The tables joined to <see cref="FromTable"/>.</summary>
        public RelationBucket Relations
        {
            get { return this.relations; }
        }

        /// <summary>The WHERE condition; null or empty for none.</summary>
        public SearchCondition Where
        {
            get { return this.where; }
            set { this.where = value; }
        }

        public GroupByClause GroupBy
        {
            get { return this.groupBy; }
        }

        /// <summary>The HAVING condition; null or empty for none.</summary>
        public SearchCondition Having
        {
            get { return this.having; }
            set { this.having = value; }
        }

        public OrderByClause OrderBy
        {
            get { return this.orderBy; }
            set { this.orderBy = value; }
        }

        /// <summary>The greatest number of rows to return; 0 or less for no limit.</summary>
        public int Top
        {
            get { return this.top; }
            set { this.top = value; }
        }

        /// <summary>Whether duplicate rows are left out.</summary>
        public bool Distinct
        {
            get { return this.distinct; }
            set { this.distinct = value; }
        }

        public override void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            DbmsComponentFactory.GetComponent<ISelectRenderer>(dbms).Render(this, dbms, output, parameters);
        }

        /// <summary>
        /// Runs the statement on <see cref="DaoBase.ConnectionProvider"/> and returns the rows, in a table named after
        /// the alias of <see cref="FromTable"/>.
        /// </summary>
        public DataTable Execute()
        {
            return this.ExecuteQuery(this, this.FromTable.Alias);
        }

        /// <summary>
        /// Runs the statement and adds to the collection one object per row, built by the reader from the columns of
        /// <see cref="FromTable"/>.
        /// </summary>
        public void FillCollection(System.Collections.IList collection, IObjectReader objectReader)
        {
            using (IDataReader records = this.Execute().CreateDataReader())
            {
                EntityBuilder builder = new EntityBuilder(records, this.FromTable, objectReader);
                while (builder.MoveNext())
                    collection.Add(builder.Current);
            }
        }
    }
}
