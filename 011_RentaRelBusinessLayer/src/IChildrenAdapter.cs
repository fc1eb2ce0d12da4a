using System.Collections;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Reaches the children that a business object holds in one of its collection properties.
    /// </summary>
    public interface IChildrenAdapter
    {
        /// <summary>Gets the name of the property that holds the children.</summary>
        string PropertyName { get; }

        /// <summary>Gets the relation from the children to the parent.</summary>
        DbRelation Relation { get; }

        /// <summary>Gets the children of the parent.</summary>
        IList GetChildren(IBusinessObject parent);

        /// <summary>Fetches the children from the database.</summary>
        void FetchChildren(IBusinessObject parent);

        /// <summary>Fetches the children unless they are already fetched.</summary>
        void EnsureChildren(IBusinessObject parent);

        /// <summary>Fetches the other parents of the children.</summary>
        void EnsureAllParentsForChildren(IBusinessObject parent);

        /// <summary>Fetches the given other parents of the children.</summary>
        void EnsureParentsForChildren(IBusinessObject parent, DbRelation[] relationsToOtherParents);

        /// <summary>Replaces the entities in the children collection with business objects.</summary>
        void EnsureBusinessObjectsInChildCollection(IBusinessObject parent);

        /// <summary>Saves the children.</summary>
        void SaveChildren(IBusinessObject parent, IActor actor, bool enforceSecurityChecks);

        /// <summary>Validates the children.</summary>
        BusinessRuleCollection ValidateChildren(IBusinessObject parent, ValidationLevel level);

        /// <summary>Creates a new child of the parent.</summary>
        IDataObject NewChild(IBusinessObject parent, IActor actor);
    }
}
