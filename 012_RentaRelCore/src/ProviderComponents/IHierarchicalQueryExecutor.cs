using System.Data;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Runs queries over a tree that a recursive relation (a table referencing itself) builds below a root row.
    /// Levels are zero-based: the root is level 0, its children level 1.
    /// </summary>
    public interface IHierarchicalQueryExecutor
    {
        /// <summary>Selects all columns of the rows between the two levels that pass the leaf filter.</summary>
        DataTable SelectTree(IConnectionProvider conn, IEntity rootEntity, DbRelation recursiveRelation, SearchCondition leafFilter,
            OrderByClause sorter, bool sortOnDb, int beginAtLevel, int endAtLevel);

        /// <summary>Returns the number of levels in the tree, 1 for a root without children.</summary>
        int DetermineTreeDepth(IConnectionProvider conn, IEntity rootEntity, DbRelation recursiveRelation);

        /// <summary>Updates the rows between the two levels that pass the leaf filter and returns how many were updated.</summary>
        int UpdateTree(IConnectionProvider conn, IEntity rootEntity, DbRelation recursiveRelation, UpdateList setExpressions,
            SearchCondition leafFilter, int beginAtLevel, int endAtLevel);

        /// <summary>Counts the rows between the two levels that pass the leaf filter.</summary>
        int CountTree(IConnectionProvider conn, IEntity rootEntity, DbRelation recursiveRelation, SearchCondition leafFilter,
            int beginAtLevel, int endAtLevel);

        /// <summary>Sums the column over the rows between the two levels that pass the leaf filter; DBNull when there are none.</summary>
        object SumTree(IConnectionProvider conn, IEntity rootEntity, IDbColumn column, DbRelation recursiveRelation,
            SearchCondition leafFilter, int beginAtLevel, int endAtLevel);

        /// <summary>Returns the least value of the column in the rows between the two levels that pass the leaf filter.</summary>
        object MinInTree(IConnectionProvider conn, IEntity rootEntity, IDbColumn column, DbRelation recursiveRelation,
            SearchCondition leafFilter, int beginAtLevel, int endAtLevel);

        /// <summary>Returns the greatest value of the column in the rows between the two levels that pass the leaf filter.</summary>
        object MaxInTree(IConnectionProvider conn, IEntity rootEntity, IDbColumn column, DbRelation recursiveRelation,
            SearchCondition leafFilter, int beginAtLevel, int endAtLevel);
    }
}
