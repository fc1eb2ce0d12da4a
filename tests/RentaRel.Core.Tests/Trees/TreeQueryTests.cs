/*
 * Abstract xUnit base that checks the generic hierarchical executor and contains predicates
 * against a real node table. The constructor creates the table and inserts a fixed tree, and
 * Dispose drops it. xUnit builds a new instance per test, so each test starts from the same six
 * rows: levels 0 to 3 hold 1; 2, 3; 4; 5.
 */
using System;
using System.Data;
using System.Linq;
using RentaRel.Core;
using RentaRel.Core.ProviderComponents;
using RentaRel.Core.Tests.Metadata;
using Xunit;

namespace RentaRel.Core.Tests.Trees
{
    /// <summary>
    /// Tree queries through the generic executor, and contains predicates, on one DBMS, on the table of
    /// <see cref="NodeMeta"/> holding the tree 1 (root) > 2, 3; 2 > 4; 4 > 5, and the lone node 6. Each subclass
    /// names the DBMS and its connection string.
    /// </summary>
    public abstract class TreeQueryTests : IDisposable
    {
        private const int AllLevels = int.MaxValue;

        private readonly NodeMeta node = new NodeMeta();
        private readonly IConnectionProvider conn;
        private readonly IHierarchicalQueryExecutor executor = new GenericHierarchicalQueryExecutor();

        protected TreeQueryTests()
        {
            // Dbms and ConnectionString are virtual reads made from the base constructor, so
            // subclasses must have their values ready before their own constructors run.
            this.conn = ConnectionProviderFactory.CreateConnectionProvider(this.Dbms, this.ConnectionString);
            DbUtil.ExecuteNonQuery(this.conn, "CREATE TABLE \"" + NodeMeta.TestTableName + "\" (\"ID\" integer PRIMARY KEY, \"PARENTID\" integer, "
                + "\"NAME\" varchar(40) NOT NULL, \"AMOUNT\" integer NOT NULL)", new DbParameterCollection(), CommandType.Text);
            this.Insert(1, null, "root", 10);
            this.Insert(2, 1, "x", 20);
            this.Insert(3, 1, "y", 30);
            this.Insert(4, 2, "x", 40);
            this.Insert(5, 4, "y", 50);
            this.Insert(6, null, "lone", 60);
        }

        protected abstract DbmsType Dbms { get; }

        protected abstract string ConnectionString { get; }

        public virtual void Dispose()
        {
            try
            {
                DbUtil.ExecuteNonQuery(this.conn, "DROP TABLE \"" + NodeMeta.TestTableName + "\"", new DbParameterCollection(), CommandType.Text);
            }
            finally
            {
                this.conn.Dispose();
            }
        }

        [Fact]
        public void TreeQueriesGiveWhatTheDataHolds()
        {
            NodeEntity root = this.Node(1);
            DbRelation tree = this.node.FK_Parentid;

            SearchCondition atLeast30 = PredicateFactory.Compare(this.node.Amount, ">=", 30);
            OrderByClause byName = new OrderByClause();
            byName.Add(this.node.Name);
            // Levels 1 to 2 are nodes 2, 3, 4 with amounts 20, 30, 40. The >= 30 filter keeps 3
            // (y) and 4 (x), and NAME order gives 4, 3 whether the flag is true or false.
            Assert.Equal(new[] { 4, 3 }, Ids(this.executor.SelectTree(this.conn, root, tree, atLeast30, byName, true, 1, 2)));
            Assert.Equal(new[] { 4, 3 }, Ids(this.executor.SelectTree(this.conn, root, tree, atLeast30, byName, false, 1, 2)));

            // All levels from 0 count nodes 1 to 5, since node 6 has no parent link into this
            // tree; levels 2 and up hold 4 and 5, both at least 30.
            Assert.Equal(5, this.executor.CountTree(this.conn, root, tree, null, 0, AllLevels));
            Assert.Equal(2, this.executor.CountTree(this.conn, root, tree, atLeast30, 2, AllLevels));
            // Worked values: levels 1 to 2 sum 20 + 30 + 40 = 90; levels 2 to 3 have minimum 40 of
            // 40 and 50; levels 0 to 1 have maximum 30 of 10, 20, 30.
            Assert.Equal(90, Convert.ToInt32(this.executor.SumTree(this.conn, root, this.node.Amount, tree, null, 1, 2)));
            Assert.Equal(40, Convert.ToInt32(this.executor.MinInTree(this.conn, root, this.node.Amount, tree, null, 2, 3)));
            Assert.Equal(30, Convert.ToInt32(this.executor.MaxInTree(this.conn, root, this.node.Amount, tree, null, 0, 1)));
            // Depth counts levels including the root: levels 0 to 3 give 4, and the lone node 6
            // gives 1.
            Assert.Equal(4, this.executor.DetermineTreeDepth(this.conn, root, tree));
            Assert.Equal(1, this.executor.DetermineTreeDepth(this.conn, this.Node(6), tree));

            // Zeroing AMOUNT at levels 2 to 3 changes nodes 4 and 5, so the tree then sums 10 + 20
            // + 30 = 60, while node 6 keeps its own 60.
            Assert.Equal(2, this.executor.UpdateTree(this.conn, root, tree, new UpdateList(this.node.Amount, 0), null, 2, 3));
            Assert.Equal(60, Convert.ToInt32(this.executor.SumTree(this.conn, root, this.node.Amount, tree, null, 0, AllLevels)));
            Assert.Equal(60, Convert.ToInt32(this.executor.SumTree(this.conn, this.Node(6), this.node.Amount, tree, null, 0, 0)));

            // Node 5 lies below the root; node 3 is a sibling of 2, not below it; and the root
            // does not count as its own sub-node.
            Assert.True(EntityDaoFactory.GetEntityDAO(root, this.conn).IsSubNode(tree, this.Node(5)));
            Assert.False(EntityDaoFactory.GetEntityDAO(this.Node(2), this.conn).IsSubNode(tree, this.Node(3)));
            Assert.False(EntityDaoFactory.GetEntityDAO(root, this.conn).IsSubNode(tree, root));
        }

