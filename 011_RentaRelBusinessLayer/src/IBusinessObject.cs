using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// A data object that fetches, saves and deactivates itself on behalf of an actor.
    /// </summary>
    public interface IBusinessObject : IDataObject, IValueObject
    {
        /// <summary>Gets or sets whether the object may not be changed.</summary>
        new bool IsReadOnly { get; set; }

        /// <summary>Gets the descriptor of the business object.</summary>
        IBusinessObjectDescriptor GetDescriptor();

        /// <summary>Fetches the object by its primary key; returns false when there is no such record.</summary>
        bool Fetch(IActor actionInitiator, DataAccessScope detailLevel, bool enforceSecurityChecks);

        /// <summary>Saves the object.</summary>
        void Save(IActor actionInitiator, bool enforceSecurityChecks);

        /// <summary>Deactivates the object.</summary>
        void Deactivate(IActor actor, bool enforceSecurityChecks);

        /// <summary>Checks whether the actor may fetch the object; returns the broken rules.</summary>
        BusinessRuleCollection GrantFetch(IActor actor);

        /// <summary>Checks whether the actor may save the object; returns the broken rules.</summary>
        BusinessRuleCollection GrantSave(IActor actor);

        /// <summary>Checks whether the actor may deactivate the object; returns the broken rules.</summary>
        BusinessRuleCollection GrantDeactivate(IActor actor);

        /// <summary>Checks whether the object still matches its record in the database.</summary>
        bool IsCurrentVersion();

        /// <summary>Fetches the saved version of the object.</summary>
        IEntity GetSavedVersion();

        /// <summary>Fetches the given parents of the object.</summary>
        void EnsureParents(DbRelation[] parentsToFetch);
    }
}
