#pragma warning disable 0169
namespace Northwind.ORM
{
    using System;
    using System.Linq;
    using System.Data;
    using System.Data.Common;
    using System.Globalization;
    using RentaRel.BusinessLayer;
    using RentaRel.Core;
    using EntityState = RentaRel.Core.EntityState;

    /// <summary>Represents the ORM entity that corresponds to the CategorySalesFor1997Meta table in the Northwind database.</summary>
    [Serializable]
    public class CategorySalesFor1997Entity : RentaRel.BusinessLayer.DataObjectBase
    {
        /// <summary>
        /// These backing fields are written straight from the custom-query constructor, so that
        /// path skips the change tracking done in the protected setters.
        /// </summary>
        private string categoryname;
        private Int32? categorysales;

        /// <summary>Gets or sets the Categoryname value and marks the entity as changed when a loaded value is modified.</summary>
        protected string _Categoryname
        {
            get { return categoryname; }
            set
            {
                // Only a Synchronized entity is marked OutOfSync, and only when the value really
                // differs; new entities and entities that are already out of sync keep their
                // state.
                if (this.EntityState == EntityState.Synchronized && value != categoryname)
                    this.EntityState = EntityState.OutOfSync;

                categoryname = value;
            }
        }

        /// <summary>Gets or sets the Categorysales value and marks the entity as changed when a loaded value is modified.</summary>
        protected Int32? _Categorysales
        {
            get { return categorysales; }
            set
            {
                if (this.EntityState == EntityState.Synchronized && value != categorysales)
                    this.EntityState = EntityState.OutOfSync;

                categorysales = value;
            }
        }

        /// <summary>Instantiates the CategorySalesFor1997Entity class.</summary>
        public CategorySalesFor1997Entity() : base(new CategorySalesFor1997Meta())
        {
            // Null checks are turned off for entities created with the default constructor.
            this.NullCheckEnabled = false;
        }

        /// <summary>Instantiates the CategorySalesFor1997Entity class that reports validation messages in the provided culture.</summary>
        public CategorySalesFor1997Entity(CultureInfo messageSourceCulture) : this()
        {
            // A null culture keeps the message source's current culture.
            if (messageSourceCulture != null)
                this.MessageSource.CurrentCulture = messageSourceCulture;
        }

        /// <summary>Instantiates the CategorySalesFor1997Entity class.</summary>
        protected internal CategorySalesFor1997Entity(CategorySalesFor1997Meta dbTable) : base(dbTable)
        {
        }

        /// <summary>Instantiates the CategorySalesFor1997Entity from table's DataRow.</summary>
        protected internal CategorySalesFor1997Entity(DataRow row) : base(new CategorySalesFor1997Meta())
        {
            FromDataRow(row);
        }

        /// <summary>Instantiates the CategorySalesFor1997Entity from table's DataRow, using the prototype object to enforce the data type of this table.</summary>
        protected internal CategorySalesFor1997Entity(CategorySalesFor1997Meta dbTable, DataRow row) : base(dbTable)
        {
            FromDataRow(row);
        }

        /// <summary>Clone constructor. It is used to clone the existing ORM object. Used internally by DataObjectBase.Clone().</summary>
        protected internal CategorySalesFor1997Entity(CategorySalesFor1997Entity existing) : base(existing.Table)
        {
            FromExistingEntity(existing);
        }

        // Used by the NewEntity() method when returning results of a custom query.
        private CategorySalesFor1997Entity(
                IDbTable table, EntityState entityState, string categoryname, Int32? categorysales
             ) : base(table, DbTableClass, entityState)
        {
            this.categoryname = categoryname;
            this.categorysales = categorysales;
        }

        /// <summary>Retrieves the entry's primary key. If the table has no primary key, returns null.</summary>
        public override object[] GetPrimaryKeyValue()
        {
            // The view has no primary key, so this always returns null.
            return null;
        }

        /// <summary>Copies the DataRow values into the current properties of this object.</summary>
        public override void FromDataRow(DataRow row)
        {
            // Assigning through the setters can flip a Synchronized entity to OutOfSync; the
            // RowState check at the end then sets Synchronized again when the source row is
            // Unchanged.
            object value;
            value = AdoNetUtil.TryGetColumnValue(row, Table.Categoryname.PropertyName);
            _Categoryname = value == DBNull.Value ? null : Convert.ToString(value);
            value = AdoNetUtil.TryGetColumnValue(row, Table.Categorysales.PropertyName);
            // Convert.ToInt32 throws if a non-null value does not fit in Int32.
            _Categorysales = value == DBNull.Value ? null : (Int32?)Convert.ToInt32(value);
            
            // Rows that are Added or Modified keep whatever state the setters left, so those
            // values still count as changes.
            if( row.RowState == DataRowState.Unchanged )
                EntityState = EntityState.Synchronized;
        }

