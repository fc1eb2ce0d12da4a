using System;
using System.Collections;

namespace RentaRel.Core
{
    /// <summary>
    /// Operations on lists of entities.
    /// </summary>
    public static class EntityCollectionExtensions
    {
        /// <summary>
        /// Sets the parent of every child entity through the foreign key, which sets the children's foreign key
        /// fields to the parent's key.
        /// </summary>
        /// <param name="children">The child entities.</param>
        /// <param name="foreignKey">The relation from the children to the parent.</param>
        /// <param name="parent">The parent entity.</param>
        /// <param name="requireForeignKey">Whether the children's foreign keys must end up set: then a parent whose key is not set (for example, one not inserted yet) is refused.</param>
        /// <exception cref="InvalidOperationException">The foreign keys are required, and the parent's key is not set.</exception>
        public static void SetParents(this IEnumerable children, DbRelation foreignKey, IEntity parent, bool requireForeignKey = false)
        {
            if (requireForeignKey && (parent == null || !PkUtil.IsPrimaryKeySet(parent)))
                throw new InvalidOperationException(Messages.EntityCollection_SetParents_InvalidFk);
            foreach (IEntity child in children)
                child.SetParent(foreignKey, parent);
        }
    }
}
