namespace RentaRel.Core
{
    /// <summary>
    /// Creates an entity of the given table in the given state from its values in column order (the generated
    /// entities' NewEntity and NewPartialEntity methods).
    /// </summary>
    public delegate T EntityInitializer<T>(IDbTable table, EntityState entityState, object[] values);
}
