using System;
using System.Collections.Generic;
using RentaRel.BusinessLayer;
using RentaRel.Core;

namespace Northwind.Tests
{
    /// <summary>
    /// Test data: an actor holding the string permission ids that 017's descriptors name ("Categories_Read", ...).
    /// The business layer's own Actor keeps int function ids, so the tests bring their own.
    /// </summary>
    [Serializable]
    public sealed class TestActor : IActor
    {
        private static int lastId = 900000;
        private readonly HashSet<string> permissions;

        public TestActor(params string[] permissions)
        {
            this.Id = System.Threading.Interlocked.Increment(ref lastId);
            this.permissions = new HashSet<string>(permissions);
        }

        /// <summary>An actor that may read (all rows), create, update and deactivate the objects of the given tables.</summary>
        public static TestActor Editor(params string[] objectNames)
        {
            List<string> granted = new List<string>();
            foreach (string name in objectNames)
                foreach (string action in new[] { "Read", "ReadAll", "Create", "Update", "Deactivate" })
                    granted.Add(name + "_" + action);
            return new TestActor(granted.ToArray());
        }

        public object Id { get; private set; }

        public string Name
        {
            get { return "test actor " + this.Id; }
        }

        public object Organization
        {
            get { return null; }
        }

        public object PrimaryUnit
        {
            get { return null; }
        }

        public object[] AllUnits
        {
            get { return new object[0]; }
        }

        public object SessionId
        {
            get { return null; }
        }

        public IPropertyCollection<string> ExtendedProperties
        {
            get { return new PropertyCollection<string>(true); }
        }

        public bool HasPermission(object actionId)
        {
            return this.permissions.Contains(Convert.ToString(actionId));
        }

        public bool IsInUnit(object unit)
        {
            return false;
        }
    }
}
