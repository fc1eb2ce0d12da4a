/*
 * Answers tree queries on SQL Server with a recursive CTE, where a tree is a root entity plus
 * every row reached from it through a self-referencing relation. Level 0 is the root, 1 its
 * children, and so on. Each public method checks the relation and the level range, then builds a
 * RecursiveStatement for the root. It gives that statement an outer SELECT or UPDATE, runs it on
 * the supplied connection and reads the rows or the single scalar cell. CreateWhere restricts the
 * outer statement to rows whose key appears in the CTE within the level range, plus an optional
 * leaf filter.
 */
using System;
using System.Data;
using RentaRel.Core.ProviderComponents;
using System.Data.SqlClient;
using System.Globalization;

namespace RentaRel.Core.SqlServer
{
    /// <summary>
    /// Uses recursive CTE queries.
    /// </summary>
    /// <remarks>
    /// Both SELECT and UPDATE are using recursive CTE.
    /// The recursive CTE looks like this:
    /// 
    /// WITH hierarchy(level, Id, ParentId) AS
    /// (
    ///		SELECT 0 AS level, t.Id, t.ParentId
    ///			FROM Tasks AS t
    ///			WHERE t.Id = 12
    ///		UNION ALL
    ///		SELECT (h.level + 1) AS level, t.Id, t.ParentId
    ///			FROM Tasks AS t
    ///			JOIN hierarchy AS h ON h.Id = t.ParentId
    /// )
    /// </remarks>
    internal sealed partial class SqlServerRecursiveCteExecutor : IHierarchicalQueryExecutor
    {
        #region Where

        /*
        WHERE EXISTS
        (
            SELECT 1
            FROM hierarchy AS h
            WHERE
                h.Id = t.Id
                AND (h.level BETWEEN 0 AND 3)
        )
        AND (leafFilter)
        */
        private static SearchCondition CreateWhere(
            IEntity rootEntity,
            RecursiveStatement cte,
            SearchCondition leafFilter,
            int beginAtLevel,
            int endAtLevel)
        {
            // The subquery selects from the hierarchy CTE, which holds only the root and its
            // descendants.
            SelectStatement subQuery = new SelectStatement(cte.Hierarchy, cte.GetHierarchyPK());
            // Each hierarchy key column is compared with the same-named key column of the outer
            // table, correlating the subquery so that an outer row passes only if its key is in
            // the CTE.
            foreach (IDbColumn pk in rootEntity.Table.PrimaryKey)
            {
                IDbColumn hierPk = cte.Hierarchy.Columns.GetByColumnName(pk.ColumnName);
                subQuery.Where.Add( PredicateFactory.Compare(hierPk, "=", pk));
            }
            // The level predicate is left out for the full range 0 to int.MaxValue. Example: 1 and
            // 3 give level BETWEEN 1 AND 3, which excludes the root.
            if ((beginAtLevel > 0) || (endAtLevel < int.MaxValue))
                subQuery.Where.Add(PredicateFactory.Between(cte.Hierarchy.Level, beginAtLevel, endAtLevel));

            SearchCondition where = PredicateFactory.Exists(subQuery);
            // A null or empty leaf filter adds nothing, leaving EXISTS as the only condition.
            if ((leafFilter != null) && (!leafFilter.IsEmpty))
                where.Add(leafFilter);

            return where;
        }

        #endregion

        /// <summary>
        /// Compares only table names of parent and child, so a relation between two aliases of the
        /// same table passes.
        /// </summary>
        private static void EnsureRecursiveRelation(DbRelation recursiveRelation)
        {
            bool isRecursive = (recursiveRelation.Parent.TableName == recursiveRelation.Child.TableName);
            if (!isRecursive)
                throw new ArgumentException(Messages.RecursiveCteExecutor_RecursiveRelationIsRequired, "recursiveRelation");
        }
        /// <summary>
        /// Equal begin and end levels are allowed; for example 2 and 2 select only the root's
        /// grandchildren.
        /// </summary>
        private static void EnsureValidBeginAndEndLevels(int beginAtLevel, int endAtLevel)
        {
            if (beginAtLevel < 0)
                throw new ArgumentException(Messages.RecursiveCteExecutor_MustBePositiveInteger, "beginAtLevel");
            if (endAtLevel < 0)
                throw new ArgumentException(Messages.RecursiveCteExecutor_MustBePositiveInteger, "endAtLevel");
            if (endAtLevel < beginAtLevel)
                throw new ArgumentException(Messages.RecursiveCteExecutor_EndLevelMustBeGreaterThanBeginLevel);
        }

