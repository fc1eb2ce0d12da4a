namespace RentaRel.Core
{
    /// <summary>
    /// The immutable description of a foreign key from which a child table builds its <see cref="DbRelation"/>.
    /// </summary>
    public interface IDbRelationConfiguration
    {
        /// <summary>
        /// Creates the relation between a new instance of the parent table and the given child table.
        /// </summary>
        DbRelation CreateRelation(IDbTable child);
    }
}