        /// <summary>Copies the DataRow values into the current properties of this object using the provided IDbTable's column names.</summary>
        public override void FromDataRow(DataRow row, RentaRel.Core.IDbTable fieldMetaData)
        {
            // Columns are matched by property name; when fieldMetaData has no such column the
            // property is set to null rather than left unchanged.
            IDbColumn column;
            object value;
            column = fieldMetaData.Columns.GetByPropertyName(Table.Categoryname.PropertyName);
            value = column == null ? DBNull.Value : (object)AdoNetUtil.GetColumnValue(row, column);
            _Categoryname = value == DBNull.Value ? null : Convert.ToString(value);
            column = fieldMetaData.Columns.GetByPropertyName(Table.Categorysales.PropertyName);
            value = column == null ? DBNull.Value : (object)AdoNetUtil.GetColumnValue(row, column);
            _Categorysales = value == DBNull.Value ? null : (Int32?)Convert.ToInt32(value);
            
            if( row.RowState == DataRowState.Unchanged )
                EntityState = EntityState.Synchronized;
        }

        /// <summary>Explicit conversion operator.</summary>
        public static explicit operator CategorySalesFor1997Entity(DataRow row)
        {
            return new CategorySalesFor1997Entity(row);
        }

        /// <summary>Copies non-null property values to an object array. Copies null values to the corresponding array elements.</summary>
        public override object[] ToObjectArray()
        {
            // Element order (category name, sales) must match the indexes read by
            // FromObjectArray and NewEntity.
            return new object[] {
                categoryname ?? (object)null,
                categorysales ?? (object)null
            };
        }

        /// <summary>Sets property values using the entityValues object array, copies the array elements to properties.</summary>
        public override void FromObjectArray(object[] entityValues)
        {
            // FromObjectArray checks for C# null only, not DBNull, before converting.
            _Categoryname = entityValues[0] == null ? null : Convert.ToString(entityValues[0]);
            _Categorysales = entityValues[1] == null ? null : (Int32?)Convert.ToInt32(entityValues[1]);
        }

        /// <summary>
        /// Used internally by various reporting add-ons.
        /// </summary>
        public override IEntity GetParent(DbRelation foreignKey)
        {
            // The view has no relations, so both parent accessors always throw.
            throw new System.Exception("No foreign keys are defined in the CategorySalesFor1997Meta class.");
        }

        /// <summary>
        /// Used internally by various reporting add-ons.
        /// </summary>
        public override void SetParent(DbRelation foreignKey, IEntity entity)
        {
            throw new System.Exception("No foreign keys are defined in the CategorySalesFor1997Meta class.");
        }

        /// <summary>Returns the corresponding CategorySalesFor1997Meta object.</summary>
        public new CategorySalesFor1997Meta Table
        {
            get { return (CategorySalesFor1997Meta)base._Table; }
        }

        /// <summary>
        /// Property that maps to Categoryname database field.
        /// </summary>
        public virtual string Categoryname
        {
            get { return _Categoryname; }
            set { _Categoryname = value; }
        }

        /// <summary>
        /// Property that maps to Categorysales database field.
        /// </summary>
        public virtual Int32? Categorysales
        {
            get { return _Categorysales; }
            set { _Categorysales = value; }
        }
        // BEGIN GENERATED BY CODEGENERATOR
    
        // This code was generated by the PersistenceBrokerGenerator.
        // It is recommended not to modify or remove this section.
        public static CategorySalesFor1997Entity NewEntity(IDbTable table, EntityState entityState, Object[] values)
        {
            // Unlike NewPartialEntity, values[0] is cast without DBNull replacement, so a DBNull
            // there makes the cast fail.
            return new CategorySalesFor1997Entity(table, entityState, 
                (String)values[0], 
                TypeUtil.CastTo<Int32>(values[1])
                );
        }
    
        public static CategorySalesFor1997Entity NewPartialEntity(IDbTable table, EntityState entityState, Object[] values)
        {
            return new CategorySalesFor1997Entity(table, entityState, 
                (String)TypeUtil.ReplaceDbNull(values[0]), 
                TypeUtil.CastTo<Int32>(values[1])
                );
        }
        // END GENERATED BY CODEGENERATOR
        protected override TextSourceInitializer EnsureMessageSource
        {
            get { return Catalog.GetTextSourceInitializer(); }
        }
        public override IDataObjectDescriptor GetDataObjectDescriptor()
        {
            return CategorySalesFor1997EntityDescriptor.Instance;
        }

        public override BusinessRuleCollection Validate(ValidationLevel level)
        {
            // Only field constraints are checked; the level argument is not used.
            BusinessRuleCollection rules = OrmUtil.CheckFieldConstraints<CategorySalesFor1997Entity>(this, OrmUtil.CheckFieldConstraintsFlags.Default);

            return rules.GetBrokenRules();
        }

        public override void SetModifiedBy(IActor actionInitiator)
        {
            base.SetModifiedBy(actionInitiator);
        }

        private static readonly Type DbTableClass = typeof(CategorySalesFor1997Meta);
    }
}
