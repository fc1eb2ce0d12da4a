/*
 * Holds one customer-demographics record with three values: a description string, a nullable short
 * status and a nullable int id, where the id alone forms the primary key. Values come in through
 * the constructors, FromDataRow, FromObjectArray or the static factories, and go out through
 * ToObjectArray and the public properties. Writes through the protected underscore properties move
 * EntityState from Synchronized to OutOfSync only when a value really changes. FromDataRow then
 * sets Synchronized again if the source row is Unchanged, so that check must follow the loads. The
 * public Status and Id getters give 0 for unset values unless NullCheckEnabled is on.
 */
using System;

using System.Data;
using System.Data.Common;
using System.Globalization;

using RentaRel.Core;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;

namespace Northwind.ORM
{
    [Serializable()]
    public class CustomerdemographicsEntity : DataObjectBase
    {

        /// <summary>
        /// Passed to the base constructor only by the private constructor that the static factories
        /// use.
        /// </summary>
        private static readonly Type DbTableClass = typeof(CustomerdemographicsMeta);

        private string customerdesc;
        private Nullable<short> status;
        private Nullable<int> id;


        protected String _Customerdesc
        {
            get { return customerdesc; }
            set
            {
                // Change tracking applies only to a Synchronized entity; in any other state the
                // value is stored and the state is left alone.
                if (this.EntityState == EntityState.Synchronized)
                {
                    if (value != customerdesc)
                        this.EntityState = EntityState.OutOfSync;
                }
                customerdesc = value;
            }
        }

        protected Nullable<short> _Status
        {
            get { return status; }
            set
            {
                if (this.EntityState == EntityState.Synchronized)
                {
                    // Nullable comparison: null to 5 differs by HasValue, 5 to 7 differs by value,
                    // and 5 to 5 or null to null leaves the state as it is.
                    if (value.HasValue != status.HasValue || (value.HasValue && value.Value != status.Value))
                        this.EntityState = EntityState.OutOfSync;
                }
                status = value;
            }
        }

        protected Nullable<int> _Id
        {
            get { return id; }
            set
            {
                if (this.EntityState == EntityState.Synchronized)
                {
                    if (value.HasValue != id.HasValue || (value.HasValue && value.Value != id.Value))
                        this.EntityState = EntityState.OutOfSync;
                }
                id = value;
            }
        }


        public CustomerdemographicsEntity()
            : base(new CustomerdemographicsMeta())
        {
            // With the check off, reading an unset Status or Id gives 0 instead of throwing
            // NoNullAllowedException.
            this.NullCheckEnabled = false;
        }

        public CustomerdemographicsEntity(CultureInfo messageSourceCulture)
            : this()
        {
            // A null culture keeps whatever culture the message source already has.
            if (messageSourceCulture != null)
                this.MessageSource.CurrentCulture = messageSourceCulture;
        }

        protected internal CustomerdemographicsEntity(CustomerdemographicsMeta dbTable)
            : base(dbTable)
        { }

        public CustomerdemographicsEntity(CultureInfo messageSourceCulture, Int32 id)
            : this()
        {
            this._Id = id;
            if (messageSourceCulture != null)
                this.MessageSource.CurrentCulture = messageSourceCulture;
        }

        protected internal CustomerdemographicsEntity(CustomerdemographicsMeta dbTable, Int32 id)
            : base(dbTable)
        {
            // Goes through the tracking setter, so the state after this depends on the state the
            // base constructor set.
            this._Id = id;
        }

        protected internal CustomerdemographicsEntity(DataRow row)
            : base(new CustomerdemographicsMeta())
        {
            this.FromDataRow(row);
        }

        protected internal CustomerdemographicsEntity(CustomerdemographicsMeta dbTable, DataRow row)
            : base(dbTable)
        {
            this.FromDataRow(row);
        }

        protected internal CustomerdemographicsEntity(CustomerdemographicsEntity existing)
            : base(existing.Table)
        {
            this.FromExistingEntity(existing);
        }