        public DataTable SelectTree(
            IConnectionProvider conn,
            IEntity rootEntity,
            DbRelation recursiveRelation,
            SearchCondition leafFilter,
            OrderByClause sorter,
            bool sortOnDb,
            int beginAtLevel,
            int endAtLevel)
        {
            EnsureRecursiveRelation(recursiveRelation);
            EnsureValidBeginAndEndLevels(beginAtLevel, endAtLevel);

            RecursiveStatement cte = new RecursiveStatement(rootEntity, recursiveRelation);
            // The outer query returns every column of the root's table for rows in the tree.
            cte.Select = new SelectStatement(rootEntity.Table, rootEntity.Table.Columns);
            cte.Select.Where = CreateWhere(rootEntity, cte, leafFilter, beginAtLevel, endAtLevel);
            // With sortOnDb the ORDER BY is rendered into the SQL; otherwise the fetched DataTable
            // is sorted in memory afterwards. A null or empty sorter means no sorting in either
            // case.
            if (sortOnDb && !OrderByClause.IsNullOrEmpty(sorter))
                cte.Select.OrderBy = sorter;

            DataTable result = cte.ExecuteSelect(conn);
            if (! sortOnDb && ! OrderByClause.IsNullOrEmpty(sorter))
                result = GenericHierarchicalQueryExecutor.SortDataTable(result, sorter);
            return result;
        }

        /// <summary>
        /// Takes no level range; the outer SELECT reads MAX(level) straight from the CTE without a
        /// WHERE clause.
        /// </summary>
        public int DetermineTreeDepth(
            IConnectionProvider conn,
            IEntity rootEntity,
            DbRelation recursiveRelation)
        {
            EnsureRecursiveRelation(recursiveRelation);

            RecursiveStatement cte = new RecursiveStatement(rootEntity, recursiveRelation);
            cte.Select = new SelectStatement(cte.Hierarchy, AggregateFunctionFactory.Max(cte.Hierarchy.Level, null));

            DataTable result = cte.ExecuteSelect(conn);
            // MAX over no rows yields NULL, read as 0, so the depth is at least 1. Example: the
            // deepest row at level 2 gives depth 3.
            int rowLevel = ((result.Rows[0][0] != DBNull.Value) ? Convert.ToInt32(result.Rows[0][0], CultureInfo.InvariantCulture) : 0);
            int depth = rowLevel + 1;

            return depth;
        }

        /// <summary>
        /// Applies setExpressions to every row that CreateWhere matches and returns the number of
        /// rows affected.
        /// </summary>
        public int UpdateTree(
            IConnectionProvider conn,
            IEntity rootEntity,
            DbRelation recursiveRelation,
            UpdateList setExpressions,
            SearchCondition leafFilter,
            int beginAtLevel,
            int endAtLevel)
        {
            EnsureRecursiveRelation(recursiveRelation);
            EnsureValidBeginAndEndLevels(beginAtLevel, endAtLevel);

            RecursiveStatement cte = new RecursiveStatement(rootEntity, recursiveRelation);
            cte.Update = new UpdateStatement(rootEntity.Table);
            cte.Update.UpdateList = setExpressions;
            cte.Update.Where = CreateWhere(rootEntity, cte, leafFilter, beginAtLevel, endAtLevel);

            int rowsAffected = cte.ExecuteUpdate(conn);
            return rowsAffected;
        }

