namespace RentaRel.Core
{
    /// <summary>
    /// Creates the objects that load and save entities.
    /// </summary>
    public static class EntityDaoFactory
    {
        /// <summary>
        /// Returns a DAO for the entity that works on the given connection provider, or on one of the entity's
        /// catalog when it is null.
        /// </summary>
        public static IEntityDAO GetEntityDAO(IEntity entity, IConnectionProvider conn)
        {
            return new EntityDAO(entity, conn);
        }
    }
}