        /// <summary>
        /// Assigns the fields directly and skips the tracking setters, so the entityState argument
        /// stays as given.
        /// </summary>
        private CustomerdemographicsEntity(IDbTable table, EntityState entityState, System.String customerdesc, System.Nullable<short> status, System.Nullable<int> id)
            : base(table, DbTableClass, entityState)
        {
            this.customerdesc = customerdesc;
            this.status = status;
            this.id = id;
        }


        /// <summary>
        /// Id is the single key column; when it is unset the result is null rather than an array
        /// holding null.
        /// </summary>
        public override object[] GetPrimaryKeyValue()
        {
            if (this._Id.HasValue)
                return new object[] { this._Id.Value };
            else return null;
        }

        public override void FromDataRow(DataRow row)
        {
            {
                object val = AdoNetUtil.TryGetColumnValue(row, Table.Customerdesc.PropertyName);
                // A DBNull cell becomes null; any other value goes through Convert, so a string
                // "12" in the Status cell would load as 12.
                this._Customerdesc = val != DBNull.Value ? Convert.ToString(val) : null;
            }
            {
                object val = AdoNetUtil.TryGetColumnValue(row, Table.Status.PropertyName);
                this._Status = val != DBNull.Value ? Convert.ToInt16(val) : (Nullable<Int16>)null;
            }
            {
                object val = AdoNetUtil.TryGetColumnValue(row, Table.Id.PropertyName);
                this._Id = val != DBNull.Value ? Convert.ToInt32(val) : (Nullable<Int32>)null;
            }

            // Loading into a Synchronized entity can mark it OutOfSync through the setters; only a
            // row in the Unchanged state sets it back. Added or Modified rows leave the state the
            // setters produced.
            if (row.RowState == DataRowState.Unchanged)
                this.EntityState = EntityState.Synchronized;
        }

        public override void FromDataRow(DataRow row, IDbTable fieldMetaData)
        {
            {
                // A property missing from fieldMetaData is treated as DBNull, so that field is set
                // to null and not kept, and the load clears it.
                IDbColumn column = fieldMetaData.Columns.GetByPropertyName(Table.Customerdesc.PropertyName);
                object val = column != null ? AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
                this._Customerdesc = val != DBNull.Value ? Convert.ToString(val) : null;
            }
            {
                IDbColumn column = fieldMetaData.Columns.GetByPropertyName(Table.Status.PropertyName);
                object val = column != null ? AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
                this._Status = val != DBNull.Value ? Convert.ToInt16(val) : (Nullable<Int16>)null;
            }
            {
                IDbColumn column = fieldMetaData.Columns.GetByPropertyName(Table.Id.PropertyName);
                object val = column != null ? AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
                this._Id = val != DBNull.Value ? Convert.ToInt32(val) : (Nullable<Int32>)null;
            }

            if (row.RowState == DataRowState.Unchanged)
                this.EntityState = EntityState.Synchronized;
        }

        /// <summary>
        /// Explicit cast, so (CustomerdemographicsEntity)row runs the full FromDataRow load.
        /// </summary>
        public static explicit operator CustomerdemographicsEntity(DataRow row)
        {
            return new CustomerdemographicsEntity(row);
        }


        /// <summary>
        /// Slot order is description, status, id. FromObjectArray and both factories read values in
        /// this same order.
        /// </summary>
        public override object[] ToObjectArray()
        {
            return new object[]
                {
                    this._Customerdesc != null ? (object)this._Customerdesc : (object)null, 
                    this._Status.HasValue ? (object)this._Status.Value : (object)null, 
                    this._Id.HasValue ? (object)this._Id.Value : (object)null};
        }

        /// <summary>
        /// Needs at least three elements. A null slot clears the field. Convert throws
        /// OverflowException on out-of-range input, for example 40000 for Status.
        /// </summary>
        public override void FromObjectArray(object[] entityValues)
        {
            this._Customerdesc = entityValues[0] != null ? Convert.ToString(entityValues[0])
                : (string)null; 
            this._Status = entityValues[1] != null ? Convert.ToInt16(entityValues[1])
                : (short?)null; 
            this._Id = entityValues[2] != null ? Convert.ToInt32(entityValues[2])
                : (int?)null; 
        }


