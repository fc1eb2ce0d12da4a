using System;
using System.Collections.Generic;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Actor whose permissions are the ids of the functions it may perform.
    /// </summary>
    [Serializable]
    public class Actor : IActor
    {
        private readonly List<Object> permissions = new List<Object>();

        /// <summary>Initializes a new instance of the Actor class.</summary>
        /// <param name="id">Actor id.</param>
        /// <param name="name">Actor name.</param>
        public Actor(Object id, String name)
        {
            this.Id = id;
            this.Name = name;
            this.ExtendedProperties = new PropertyCollection<String>(true);
        }

        public Object Id { get; private set; }

        public String Name { get; private set; }

        public Object Organization { get; set; }

        public Object PrimaryUnit { get; set; }

        public Object SessionId { get; set; }

        public IPropertyCollection<String> ExtendedProperties { get; set; }

        /// <summary>Gets the primary unit; the actor belongs to no other unit.</summary>
        public Object[] AllUnits
        {
            get { return new Object[] { PrimaryUnit }; }
        }

        /// <summary>Replaces the actor's permissions with the given function ids.</summary>
        public void SetPermissionsForFunctions(IEnumerable<int> functionIds)
        {
            this.permissions.Clear();
            foreach (int functionId in functionIds)
                this.permissions.Add(functionId);
        }

        public bool HasPermission(Object actionId)
        {
            return this.permissions.Contains(actionId);
        }

        public bool IsInUnit(Object unit)
        {
            return Array.Exists(AllUnits, u => Equals(u, unit));
        }
    }
}
