using System;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// A user or a system process on whose behalf business operations are carried out.
    /// </summary>
    public interface IActor
    {
        /// <summary>Gets the actor's id.</summary>
        Object Id { get; }

        /// <summary>Gets the actor's name.</summary>
        String Name { get; }

        /// <summary>Gets the id of the organization the actor belongs to.</summary>
        Object Organization { get; }

        /// <summary>Gets the id of the actor's primary unit.</summary>
        Object PrimaryUnit { get; }

        /// <summary>Gets the ids of all units the actor belongs to.</summary>
        Object[] AllUnits { get; }

        /// <summary>Gets the id of the actor's session.</summary>
        Object SessionId { get; }

        /// <summary>Gets additional actor properties.</summary>
        IPropertyCollection<String> ExtendedProperties { get; }

        /// <summary>Checks whether the actor has the specified permission.</summary>
        bool HasPermission(Object actionId);

        /// <summary>Checks whether the actor belongs to the specified unit.</summary>
        bool IsInUnit(Object unit);
    }
}
