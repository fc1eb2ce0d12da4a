using System.Collections;

namespace RentaRel.Core
{
    /// <summary>
    /// Loads, saves and navigates one entity: its row, its parents and its children.
    /// </summary>
    public interface IEntityDAO
    {
        /// <summary>Writes the entity as its state requires: inserts a new one, updates one out of sync, deletes one marked deleted; a synchronized entity is not written.</summary>
        void Save();

        /// <summary>Saves each entity of the collection as <see cref="Save"/> does, in one transaction unless one is pending.</summary>
        void SaveCollection(IEnumerable entities);

        /// <summary>Fills the entity from the row of its primary key, with all its parents when fetchAllParents is set; false when there is no such row.</summary>
        bool SelectOne(bool fetchAllParents);

        /// <summary>Fills the entity from the row of its primary key, with the parents of the given foreign keys; false when there is no such row.</summary>
        bool SelectOne(DbRelation[] parentsToFetch);

        /// <summary>Updates the given fields of the entity's row, or all of them (then the entity is synchronized); returns the number of rows updated.</summary>
        int UpdateOne(params IDbColumn[] fieldsToUpdate);

        /// <summary>Inserts the entity, sets its auto-increment field to the generated key and synchronizes it.</summary>
        void InsertOne();

        /// <summary>Updates the rows of the entity's table that meet the condition; returns their number.</summary>
        int Update(UpdateList setExpressions, SearchCondition where);

        /// <summary>Reads the parents of the given foreign keys; an item is null when its foreign key is not set or its row is missing.</summary>
        IEntity[] FetchParents(DbRelation[] parentsToFetch);

        /// <summary>
        /// Reads the children of the entity through the relation, with their parents through the other relations.
        /// </summary>
        /// <param name="relation">The relation from the children to the entity.</param>
        /// <param name="orderBy">The child column to sort by, or null.</param>
        /// <param name="statusColumn">A child column that the children must have statusValue in, or null.</param>
        /// <param name="statusValue">The value of statusColumn.</param>
        /// <param name="otherParents">Relations from the children to other parents that are read with them.</param>
        TList FetchChildrenWithParents<TList>(DbRelation relation, IDbColumn orderBy, IDbColumn statusColumn, object statusValue, DbRelation[] otherParents)
            where TList : IList, new();

        /// <summary>
        /// Sets the column to the value in the rows of the entity's table whose key is among the old keys but no
        /// longer in the collection (for example, marks removed children inactive); returns the number of rows updated.
        /// </summary>
        int UpdateEntitiesRemovedFromCollection<T>(IEnumerable collection, T[] oldIds, IDbColumn column, object value);

        /// <summary>
        /// Whether the node lies in the tree below the DAO's entity, on any level under it.
        /// </summary>
        bool IsSubNode(DbRelation recursiveRelation, IEntity node);
    }
}
