using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Gives business objects the data access object of an entity, through the lookup of <see cref="OrmUtil"/>.
    /// </summary>
    public static class DAL
    {
        public static IEntityDAO GetDao(this IEntity entity, IConnectionProvider conn)
        {
            return OrmUtil.GetDao(entity, conn);
        }

        public static IEntityDAO GetDao(IDbTable table, IConnectionProvider conn)
        {
            return OrmUtil.GetDao(table, conn);
        }

        public static IEntityDAO GetDao<TEntity>(IConnectionProvider conn)
            where TEntity : IEntity, new()
        {
            return OrmUtil.GetDao(new TEntity(), conn);
        }
    }
}
