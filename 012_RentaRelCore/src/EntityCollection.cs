using System;
using System.Collections;
using System.Globalization;

namespace RentaRel.Core
{
    /// <summary>
    /// A list of entities of one table. It takes only entities of the class that the table creates, or of classes
    /// derived from it, and no nulls.
    /// </summary>
    [Serializable]
    public class EntityCollection : CollectionBase, IEntityCollection
    {
        private readonly IDbTable table;
        private readonly Type entityType;

        /// <summary>
        /// Initializes an empty collection for entities of the table.
        /// </summary>
        public EntityCollection(IDbTable table)
        {
            if (table == null)
                throw new ArgumentNullException("table");
            this.table = table;
            IEntity sample = table.NewEntity();
            this.entityType = (sample != null) ? sample.GetType() : typeof(IEntity);
        }

        public IDbTable IDbTable
        {
            get { return this.table; }
        }

        /// <summary>
        /// Adds an entity and returns its index.
        /// </summary>
        public int Add(IEntity entity)
        {
            return this.List.Add(entity);
        }

        protected override void OnValidate(object value)
        {
            if (value == null)
                throw new ArgumentNullException("value", Messages.EntityCollection_NullsNotAllowed);
            if (!this.entityType.IsInstanceOfType(value))
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Messages.EntityCollection_OnlyXOrDerivedClassesAreAllowed, this.entityType.FullName), "value");
        }
    }
}