        /// <summary>
        /// The entity has no relations, so any foreignKey makes this throw.
        /// </summary>
        public override IEntity GetParent(DbRelation foreignKey)
        {
            throw new Exception("No foreign keys are defined in the CustomerdemographicsMeta class.");
        }


        /// <summary>
        /// Throws the same way as GetParent, whatever entity is passed.
        /// </summary>
        public override void SetParent(DbRelation foreignKey, IEntity entity)
        {
            throw new Exception("No foreign keys are defined in the CustomerdemographicsMeta class.");
        }


        //  interface visual properties
        public CustomerdemographicsMeta Table { get { return (CustomerdemographicsMeta)_Table; } }

        
        public virtual String Customerdesc
        {
            get { return _Customerdesc; }
            set { _Customerdesc = value; }
        }

        /// <summary>
        /// The public Int16 cannot express null; the setter always stores a value, so Status cannot
        /// be unset through this property.
        /// </summary>
        public virtual Int16 Status
        {
            get
            {
                if (!this._Status.HasValue)
                {
                    // Only when NullCheckEnabled is set does an unset Status throw; otherwise it
                    // reads as 0, the same as a stored 0.
                    if (this.NullCheckEnabled)
                        throw new NoNullAllowedException("CustomerdemographicsEntity.get_Status: Status is not set yet.");
                    return (Int16)0;
                }
                else return this._Status.Value;
            }
            set { _Status = value; }
        }

        public virtual Int32 Id
        {
            get
            {
                if (!this._Id.HasValue)
                {
                    // Same rule as Status: unset Id throws only with NullCheckEnabled; otherwise
                    // 0, which cannot be told apart from a real id of 0.
                    if (this.NullCheckEnabled)
                        throw new NoNullAllowedException("CustomerdemographicsEntity.get_Id: Id is not set yet.");
                    return (Int32)0;
                }
                else return this._Id.Value;
            }
            set { _Id = value; }
        }

        /// <summary>
        /// Direct unboxing needs values[1] to be a boxed Int16 and values[2] a boxed Int32; a boxed
        /// Int32 in the status slot throws InvalidCastException. Only the description slot goes
        /// through ReplaceDbNull.
        /// </summary>
        public static CustomerdemographicsEntity NewEntity(IDbTable table, EntityState entityState, Object[] values)
        {
            return new CustomerdemographicsEntity(table, entityState
                    , (System.String)TypeUtil.ReplaceDbNull(values[0])
                    , (System.Int16)values[1]
                    , (System.Int32)values[2]
                );
        }

        /// <summary>
        /// Differs from NewEntity only in converting the numeric slots with TypeUtil.CastTo instead
        /// of direct unboxing.
        /// </summary>
        public static CustomerdemographicsEntity NewPartialEntity(IDbTable table, EntityState entityState, Object[] values)
        {
            return new CustomerdemographicsEntity(table, entityState
                    , (System.String)TypeUtil.ReplaceDbNull(values[0])
                    , TypeUtil.CastTo<System.Int16>(values[1])
                    , TypeUtil.CastTo<System.Int32>(values[2])
                );
        }


        protected override TextSourceInitializer EnsureMessageSource
        {
            get { return Catalog.GetTextSourceInitializer(); }
        }


        public override IDataObjectDescriptor GetDataObjectDescriptor()
        {
            return CustomerdemographicsEntityDescriptor.Instance;
        }

        public override BusinessRuleCollection Validate(ValidationLevel level)
        {
            // Collects the field-constraint rule checks for this entity with the default flags;
            // only the broken rules are returned, so an empty result means the entity passed.
            BusinessRuleCollection rules = OrmUtil.CheckFieldConstraints<CustomerdemographicsEntity>(this, OrmUtil.CheckFieldConstraintsFlags.Default);
            return rules.GetBrokenRules();
        }

        public override void SetModifiedBy(IActor actionInitiator)
        {
            // Adds nothing to the base behaviour and just passes the actor on.
            base.SetModifiedBy(actionInitiator);
        }

    }

}
