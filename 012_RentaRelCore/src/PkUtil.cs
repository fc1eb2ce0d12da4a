using System;

namespace RentaRel.Core
{
    /// <summary>
    /// Checks whether the primary and foreign keys of entities are set.
    /// </summary>
    internal static class PkUtil
    {
        /// <summary>
        /// Whether the entity's table has a primary key and all of its fields are set.
        /// </summary>
        public static bool IsPrimaryKeySet(IEntity entity)
        {
            object[] pk = entity.GetPrimaryKeyValue();
            if (pk == null || pk.Length == 0)
                return false;
            foreach (object value in pk)
            {
                if (value == null || value == DBNull.Value)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Whether all fields of the foreign key are set: true when all are, false when none is.
        /// </summary>
        /// <exception cref="ArgumentException">Only some of the fields are set.</exception>
        public static bool IsForeignKeySet(IEntity child, DbRelation foreignKey)
        {
            int setCount = 0;
            foreach (IDbColumn fkColumn in foreignKey.ChildForeignKey)
            {
                if (!child.IsNull(fkColumn))
                    setCount++;
            }
            if (setCount > 0 && setCount < foreignKey.ChildForeignKey.Length)
                throw new ArgumentException(Messages.PkUtil_FkMustBeCompleteOrNull, "foreignKey");
            return setCount > 0;
        }
    }
}
