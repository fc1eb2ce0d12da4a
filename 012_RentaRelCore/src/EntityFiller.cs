using System;
using System.Data;
using System.Globalization;

namespace RentaRel.Core
{
    /// <summary>
    /// Walks an open data reader and fills an existing entity with each record, leaving it synchronized.
    /// </summary>
    internal sealed class EntityFiller
    {
        private readonly IDataReader reader;
        private readonly IDbTable table;
        private readonly IEntity entity;

        public EntityFiller(IDataReader reader, IDbTable table, IEntity entity)
        {
            this.reader = reader;
            this.table = table;
            this.entity = entity;
        }

        /// <summary>
        /// Moves to the next record and fills the entity with it; false when there is none.
        /// </summary>
        /// <exception cref="InvalidOperationException">The reader is closed.</exception>
        public bool MoveNext()
        {
            if (this.reader.IsClosed)
                throw new InvalidOperationException(Messages.EntityFiller_ReaderIsClosed);
            bool hasRecord = this.reader.Read();
            if (hasRecord)
                Fill(this.entity, ReadValues(this.reader, this.table));
            return hasRecord;
        }

        /// <summary>
        /// Returns the values of the table's columns in the record, found by alias (exact, else ignoring case),
        /// converted to the columns' types; null for NULL and for a column that the record lacks.
        /// </summary>
        public static object[] ReadValues(IDataRecord record, IDbTable table)
        {
            DbColumnCollection columns = table.Columns;
            object[] values = new object[columns.Count];
            for (int i = 0; i < values.Length; i++)
                values[i] = ReadValue(record, columns[i]);
            return values;
        }

        /// <summary>
        /// Returns the value of the column in the record, as <see cref="ReadValues"/> does.
        /// </summary>
        public static object ReadValue(IDataRecord record, IDbColumn column)
        {
            int ordinal = FindOrdinal(record, column.Alias);
            object value = (ordinal >= 0) ? record.GetValue(ordinal) : null;
            return (value == null || value == DBNull.Value) ? null : ConvertTo(value, column.DataType);
        }

        /// <summary>
        /// Sets all fields of the entity and marks it synchronized.
        /// </summary>
        public static void Fill(IEntity entity, object[] values)
        {
            EntityModelBase model = entity as EntityModelBase;
            if (model != null)
            {
                model.FromObjectArray(values);
            }
            else
            {
                for (int i = 0; i < values.Length; i++)
                    entity.SetField(entity.Table.Columns[i], values[i]);
            }
            entity.EntityState = EntityState.Synchronized;
        }

        private static int FindOrdinal(IDataRecord record, string name)
        {
            int caseInsensitiveMatch = -1;
            for (int i = 0; i < record.FieldCount; i++)
            {
                string fieldName = record.GetName(i);
                if (fieldName == name)
                    return i;
                if (caseInsensitiveMatch < 0 && string.Equals(fieldName, name, StringComparison.OrdinalIgnoreCase))
                    caseInsensitiveMatch = i;
            }
            return caseInsensitiveMatch;
        }

        /// <summary>
        /// Converts a value to the type (or the underlying type of a nullable type) unless it is of that type already.
        /// </summary>
        public static object ConvertTo(object value, Type dataType)
        {
            if (dataType == null)
                return value;
            Type targetType = Nullable.GetUnderlyingType(dataType) ?? dataType;
            if (targetType.IsInstanceOfType(value) || !(value is IConvertible))
                return value;
            return Convert.ChangeType(value, targetType, CultureInfo.InvariantCulture);
        }
    }
}
