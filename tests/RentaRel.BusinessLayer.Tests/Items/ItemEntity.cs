/*
 * Holds the nine column values of an rr_bl_item row in one array, indexed in the same order as
 * ItemMeta's columns. Every setter goes through Set, which marks a Synchronized entity OutOfSync
 * when a value changes. Values read from a DataRow or an object array are converted to the column
 * types before being stored. ItemEntityDescriptor names the properties the framework uses for
 * default display, ordering, status, change tracking and row-level security.
 */
using System;
using System.Data;
using RentaRel.Core;

namespace RentaRel.BusinessLayer.Tests.Items
{
    /// <summary>
    /// Test data: entity of one row of rr_bl_item on <see cref="DataObjectBase"/>, as 017's ORM entities are; the
    /// values are kept in one array, and a change of a synchronized entity marks it out of sync.
    /// </summary>
    [Serializable]
    public class ItemEntity : DataObjectBase
    {
        /// <summary>
        /// Index order: ItemId, Name, Quantity, OwnerId, UnitId, TeamId, OrganizationId, Version,
        /// Status.
        /// </summary>
        private object[] values = new object[9];

        public ItemEntity()
            : base(new ItemMeta())
        {
        }

        public ItemEntity(ItemMeta dbTable)
            : base(dbTable)
        {
        }

        protected ItemEntity(ItemEntity existing)
            : base(existing.Table)
        {
            FromExistingEntity(existing);
        }

        public ItemMeta Table
        {
            get { return (ItemMeta)_Table; }
        }

        private void Set(int index, object value)
        {
            // Only a Synchronized entity changes state, and only on a differing value; setting the
            // same value keeps it Synchronized. The comparison is on boxed values, so an int and a
            // short with equal numbers count as different.
            if (EntityState == EntityState.Synchronized && !Equals(values[index], value))
                EntityState = EntityState.OutOfSync;
            values[index] = value;
        }

        public override object[] GetPrimaryKeyValue()
        {
            // Null while ItemId has never been set; a key of 0 is returned as a value.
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
                // Columns are matched by property name, so a row read through an aliased clone
                // still fills the right slots; a column missing from fieldMetaData leaves its
                // value null.
                IDbColumn col = fieldMetaData.Columns.GetByPropertyName(Table.Columns[i].PropertyName);
                read[i] = col != null ? AdoNetUtil.GetColumnValue(row, col) : null;
            }
            FromObjectArray(read);
            // FromObjectArray may have marked the entity OutOfSync; it is set back to Synchronized
            // only when the row is unchanged.
            if (row.RowState == DataRowState.Unchanged)
                EntityState = EntityState.Synchronized;
        }

        public override object[] ToObjectArray()
        {
            // Returns a copy, so changes to the array do not bypass Set.
            return (object[])values.Clone();
        }

        public override void FromObjectArray(object[] entityValues)
        {
            for (int i = 0; i < values.Length; i++)
            {
                // DBNull becomes null. Other values are converted to the column type: index 1 to
                // string, index 8 to short, the rest to int. For example, a long 42 becomes the
                // int 42, and a value too large for the type throws OverflowException.
                object value = entityValues[i] == DBNull.Value ? null : entityValues[i];
                Set(i, value == null ? null : Convert.ChangeType(value, i == 1 ? typeof(string) : i == 8 ? typeof(short) : typeof(int)));
            }
        }

        public override IEntity GetParent(DbRelation foreignKey)
        {
            throw new ArgumentException("No foreign keys are defined in the ItemMeta class.");
        }

        public override void SetParent(DbRelation foreignKey, IEntity entity)
        {
            throw new ArgumentException("No foreign keys are defined in the ItemMeta class.");
        }

        /// <summary>
        /// ItemId, Version and Status read as 0 while unset, instead of failing to unbox a null.
        /// </summary>
        public int ItemId { get { return (int)(values[0] ?? 0); } set { Set(0, value); } }
        public string Name { get { return (string)values[1]; } set { Set(1, value); } }
        public int? Quantity { get { return (int?)values[2]; } set { Set(2, value); } }
        public int? OwnerId { get { return (int?)values[3]; } set { Set(3, value); } }
        public int? UnitId { get { return (int?)values[4]; } set { Set(4, value); } }
        public int? TeamId { get { return (int?)values[5]; } set { Set(5, value); } }
        public int? OrganizationId { get { return (int?)values[6]; } set { Set(6, value); } }
        public int Version { get { return (int)(values[7] ?? 0); } set { Set(7, value); } }
        public short Status { get { return (short)(values[8] ?? (short)0); } set { Set(8, value); } }

        protected override TextSourceInitializer EnsureMessageSource
        {
            get { return TestDb.EnsureMessageSource; }
        }

        public override IDataObjectDescriptor GetDataObjectDescriptor()
        {
            return ItemEntityDescriptor.Instance;
        }
    }

    /// <summary>Test data: the data object descriptor of <see cref="ItemEntity"/>.</summary>
    public sealed class ItemEntityDescriptor : DataObjectDescriptorWrapper
    {
        /// <summary>
        /// Version is the change-tracking property, and the four id properties name the columns
        /// used for row-level security.
        /// </summary>
        public static readonly IDataObjectDescriptor Instance = new DataObjectDescriptor
        {
            DefaultPropertyName = "Name",
            OrderByPropertyName = "ItemId",
            StatusPropertyName = "Status",
            ChangeTrackingPropertyNames = new string[] { "Version" },
            OwnerIdPropertyName = "OwnerId",
            UnitIdPropertyName = "UnitId",
            TeamIdPropertyName = "TeamId",
            OrganizationIdPropertyName = "OrganizationId"
        };

        public ItemEntityDescriptor()
            : base(Instance)
        {
        }
    }
}
