using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Runs tree queries on any DBMS by walking the tree level by level: each level is one SELECT of the keys of the
    /// rows whose foreign key points at a key found on the level above. The rows of the wanted levels are then
    /// selected, counted, aggregated or updated by one statement that filters on their keys and the leaf filter.
    /// </summary>
    public sealed class GenericHierarchicalQueryExecutor : IHierarchicalQueryExecutor
    {
        /// <summary>
        /// The deepest level walked; parent links that form a cycle would otherwise be walked for ever.
        /// </summary>
        private const int MaxLevel = 100;

        public DataTable SelectTree(IConnectionProvider conn, IEntity rootEntity, DbRelation recursiveRelation, SearchCondition leafFilter,
            OrderByClause sorter, bool sortOnDb, int beginAtLevel, int endAtLevel)
        {
            SelectStatement select = new SelectStatement(rootEntity.Table, rootEntity.Table.Columns);
            select.Where = CreateWhere(conn, rootEntity, recursiveRelation, leafFilter, beginAtLevel, endAtLevel);
            if (sortOnDb && !OrderByClause.IsNullOrEmpty(sorter))
                select.OrderBy = sorter;
            select.ConnectionProvider = conn;

            DataTable result = select.Execute();
            if (!sortOnDb && !OrderByClause.IsNullOrEmpty(sorter))
                result = SortDataTable(result, sorter);
            return result;
        }

        /// <summary>
        /// Depth is the number of levels, so a root with no children has depth 1.
        /// </summary>
        public int DetermineTreeDepth(IConnectionProvider conn, IEntity rootEntity, DbRelation recursiveRelation)
        {
            return WalkTree(conn, rootEntity, recursiveRelation, int.MaxValue).Count;
        }

        public int UpdateTree(IConnectionProvider conn, IEntity rootEntity, DbRelation recursiveRelation, UpdateList setExpressions,
            SearchCondition leafFilter, int beginAtLevel, int endAtLevel)
        {
            UpdateStatement update = new UpdateStatement(rootEntity.Table);
            update.UpdateList = setExpressions;
            update.Where = CreateWhere(conn, rootEntity, recursiveRelation, leafFilter, beginAtLevel, endAtLevel);
            return update.Execute(conn);
        }

        public int CountTree(IConnectionProvider conn, IEntity rootEntity, DbRelation recursiveRelation, SearchCondition leafFilter,
            int beginAtLevel, int endAtLevel)
        {
            object count = Aggregate(conn, rootEntity, AggregateFunctionFactory.Count(null), recursiveRelation, leafFilter, beginAtLevel, endAtLevel);
            return Convert.ToInt32(count, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The column must be numeric. SUM over no rows gives DBNull.Value, not zero.
        /// </summary>
        public object SumTree(IConnectionProvider conn, IEntity rootEntity, IDbColumn column, DbRelation recursiveRelation,
            SearchCondition leafFilter, int beginAtLevel, int endAtLevel)
        {
            Type type = Nullable.GetUnderlyingType(column.DataType) ?? column.DataType;
            TypeCode typeCode = Type.GetTypeCode(type);
            if (typeCode < TypeCode.SByte || typeCode > TypeCode.Decimal)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Messages.GenericHierarchicalQueryExecutor_OnyNumberMayBeSummedColXTypeIsY, column.ColumnName, type), "column");

            return Aggregate(conn, rootEntity, AggregateFunctionFactory.Sum(column, false, null), recursiveRelation, leafFilter, beginAtLevel, endAtLevel);
        }

        public object MinInTree(IConnectionProvider conn, IEntity rootEntity, IDbColumn column, DbRelation recursiveRelation,
            SearchCondition leafFilter, int beginAtLevel, int endAtLevel)
        {
            return Aggregate(conn, rootEntity, AggregateFunctionFactory.Min(column, null), recursiveRelation, leafFilter, beginAtLevel, endAtLevel);
        }

        public object MaxInTree(IConnectionProvider conn, IEntity rootEntity, IDbColumn column, DbRelation recursiveRelation,
            SearchCondition leafFilter, int beginAtLevel, int endAtLevel)
        {
            return Aggregate(conn, rootEntity, AggregateFunctionFactory.Max(column, null), recursiveRelation, leafFilter, beginAtLevel, endAtLevel);
        }

        /// <summary>
        /// Sorts a copy of the table by every column of the clause. AdoNetUtil sorts by one column and keeps the order
        /// of equal rows, so sorting by the last column first and by the first column last gives the order of all.
        /// A column is found in the table by its alias, else by its name.
        /// </summary>
        public static DataTable SortDataTable(DataTable data, OrderByClause sorter)
        {
            DataTable sorted = data;
            for (int i = sorter.Count - 1; i >= 0; i--)
            {
                IDbColumn field = sorter.GetField(i);
                string name = data.Columns.Contains(field.Alias) ? field.Alias : field.ColumnName;
                sorted = AdoNetUtil.SortDataTable(sorted, name);
            }
            return sorted;
        }

        /// <summary>
        /// An aggregate always gives one row, even when no row matches.
        /// </summary>
        private static object Aggregate(IConnectionProvider conn, IEntity rootEntity, IDbAggregateFunction function, DbRelation recursiveRelation,
            SearchCondition leafFilter, int beginAtLevel, int endAtLevel)
        {
            SelectStatement select = new SelectStatement(rootEntity.Table, function);
            select.Where = CreateWhere(conn, rootEntity, recursiveRelation, leafFilter, beginAtLevel, endAtLevel);
            select.ConnectionProvider = conn;
            return select.Execute().Rows[0][0];
        }

        /// <summary>
        /// Matches the rows on the levels from beginAtLevel to endAtLevel (both included) that pass the leaf filter.
        /// </summary>
        private static SearchCondition CreateWhere(IConnectionProvider conn, IEntity rootEntity, DbRelation recursiveRelation,
            SearchCondition leafFilter, int beginAtLevel, int endAtLevel)
        {
            if (beginAtLevel < 0)
                throw new ArgumentException(Messages.GenericHierarchicalQueryExecutor_MustBePositiveInteger, "beginAtLevel");
            if (endAtLevel < 0)
                throw new ArgumentException(Messages.GenericHierarchicalQueryExecutor_MustBePositiveInteger, "endAtLevel");
            if (endAtLevel < beginAtLevel)
                throw new ArgumentException(Messages.GenericHierarchicalQueryExecutor_EndLevelMustBeGreaterThanBeginLevel, "endAtLevel");

            List<List<object[]>> levels = WalkTree(conn, rootEntity, recursiveRelation, endAtLevel);
            List<object[]> keys = new List<object[]>();
            for (int level = beginAtLevel; level < levels.Count; level++)
                keys.AddRange(levels[level]);

            SearchCondition where = new SearchCondition();
            where.And(KeyFilter(ColumnsOf(rootEntity.Table, recursiveRelation.ParentPrimaryKey), keys));
            if (!SearchCondition.IsNullOrEmpty(leafFilter))
                where.And(leafFilter);
            return where;
        }

        /// <summary>
        /// Returns the keys (values of the relation's parent key columns) of the rows on each level, from the root
        /// (level 0) down to lastLevel or to the last level that has rows.
        /// </summary>
        private static List<List<object[]>> WalkTree(IConnectionProvider conn, IEntity rootEntity, DbRelation recursiveRelation, int lastLevel)
        {
            if (recursiveRelation == null || recursiveRelation.Parent.TableName != recursiveRelation.Child.TableName)
                throw new ArgumentException(Messages.GenericHierarchicalQueryExecutor_RecursiveRelationIsRequired, "recursiveRelation");

            IDbTable table = rootEntity.Table;
            IDbColumn[] parentKey = ColumnsOf(table, recursiveRelation.ParentPrimaryKey);
            IDbColumn[] foreignKey = ColumnsOf(table, recursiveRelation.ChildForeignKey);
            object[] rootKey = new object[parentKey.Length];
            for (int i = 0; i < parentKey.Length; i++)
                rootKey[i] = rootEntity.GetField(parentKey[i]);

            List<List<object[]>> levels = new List<List<object[]>>();
            levels.Add(new List<object[]> { rootKey });
            while (levels.Count <= lastLevel)
            {
                List<object[]> upperLevel = levels[levels.Count - 1];
                if (levels.Count > MaxLevel)
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Messages.GenericHierarchicalQueryExecutor_MaxLevelReachedFormat,
                        FormatKey(rootKey), string.Join(", ", upperLevel.ConvertAll(FormatKey).ToArray())));

                SelectStatement select = new SelectStatement(table, parentKey);
                select.Where = KeyFilter(foreignKey, upperLevel);
                select.ConnectionProvider = conn;
                List<object[]> lowerLevel = new List<object[]>();
                foreach (DataRow row in select.Execute().Rows)
                    lowerLevel.Add(row.ItemArray);
                if (lowerLevel.Count == 0)
                    break;
                levels.Add(lowerLevel);
            }
            return levels;
        }

        /// <summary>
        /// Matches the rows whose columns hold one of the keys. With no keys it matches no row: key columns are not null.
        /// </summary>
        private static SearchCondition KeyFilter(IDbColumn[] columns, List<object[]> keys)
        {
            if (keys.Count == 0)
                return PredicateFactory.Compare(columns[0], "=", null);
            if (columns.Length == 1)
                return PredicateFactory.In(columns[0], keys.ConvertAll(key => key[0]).ToArray());

            SearchCondition anyKey = new SearchCondition();
            foreach (object[] key in keys)
            {
                SearchCondition keyMatch = new SearchCondition();
                for (int i = 0; i < columns.Length; i++)
                    keyMatch.And(columns[i], key[i]);
                anyKey.Or(keyMatch);
            }
            return anyKey;
        }

        /// <summary>
        /// The relation's columns may belong to other instances of the table; the queries use the root's.
        /// </summary>
        private static IDbColumn[] ColumnsOf(IDbTable table, IDbColumn[] columns)
        {
            IDbColumn[] result = new IDbColumn[columns.Length];
            for (int i = 0; i < columns.Length; i++)
                result[i] = table.Columns.GetByColumnName(columns[i].ColumnName);
            return result;
        }

        private static string FormatKey(object[] key)
        {
            return string.Join("/", Array.ConvertAll(key, value => Convert.ToString(value, CultureInfo.InvariantCulture)));
        }
    }
}
