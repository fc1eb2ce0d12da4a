using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Row-level security: filters queries to the records an actor may access, and answers whether an actor may
    /// read, save, create, update, delete or assign a record.
    /// </summary>
    public interface IEntitySecurityProvider
    {
        /// <summary>Gets a key value that no record has.</summary>
        object NonExistentId { get; }

        /// <summary>Gets the options used when a caller passes <see cref="AccessFilterOptions.None"/>.</summary>
        AccessFilterOptions DefaultOptions { get; }

        void ApplyAccessFilterToQuery(IBusinessObjectDescriptor descriptor, IActor user, SelectStatement query, AccessMode accessMode, AccessFilterOptions options);

        void ApplyAccessFilterToSearchEngine(IBusinessObjectDescriptor descriptor, IActor user, SearchEngine engine, AccessMode accessMode, AccessFilterOptions options);

        void ApplyAccessFilterToQuery(IBusinessObjectDescriptor descriptor, IActor user, IDbTable sourceTable, RelationBucket relations,
            SearchCondition where, AccessMode accessMode, AccessFilterOptions options);

        bool CanReadEntity(IActor user, IBusinessObject entity);

        bool CanSaveEntity(IActor user, IBusinessObject entity);

        bool CanCreateEntity(IActor user, IBusinessObject entity);

        bool CanUpdateEntity(IActor user, IBusinessObject entity);

        bool CanDeleteEntity(IActor user, IBusinessObject entity);

        bool CanAssignEntity(IActor user, IBusinessObject entity);

        /// <summary>Reads the actor of the given user name from the database.</summary>
        IActor FetchActorInfo(string username);

        /// <summary>Checks whether the entity has owner, unit, team or organization fields.</summary>
        bool ImplementsRecordOwnership(IBusinessObject entity);
    }
}