        [Fact]
        public void RowsSortedInMemoryKeepTheOrderOfEveryColumnOfTheClause()
        {
            // Node 7, the last row written, has the least amount among the "x" nodes.
            this.Insert(7, 3, "x", 5);
            OrderByClause order = new OrderByClause();
            order.Add(this.node.Name);
            order.Add(this.node.Amount);

            // Sorting by NAME then AMOUNT gives root first, then the x nodes 7 (5), 2 (20), 4
            // (40), then the y nodes 3 (30), 5 (50); the in-memory sort must honour both columns
            // to match.
            DataTable onDb = this.executor.SelectTree(this.conn, this.Node(1), this.node.FK_Parentid, null, order, true, 0, AllLevels);
            DataTable inMemory = this.executor.SelectTree(this.conn, this.Node(1), this.node.FK_Parentid, null, order, false, 0, AllLevels);

            Assert.Equal(new[] { 1, 7, 2, 4, 3, 5 }, Ids(onDb));
            Assert.Equal(Ids(onDb), Ids(inMemory));
        }

        [Fact]
        public void LevelsBelowTheTreeHoldNoRows()
        {
            // The deepest level is 3, so levels 4 to 9 are empty: the table still carries
            // NodeMeta's four columns, the count is 0, and SUM over no rows gives DBNull.
            DataTable rows = this.executor.SelectTree(this.conn, this.Node(1), this.node.FK_Parentid, null, null, false, 4, 9);

            Assert.Empty(rows.Rows);
            Assert.Equal(4, rows.Columns.Count);
            Assert.Equal(0, this.executor.CountTree(this.conn, this.Node(1), this.node.FK_Parentid, null, 4, 9));
            Assert.Equal(DBNull.Value, this.executor.SumTree(this.conn, this.Node(1), this.node.Amount, this.node.FK_Parentid, null, 4, 9));
        }

        [Fact]
        public void LevelsRelationAndSummedColumnAreChecked()
        {
            NodeEntity root = this.Node(1);
            DbRelation tree = this.node.FK_Parentid;

            // ArgumentException is expected for a negative begin level, an end level below the
            // begin level, a relation from ProductMeta, and a string column to sum.
            ArgumentException negative = Assert.Throws<ArgumentException>(() => this.executor.CountTree(this.conn, root, tree, null, -1, 2));
            Assert.StartsWith("BeginLevel and EndLevel must be positive integers.", negative.Message);
            ArgumentException reversed = Assert.Throws<ArgumentException>(() => this.executor.CountTree(this.conn, root, tree, null, 2, 1));
            Assert.StartsWith("End level must be greater than or equal to begin level.", reversed.Message);
            Assert.Throws<ArgumentException>(() => this.executor.DetermineTreeDepth(this.conn, root, new ProductMeta().FK_Categoryid));
            ArgumentException text = Assert.Throws<ArgumentException>(() => this.executor.SumTree(this.conn, root, this.node.Name, tree, null, 0, 1));
            Assert.Contains("NAME type is System.String", text.Message);
        }

        [Fact]
        public void ParentLinksInACycleStopAtTheMaximumLevel()
        {
            // Node 8 becomes the parent of 9, then 8's parent is set to 9, closing a two-node
            // cycle; the depth query then throws, naming parent key 8.
            this.Insert(8, null, "first", 1);
            this.Insert(9, 8, "second", 2);
            UpdateStatement closeCycle = new UpdateStatement(this.node);
            closeCycle.UpdateList = new UpdateList(this.node.Parentid, 9);
            closeCycle.Where = new SearchCondition(this.node.Id, 8);
            closeCycle.Execute(this.conn);

            InvalidOperationException e = Assert.Throws<InvalidOperationException>(() => this.executor.DetermineTreeDepth(this.conn, this.Node(8), this.node.FK_Parentid));
            Assert.Contains("Primary key value of parent is 8.", e.Message);
        }

        [Fact]
        public void ContainsIsRenderedAsLikeAndFindsItsRows()
        {
            SelectStatement select = new SelectStatement(this.node, this.node.Id);
            // Of root, x, y and lone, only root contains oo, so the LIKE rendering returns node 1.
            select.Where.And(PredicateFactory.Contains(this.node.Name, "oo", ContainsTermType.Phrase));
            // With the provider set, Execute() runs without arguments and records the command text
            // checked below.
            select.ConnectionProvider = this.conn;

            Assert.Equal(new[] { 1 }, Ids(select.Execute()));
            Assert.Contains(" LIKE ", select.LastExecutedCommandInfo.CommandText);
        }

        private NodeEntity Node(int id)
        {
            return new NodeEntity(this.node, id);
        }

        private void Insert(int id, int? parentId, string name, int amount)
        {
            InsertStatement insert = new InsertStatement(this.node);
            insert.AddExpression(this.node.Id, id);
            // Casting the int? to object gives null for a missing parent, which ?? turns into
            // DBNull.Value for a NULL column.
            insert.AddExpression(this.node.Parentid, (object)parentId ?? DBNull.Value);
            insert.AddExpression(this.node.Name, name);
            insert.AddExpression(this.node.Amount, amount);
            insert.Execute(this.conn);
        }

        private static int[] Ids(DataTable rows)
        {
            return rows.Rows.Cast<DataRow>().Select(row => Convert.ToInt32(row["ID"])).ToArray();
        }
    }
}
