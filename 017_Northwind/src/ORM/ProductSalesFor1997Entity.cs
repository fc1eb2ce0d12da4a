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

    /// <summary>Represents the ORM entity that corresponds to the ProductSalesFor1997Meta table in the Northwind database.</summary>
    [Serializable]
    public class ProductSalesFor1997Entity : RentaRel.BusinessLayer.DataObjectBase
    {
        /// <summary>
        /// These backing fields are written straight from the custom-query constructor, so that
        /// path skips the change tracking done in the protected setters.
        /// </summary>
        private string categoryname;
        private string productname;
        private Int32? productsales;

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

        /// <summary>Gets or sets the Productname value and marks the entity as changed when a loaded value is modified.</summary>
        protected string _Productname
        {
            get { return productname; }
            set
            {
                if (this.EntityState == EntityState.Synchronized && value != productname)
                    this.EntityState = EntityState.OutOfSync;

                productname = value;
            }
        }

        /// <summary>Gets or sets the Productsales value and marks the entity as changed when a loaded value is modified.</summary>
        protected Int32? _Productsales
        {
            get { return productsales; }
            set
            {
                if (this.EntityState == EntityState.Synchronized && value != productsales)
                    this.EntityState = EntityState.OutOfSync;

                productsales = value;
            }
        }

        /// <summary>Instantiates the ProductSalesFor1997Entity class.</summary>
        public ProductSalesFor1997Entity() : base(new ProductSalesFor1997Meta())
        {
            // Null checks are turned off for entities created with the default constructor.
            this.NullCheckEnabled = false;
        }

        /// <summary>Instantiates the ProductSalesFor1997Entity class that reports validation messages in the provided culture.</summary>
        public ProductSalesFor1997Entity(CultureInfo messageSourceCulture) : this()
        {
            // A null culture keeps the message source's current culture.
            if (messageSourceCulture != null)
                this.MessageSource.CurrentCulture = messageSourceCulture;
        }

        /// <summary>Instantiates the ProductSalesFor1997Entity class.</summary>
        protected internal ProductSalesFor1997Entity(ProductSalesFor1997Meta dbTable) : base(dbTable)
        {
        }

        /// <summary>Instantiates the ProductSalesFor1997Entity from table's DataRow.</summary>
        protected internal ProductSalesFor1997Entity(DataRow row) : base(new ProductSalesFor1997Meta())
        {
            FromDataRow(row);
        }

        /// <summary>Instantiates the ProductSalesFor1997Entity from table's DataRow, using the prototype object to enforce the data type of this table.</summary>
        protected internal ProductSalesFor1997Entity(ProductSalesFor1997Meta dbTable, DataRow row) : base(dbTable)
        {
            FromDataRow(row);
        }

        /// <summary>Clone constructor. It is used to clone the existing ORM object. Used internally by DataObjectBase.Clone().</summary>
        protected internal ProductSalesFor1997Entity(ProductSalesFor1997Entity existing) : base(existing.Table)
        {
            FromExistingEntity(existing);
        }

        // Used by the NewEntity() method when returning results of a custom query.
        private ProductSalesFor1997Entity(
                IDbTable table, EntityState entityState, string categoryname, string productname, Int32? productsales
             ) : base(table, DbTableClass, entityState)
        {
            this.categoryname = categoryname;
            this.productname = productname;
            this.productsales = productsales;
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
            value = AdoNetUtil.TryGetColumnValue(row, Table.Productname.PropertyName);
            _Productname = value == DBNull.Value ? null : Convert.ToString(value);
            value = AdoNetUtil.TryGetColumnValue(row, Table.Productsales.PropertyName);
            // Convert.ToInt32 throws if a non-null value does not fit in Int32.
            _Productsales = value == DBNull.Value ? null : (Int32?)Convert.ToInt32(value);
            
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
            column = fieldMetaData.Columns.GetByPropertyName(Table.Productname.PropertyName);
            value = column == null ? DBNull.Value : (object)AdoNetUtil.GetColumnValue(row, column);
            _Productname = value == DBNull.Value ? null : Convert.ToString(value);
            column = fieldMetaData.Columns.GetByPropertyName(Table.Productsales.PropertyName);
            value = column == null ? DBNull.Value : (object)AdoNetUtil.GetColumnValue(row, column);
            _Productsales = value == DBNull.Value ? null : (Int32?)Convert.ToInt32(value);
            
            if( row.RowState == DataRowState.Unchanged )
                EntityState = EntityState.Synchronized;
        }

        /// <summary>Explicit conversion operator.</summary>
        public static explicit operator ProductSalesFor1997Entity(DataRow row)
        {
            return new ProductSalesFor1997Entity(row);
        }

        /// <summary>Copies non-null property values to an object array. Copies null values to the corresponding array elements.</summary>
        public override object[] ToObjectArray()
        {
            // Element order (category name, product name, sales) must match the indexes read by
            // FromObjectArray and NewEntity.
            return new object[] {
                categoryname ?? (object)null,
                productname ?? (object)null,
                productsales ?? (object)null
            };
        }

        /// <summary>Sets property values using the entityValues object array, copies the array elements to properties.</summary>
        public override void FromObjectArray(object[] entityValues)
        {
            // FromObjectArray checks for C# null only, not DBNull, before converting.
            _Categoryname = entityValues[0] == null ? null : Convert.ToString(entityValues[0]);
            _Productname = entityValues[1] == null ? null : Convert.ToString(entityValues[1]);
            _Productsales = entityValues[2] == null ? null : (Int32?)Convert.ToInt32(entityValues[2]);
        }

        /// <summary>
        /// Used internally by various reporting add-ons.
        /// </summary>
        public override IEntity GetParent(DbRelation foreignKey)
        {
            // The view has no relations, so both parent accessors always throw.
            throw new System.Exception("No foreign keys are defined in the ProductSalesFor1997Meta class.");
        }

        /// <summary>
        /// Used internally by various reporting add-ons.
        /// </summary>
        public override void SetParent(DbRelation foreignKey, IEntity entity)
        {
            throw new System.Exception("No foreign keys are defined in the ProductSalesFor1997Meta class.");
        }

        /// <summary>Returns the corresponding ProductSalesFor1997Meta object.</summary>
        public new ProductSalesFor1997Meta Table
        {
            get { return (ProductSalesFor1997Meta)base._Table; }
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
        /// Property that maps to Productname database field.
        /// </summary>
        public virtual string Productname
        {
            get { return _Productname; }
            set { _Productname = value; }
        }

        /// <summary>
        /// Property that maps to Productsales database field.
        /// </summary>
        public virtual Int32? Productsales
        {
            get { return _Productsales; }
            set { _Productsales = value; }
        }
        // BEGIN GENERATED BY CODEGENERATOR
    
        // This code was generated by the PersistenceBrokerGenerator.
        // It is recommended not to modify or remove this section.
        public static ProductSalesFor1997Entity NewEntity(IDbTable table, EntityState entityState, Object[] values)
        {
            // Unlike NewPartialEntity, values[0] and values[1] are cast without DBNull
            // replacement, so a DBNull there makes the cast fail.
            return new ProductSalesFor1997Entity(table, entityState, 
                (String)values[0], 
                (String)values[1], 
                TypeUtil.CastTo<Int32>(values[2])
                );
        }
    
        public static ProductSalesFor1997Entity NewPartialEntity(IDbTable table, EntityState entityState, Object[] values)
        {
            return new ProductSalesFor1997Entity(table, entityState, 
                (String)TypeUtil.ReplaceDbNull(values[0]), 
                (String)TypeUtil.ReplaceDbNull(values[1]), 
                TypeUtil.CastTo<Int32>(values[2])
                );
        }
        // END GENERATED BY CODEGENERATOR
        protected override TextSourceInitializer EnsureMessageSource
        {
            get { return Catalog.GetTextSourceInitializer(); }
        }
        public override IDataObjectDescriptor GetDataObjectDescriptor()
        {
            return ProductSalesFor1997EntityDescriptor.Instance;
        }

        public override BusinessRuleCollection Validate(ValidationLevel level)
        {
            // Only field constraints are checked, and auto-increment fields are skipped; the level
            // argument is not used.
            BusinessRuleCollection rules = OrmUtil.CheckFieldConstraints<ProductSalesFor1997Entity>(this, OrmUtil.CheckFieldConstraintsFlags.Default);

            return rules.GetBrokenRules();
        }

        public override void SetModifiedBy(IActor actionInitiator)
        {
            base.SetModifiedBy(actionInitiator);
        }

        private static readonly Type DbTableClass = typeof(ProductSalesFor1997Meta);
    }
}
