using System;
using System.Data;

namespace RentaRel.Core
{
    /// <summary>
    /// Reads synchronized entities of type T from records.
    /// </summary>
    /// <typeparam name="T">The entity class.</typeparam>
    public sealed class EntityReader<T> : IObjectReader
        where T : IEntity
    {
        private readonly EntityInitializer<T> initializer;

        /// <summary>
        /// Initializes a reader that creates entities through the table's NewEntity and fills them.
        /// </summary>
        public EntityReader()
        {
        }

        /// <summary>
        /// Initializes a reader that creates entities through the given method. The method gets the values of a
        /// record converted to the columns' types, with nulls for NULL and for columns that the record lacks.
        /// </summary>
        public EntityReader(EntityInitializer<T> initializer)
        {
            this.initializer = initializer;
        }

        public object ReadObject(IDataRecord record, IDbTable table)
        {
            object[] values = EntityFiller.ReadValues(record, table);
            if (this.initializer != null)
                return this.initializer(table, EntityState.Synchronized, values);

            IEntity entity = table.NewEntity();
            if (!(entity is T))
                entity = (IEntity)Activator.CreateInstance(typeof(T), true);
            EntityFiller.Fill(entity, values);
            return entity;
        }
    }
}
