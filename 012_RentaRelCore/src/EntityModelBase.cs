using System;
using System.Data;
using System.Globalization;

namespace RentaRel.Core
{
    /// <summary>
    /// Base class of the generated entities. A derived class holds the field values and parents of one row; this
    /// class keeps the table, the state, and reaches the fields by column through the value array.
    /// </summary>
    [Serializable]
    public abstract class EntityModelBase : IEntity
    {
        private readonly IDbTable table;
        private EntityState entityState;
        private bool nullCheckEnabled = true;

        /// <summary>
        /// Initializes a new entity of the given table.
        /// </summary>
        protected EntityModelBase(IDbTable table)
            : this(table, null, EntityState.New)
        {
        }

        /// <summary>
        /// Initializes an entity in the given state.
        /// </summary>
        /// <param name="table">The table of the entity; when null, a table of class dbTableClass is created.</param>
        /// <param name="dbTableClass">The table class of the entity.</param>
        /// <param name="entityState">The initial state.</param>
        protected EntityModelBase(IDbTable table, Type dbTableClass, EntityState entityState)
        {
            if (table == null)
            {
                if (dbTableClass == null)
                    throw new ArgumentNullException("table");
                table = DbTableFactory.CreateTable(dbTableClass, null);
            }
            this.table = table;
            this.entityState = entityState;
        }

        /// <summary>
        /// The state of the entity compared to its row in the database.
        /// </summary>
        public virtual EntityState EntityState
        {
            get { return this.entityState; }
            set { this.entityState = value; }
        }

        /// <summary>
        /// Whether the properties of not nullable fields throw when the field is not set. True by default.
        /// </summary>
        public bool NullCheckEnabled
        {
            get { return this.nullCheckEnabled; }
            set { this.nullCheckEnabled = value; }
        }

        /// <summary>
        /// The table of the entity, for the typed Table property of derived classes.
        /// </summary>
        protected IDbTable _Table
        {
            get { return this.table; }
        }

        IDbTable IEntity.Table
        {
            get { return this.table; }
        }

        #region Abstract members

        public abstract object[] GetPrimaryKeyValue();

        /// <summary>Fills the entity from a row whose columns are named after the property names.</summary>
        public abstract void FromDataRow(DataRow row);

        /// <summary>Fills the entity from a row whose columns are those of the given table.</summary>
        public abstract void FromDataRow(DataRow row, IDbTable fieldMetaData);

        public abstract object[] ToObjectArray();

        /// <summary>Sets all fields from values in column order.</summary>
        public abstract void FromObjectArray(object[] entityValues);

        public abstract IEntity GetParent(DbRelation foreignKey);

        public abstract void SetParent(DbRelation foreignKey, IEntity entity);

        #endregion

        public object GetField(IDbColumn column)
        {
            return this.ToObjectArray()[IndexOfField(column)];
        }

        /// <summary>
        /// Sets the field through the setters of the derived class, so that a change of a synchronized entity
        /// marks it out of sync. DBNull is taken as null.
        /// </summary>
        public void SetField(IDbColumn column, object value)
        {
            int index = IndexOfField(column);
            object[] values = this.ToObjectArray();
            values[index] = (value == DBNull.Value) ? null : value;
            this.FromObjectArray(values);
        }

        public bool IsNull(IDbColumn column)
        {
            object value = this.GetField(column);
            return value == null || value == DBNull.Value;
        }

        /// <exception cref="ArgumentException">The relation's child is another table, or only some of the key's fields are set.</exception>
        public bool IsForeignKeySet(DbRelation foreignKey)
        {
            if (foreignKey.Child.TableName != this.table.TableName)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Messages.EntityModelBase_EntityNotFromSameTableExpextedXButGotY, foreignKey.Child.TableName, this.table.TableName), "foreignKey");
            return PkUtil.IsForeignKeySet(this, foreignKey);
        }

        public FieldError[] ValidateAllFields()
        {
            DbColumnCollection columns = this.table.Columns;
            object[] values = this.ToObjectArray();
            FieldError[] errors = new FieldError[columns.Count];
            for (int i = 0; i < errors.Length; i++)
                errors[i] = new FieldError(columns[i], CheckField(columns[i], values[i]), values[i]);
            return errors;
        }

        /// <summary>
        /// Copies the values, the non-null parents and the state of an entity of the same table.
        /// </summary>
        /// <exception cref="ArgumentException">The entity belongs to another table.</exception>
        protected void FromExistingEntity(IEntity existing)
        {
            if (existing.Table.TableName != this.table.TableName)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Messages.EntityModelBase_EntityNotFromSameTableExpextedXButGotY, this.table.TableName, existing.Table.TableName), "existing");

            this.FromObjectArray(existing.ToObjectArray());
            foreach (DbRelation foreignKey in this.table.ForeignKeys)
            {
                IEntity parent = existing.GetParent(foreignKey);
                if (parent != null)
                    this.SetParent(foreignKey, parent);
            }
            this.EntityState = existing.EntityState;
        }

        private int IndexOfField(IDbColumn column)
        {
            if (column == null)
                throw new ArgumentNullException("column");
            if (column.Table != null && column.Table.TableName != this.table.TableName)
                throw new ArgumentException(Messages.EntityModelBase_TableDoesntContainSpecifiedColumn, "column");
            int index = this.table.Columns.IndexOf(column.ColumnName);
            if (index < 0)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Messages.EntityModelBase_SpecFieldDoesntExistInEntity, column.ColumnName), "column");
            return index;
        }

        private static FieldErrorCode CheckField(IDbColumn column, object value)
        {
            if (value == null || value == DBNull.Value)
            {
                bool valueMayBeMissing = column.IsNullable || column.AutoIncrement || column.IsAutoGenerated || column.DefaultValue != null;
                return valueMayBeMissing ? FieldErrorCode.None : FieldErrorCode.NullNotAllowed;
            }

            int length = (value is string) ? ((string)value).Length : (value is byte[]) ? ((byte[])value).Length : 0;
            if (column.MaxLengthIfText > 0 && length > column.MaxLengthIfText)
                return FieldErrorCode.MaxLengthExceeded;

            if (IsLess(value, column.MinValue) || IsLess(column.MaxValue, value))
                return FieldErrorCode.ValueOutOfRange;

            return FieldErrorCode.None;
        }

        /// <summary>
        /// Compares numbers of any type as numbers and other values of equal types; null or incomparable values are
        /// never less.
        /// </summary>
        private static bool IsLess(object value, object limit)
        {
            if (value == null || limit == null)
                return false;
            if (IsNumber(value) && IsNumber(limit))
                return Convert.ToDouble(value, CultureInfo.InvariantCulture) < Convert.ToDouble(limit, CultureInfo.InvariantCulture);
            IComparable comparable = value as IComparable;
            if (comparable != null && value.GetType() == limit.GetType())
                return comparable.CompareTo(limit) < 0;
            return false;
        }

        private static bool IsNumber(object value)
        {
            TypeCode typeCode = Type.GetTypeCode(value.GetType());
            return typeCode >= TypeCode.SByte && typeCode <= TypeCode.Decimal;
        }
    }
}
