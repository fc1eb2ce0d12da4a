/*
 * Holds one rr_aop_gadget row as a four-slot object array, ordered like GadgetMeta's columns:
 * GadgetId, Name, Version, Status. Every property setter and FromObjectArray go through Set, which
 * turns a Synchronized entity OutOfSync only when a value really changes. FromDataRow maps the
 * row's columns by property name, converts each value to its column's type, and marks the entity
 * Synchronized only for an unchanged DataRow.
 */
using System;
using System.Data;
using RentaRel.BusinessLayer.Tests;
using RentaRel.Core;

namespace RentaRel.BusinessLayer.Aspects.Tests.Gadgets
{
    /// <summary>
    /// Test data: entity of one row of rr_aop_gadget on <see cref="DataObjectBase"/>, as 017's ORM entities are.
    /// </summary>
    [Serializable]
    public class GadgetEntity : DataObjectBase
    {
        /// <summary>
        /// Slot indexes match GadgetMeta's column indexes: 0 GadgetId, 1 Name, 2 Version, 3 Status.
        /// </summary>
        private object[] values = new object[4];

        public GadgetEntity()
            : base(new GadgetMeta())
        {
        }

        /// <summary>
        /// GadgetMeta.NewEntity uses this constructor so that the entity shares the meta that
        /// created it.
        /// </summary>
        public GadgetEntity(GadgetMeta dbTable)
            : base(dbTable)
        {
        }

        public GadgetMeta Table
        {
            get { return (GadgetMeta)_Table; }
        }

        private void Set(int index, object value)
        {
            // The static Equals handles nulls and compares boxed values. Setting Name "a" over "a"
            // keeps Synchronized, while "a" over "b" marks OutOfSync. Entities in any other state
            // keep that state.
            if (EntityState == EntityState.Synchronized && !Equals(values[index], value))
                EntityState = EntityState.OutOfSync;
            values[index] = value;
        }

        public override object[] GetPrimaryKeyValue()
        {
            // An unset id yields a null key, even though the GadgetId property reads 0.
            return values[0] == null ? null : new object[] { values[0] };
        }

        public override void FromDataRow(DataRow row)
        {
            FromDataRow(row, this.Table);
        }

        public override void FromDataRow(DataRow row, IDbTable fieldMetaData)
        {
            object[] read = new object[values.Length];
            for (int i = 0; i < read.Length; i++)
            {
                // Columns are matched by property name rather than position, so the metadata
                // passed in may be an aliased clone. A column missing there reads as null.
                IDbColumn col = fieldMetaData.Columns.GetByPropertyName(Table.Columns[i].PropertyName);
                read[i] = col != null ? AdoNetUtil.GetColumnValue(row, col) : null;
            }
            // Goes through Set, so an entity that was already Synchronized can turn OutOfSync here
            // before the state check below.
            FromObjectArray(read);
            // Only an Unchanged DataRow marks the entity Synchronized. An added or modified row
            // leaves whatever state Set gave it.
            if (row.RowState == DataRowState.Unchanged)
                EntityState = EntityState.Synchronized;
        }

        public override object[] ToObjectArray()
        {
            // A shallow copy, so callers cannot replace the slots of this entity.
            return (object[])values.Clone();
        }

        public override void FromObjectArray(object[] entityValues)
        {
            for (int i = 0; i < values.Length; i++)
            {
                object value = entityValues[i] == DBNull.Value ? null : entityValues[i];
                // DBNull becomes null, and any other value is converted to its slot's type: slot 1
                // string, slot 3 short, the rest int. A long 7 read for Status becomes short 7. A
                // value out of range, such as 40000 for Status, makes Convert.ChangeType throw
                // OverflowException.
                Set(i, value == null ? null : Convert.ChangeType(value, i == 1 ? typeof(string) : i == 3 ? typeof(short) : typeof(int)));
            }
        }

        public override IEntity GetParent(DbRelation foreignKey)
        {
            throw new ArgumentException("No foreign keys are defined in the GadgetMeta class.");
        }

        public override void SetParent(DbRelation foreignKey, IEntity entity)
        {
            throw new ArgumentException("No foreign keys are defined in the GadgetMeta class.");
        }

        /// <summary>
        /// Unset slots read as 0. The (int) cast unboxes, which only works because Set always
        /// stores an int in this slot.
        /// </summary>
        public int GadgetId { get { return (int)(values[0] ?? 0); } set { Set(0, value); } }
        public string Name { get { return (string)values[1]; } set { Set(1, value); } }
        public int Version { get { return (int)(values[2] ?? 0); } set { Set(2, value); } }
        /// <summary>
        /// The fallback must be a boxed short. A plain 0 would box an int, and unboxing it as short
        /// would throw InvalidCastException.
        /// </summary>
        public short Status { get { return (short)(values[3] ?? (short)0); } set { Set(3, value); } }

        protected override TextSourceInitializer EnsureMessageSource
        {
            get { return TestDb.EnsureMessageSource; }
        }

        public override IDataObjectDescriptor GetDataObjectDescriptor()
        {
            return GadgetDescriptor.Instance;
        }
    }
}