        /// <summary>
        /// COUNT returns one row even when nothing matches, so the first cell holds 0 rather than
        /// NULL.
        /// </summary>
        public int CountTree(
            IConnectionProvider conn,
            IEntity rootEntity,
            DbRelation recursiveRelation,
            SearchCondition leafFilter,
            int beginAtLevel,
            int endAtLevel)
        {
            EnsureRecursiveRelation(recursiveRelation);
            EnsureValidBeginAndEndLevels(beginAtLevel, endAtLevel);

            RecursiveStatement cte = new RecursiveStatement(rootEntity, recursiveRelation);
            cte.Select = new SelectStatement(rootEntity.Table, AggregateFunctionFactory.Count(null));
            cte.Select.Where = CreateWhere(rootEntity, cte, leafFilter, beginAtLevel, endAtLevel);

            DataTable result = cte.ExecuteSelect(conn);
            int rowCount = Convert.ToInt32(result.Rows[0][0], CultureInfo.InvariantCulture);

            return rowCount;
        }

        /// <summary>
        /// Returns the raw first cell; with no matching rows SQL SUM yields NULL, which arrives as
        /// DBNull.Value.
        /// </summary>
        public object SumTree(IConnectionProvider conn,
            IEntity rootEntity,
            IDbColumn column,
            DbRelation recursiveRelation,
            SearchCondition leafFilter,
            int beginAtLevel,
            int endAtLevel)
        {
            EnsureRecursiveRelation(recursiveRelation);
            EnsureValidBeginAndEndLevels(beginAtLevel, endAtLevel);

            RecursiveStatement cte = new RecursiveStatement(rootEntity, recursiveRelation);
            cte.Select = new SelectStatement(rootEntity.Table, AggregateFunctionFactory.Sum(column, false, null));
            cte.Select.Where = CreateWhere(rootEntity, cte, leafFilter, beginAtLevel, endAtLevel);

            DataTable result = cte.ExecuteSelect(conn);

            object sum = (result.Rows[0][0]);
            return sum;
        }

        /// <summary>
        /// Like SumTree, returns the first cell unconverted, DBNull.Value when no row matches.
        /// </summary>
        public object MinInTree(IConnectionProvider conn,
            IEntity rootEntity,
            IDbColumn column,
            DbRelation recursiveRelation,
            SearchCondition leafFilter,
            int beginAtLevel,
            int endAtLevel)
        {
            EnsureRecursiveRelation(recursiveRelation);
            EnsureValidBeginAndEndLevels(beginAtLevel, endAtLevel);

            RecursiveStatement cte = new RecursiveStatement(rootEntity, recursiveRelation);
            cte.Select = new SelectStatement(rootEntity.Table, AggregateFunctionFactory.Min(column, null));
            cte.Select.Where = CreateWhere(rootEntity, cte, leafFilter, beginAtLevel, endAtLevel);

            DataTable result = cte.ExecuteSelect(conn);

            object min = (result.Rows[0][0]);
            return min;
        }

        /// <summary>
        /// Returns the first cell unconverted, DBNull.Value when no row matches.
        /// </summary>
        public object MaxInTree(IConnectionProvider conn,
            IEntity rootEntity,
            IDbColumn column,
            DbRelation recursiveRelation,
            SearchCondition leafFilter,
            int beginAtLevel,
            int endAtLevel)
        {
            EnsureRecursiveRelation(recursiveRelation);
            EnsureValidBeginAndEndLevels(beginAtLevel, endAtLevel);

            RecursiveStatement cte = new RecursiveStatement(rootEntity, recursiveRelation);
            cte.Select = new SelectStatement(rootEntity.Table, AggregateFunctionFactory.Max(column, null));
            cte.Select.Where = CreateWhere(rootEntity, cte, leafFilter, beginAtLevel, endAtLevel);

            DataTable result = cte.ExecuteSelect(conn);

            object max = (result.Rows[0][0]);
            return max;
        }
    }
}
