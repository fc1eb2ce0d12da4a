using System;
using System.Data;
using RentaRel.BusinessLayer;
using RentaRel.Core;

#pragma warning disable 1591

namespace Northwind.ORM {
    /// <summary>
    /// Entity for the order-subtotal rows. It has no primary key and no foreign keys, so it cannot
    /// be fetched by key and has no parent navigation.
    /// </summary>
    [Serializable()]
    public class OrderSubtotalsEntity : DataObjectBase
    {
        /// <summary>
        /// Nullable backing fields. Null means the column is NULL or has not been set yet.
        /// </summary>
        private int? orderid;
        private int? subtotal;

        /// <summary>
        /// Gets the table metadata for the entity.
        /// </summary>
        public new OrderSubtotalsMeta Table {
            get { return (OrderSubtotalsMeta) _Table; }
        }

        #region Constructors
        /// <summary>
        /// Passed to the private factory constructor so the base class can check the supplied table
        /// against this meta type.
        /// </summary>
        private static readonly Type DbTableClass = typeof(OrderSubtotalsMeta);

        /// <summary>
        /// Creates a new OrderSubtotalsEntity object.
        /// </summary>
        public OrderSubtotalsEntity() : base(new OrderSubtotalsMeta()) {
            // With the null check off, reading an unset Orderid returns 0 instead of throwing. The
            // other constructors keep the base default.
            NullCheckEnabled = false;
        }
        
        /// <summary>
        /// Creates a new OrderSubtotalsEntity object.
        /// </summary>
        /// <param name="messageSourceCulture">Specify this parameter to localize validation messages.</param>
        public OrderSubtotalsEntity(System.Globalization.CultureInfo messageSourceCulture) : this() {
            // A null culture keeps the message source's current culture.
            if (messageSourceCulture != null)
                MessageSource.CurrentCulture = messageSourceCulture;
        }
        
        /// <summary>
        /// Creates a new OrderSubtotalsEntity object.
        /// </summary>
        /// <param name="dbTable">A specialized version of the table metadata object to use.</param>
        protected internal OrderSubtotalsEntity(OrderSubtotalsMeta dbTable) : base(dbTable) { }
        
        /// <summary>
        /// Creates a new OrderSubtotalsEntity object.
        /// </summary>
        /// <param name="row">DataRow to read data from.</param>
        protected internal OrderSubtotalsEntity(DataRow row) : base(new OrderSubtotalsMeta()) {
            // The entity ends up Unchanged only if the row itself is Unchanged. Otherwise the
            // state is whatever the property setters left.
            FromDataRow(row);
        }
        
        /// <summary>
        /// Creates a new OrderSubtotalsEntity object and initializes its fields with data from the specified DataRow.
        /// </summary>
        /// <param name="dbTable">A specialized version of the table metadata object to use.</param>
        /// <param name="row">DataRow with data to initialize the entity</param>
        protected internal OrderSubtotalsEntity(OrderSubtotalsMeta dbTable, DataRow row) : base(dbTable) {
            FromDataRow(row);
        }

        /// <summary>
        /// Creates a new OrderSubtotalsEntity and copies the data from an existing entity object.
        /// </summary>
        protected internal OrderSubtotalsEntity(OrderSubtotalsEntity existing) : base(existing.Table) {
            // Shares the existing entity's table metadata object rather than creating a new one.
            FromExistingEntity(existing);
        }
        
        /// <summary>
        /// Sets the fields directly and skips the tracking setters, so the given entityState is
        /// kept as passed.
        /// </summary>
        private OrderSubtotalsEntity(IDbTable table, EntityState entityState
                , int? orderid
                , int? subtotal
        ) : base(table, DbTableClass, entityState) {
            this.orderid = orderid;
            this.subtotal = subtotal;
        }
        #endregion

        #region Properties
		#region Orderid

        protected int? _Orderid {
            get { return orderid; }
            set {
                // Only an Unchanged entity moves to Modified, and only when the value really
                // differs. Null to 5 and 5 to 6 count as changes. 5 to 5 and null to null do not.
                // New or already modified entities keep their state.
                if ( EntityState == EntityState.Unchanged
					&& (
						( value.HasValue != orderid.HasValue )
						||
						( ( value.HasValue && orderid.HasValue ) && ( value.Value != orderid.Value ) )
					)
				) {
                    EntityState = EntityState.Modified;
                }
                this.orderid = value;
            }
        }

		/// <summary>
		/// Gets or sets the value of field orderid in the database. 
		/// NULL value is returned as zero (0) value.
		/// </summary>
		/// <exception cref="System.Data.NoNullAllowedException">
		/// If the class property NullCheckEnabled is True and the application attempts to get or set
		/// a NULL value for a column that has Not Nullable property.
		/// </exception>
        public virtual int Orderid {
            get {
				// An unset value becomes 0 when NullCheckEnabled is false. A stored 0 and a NULL
				// then look the same to callers. Use _Orderid to tell them apart.
				if ( ! _Orderid.HasValue ) {
					if ( NullCheckEnabled ) {
						throw new NoNullAllowedException("OrderSubtotalsEntity.get_Orderid: Orderid is not set yet.");
					}
					else {
						return default(int);
					}
				}
				else {
					return _Orderid.Value;
				}
            }
            set {
                // The int converts to a non-null int?, so this setter can never store null.
                _Orderid = value;
            }
        }

		#endregion

		#region Subtotal

        protected int? _Subtotal {
            get { return subtotal; }
            set {
                // Same rule as _Orderid. Only a real change on an Unchanged entity marks it
                // Modified.
                if ( EntityState == EntityState.Unchanged
					&& (
						( value.HasValue != subtotal.HasValue )
						||
						( ( value.HasValue && subtotal.HasValue ) && ( value.Value != subtotal.Value ) )
					)
				) {
                    EntityState = EntityState.Modified;
                }
                this.subtotal = value;
            }
        }

		/// <summary>
		/// Gets or sets the value of field subtotal in the database. 
		/// </summary>
        public virtual int? Subtotal {
            get {
				// Unlike Orderid, NULL is passed through as null rather than turned into 0.
				return _Subtotal;
            }
            set {
                _Subtotal = value;
            }
        }

		#endregion

        #endregion

        #region Methods

        /// <summary>
        /// Gets the value of entity's primary key.
        /// This entity has no primary key and so this method returns null.
        /// </summary>
        public override object[] GetPrimaryKeyValue() {
            return null;
        }

        /// <summary>
        /// Populates this entity with data from the DataRow.
        /// </summary>
        public override void FromDataRow(DataRow row) {
            // Captured before assignment because the setters may flip EntityState to Modified. It
            // is then reset so loading data does not count as an edit.
            bool rowIsUnchanged = (row.RowState == DataRowState.Unchanged);

            // The column is read twice, once for the DBNull test and once for conversion.
            // Non-integer values are converted with Convert.ToInt32.
            _Orderid = ( AdoNetUtil.TryGetColumnValue(row, Table.Orderid.PropertyName) == DBNull.Value
				? (int?) null
				: Convert.ToInt32(AdoNetUtil.TryGetColumnValue(row, Table.Orderid.PropertyName))
			);
            _Subtotal = ( AdoNetUtil.TryGetColumnValue(row, Table.Subtotal.PropertyName) == DBNull.Value
				? (int?) null
				: Convert.ToInt32(AdoNetUtil.TryGetColumnValue(row, Table.Subtotal.PropertyName))
			);
            if( rowIsUnchanged ) EntityState = EntityState.Unchanged;
        }

        /// <summary>
        /// Populates this entity with data from the row.
        /// </summary>
        public override void FromDataRow(DataRow row, IDbTable fieldMetaData) {
            bool rowIsUnchanged = (row.RowState == DataRowState.Unchanged);

            // A column missing from fieldMetaData is read as DBNull, so partial row layouts leave
            // that field null.
            var orderidField = fieldMetaData.Columns.GetByPropertyName(Table.Orderid.PropertyName);
            object orderidValue = ( orderidField != null ? AdoNetUtil.GetColumnValue(row, orderidField) : DBNull.Value );
            _Orderid = ( orderidValue == DBNull.Value
				? (int?) null
				: Convert.ToInt32(orderidValue)
			);
            var subtotalField = fieldMetaData.Columns.GetByPropertyName(Table.Subtotal.PropertyName);
            object subtotalValue = ( subtotalField != null ? AdoNetUtil.GetColumnValue(row, subtotalField) : DBNull.Value );
            _Subtotal = ( subtotalValue == DBNull.Value
				? (int?) null
				: Convert.ToInt32(subtotalValue)
			);
            if( rowIsUnchanged ) EntityState = EntityState.Unchanged;
        }
        
        /// <summary>
        /// Returns a new entity instance with data copied from the DataRow.
        /// </summary>
        public static explicit operator OrderSubtotalsEntity(DataRow row) {
            return new OrderSubtotalsEntity(row);
        }
        
        /// <summary>
        /// Copies the data in this entity into an array of object values. NULL values are copied as null.
        /// </summary>
        public override object[] ToObjectArray() {
            // The order is Orderid then Subtotal. FromObjectArray and the factory methods depend
            // on this same index order.
            return new object[] {
				(_Orderid.HasValue ? (object) _Orderid.Value : null)
                , (_Subtotal.HasValue ? (object) _Subtotal.Value : null)
            };
        }
        
        /// <summary>
        /// Sets the values for this entity from the values in the objects[] array.
        /// </summary>
        public override void FromObjectArray(object[] entityValues) {
            // Needs at least two elements. A shorter array throws IndexOutOfRangeException. These
            // setters do change tracking, so values that differ mark an Unchanged entity Modified.
            _Orderid = (entityValues[0] == null ? (int?) null : Convert.ToInt32(entityValues[0]));
            _Subtotal = (entityValues[1] == null ? (int?) null : Convert.ToInt32(entityValues[1]));
        }

        /// <summary>
        /// Gets the parent entity to this entity in the relationship described by the parameter foreign key.
        /// This entity class does not declare any foreign keys and so this method always throws an exception.
        /// </summary>
        public override IEntity GetParent(DbRelation foreignKey) {
            throw new Exception("No foreign keys are defined in the OrderSubtotalsMeta class.");
        }
        
        /// <summary>
        /// Sets the parent entity in the relationship described by the parameter foreign key to the value
        /// specified in the entity parameter.
        /// This entity class does not declare any foreign keys and so this method always throws an exception.
        /// </summary>
        public override void SetParent(DbRelation foreignKey, IEntity entity) {
            throw new Exception("No foreign keys are defined in the OrderSubtotalsMeta class.");
        }

        /// <summary>
        /// Gets the metadata describing this entity type.
        /// </summary>
        public override IDataObjectDescriptor GetDataObjectDescriptor() {
            return OrderSubtotalsEntityDescriptor.Instance;
        }

        /// <summary>
        /// Sets the user who modified the entity.
        /// </summary>
        public override void SetModifiedBy(IActor actionInitiator) {
            base.SetModifiedBy(actionInitiator);
        }
        #endregion

        #region Factory Methods
        /// <summary>
        /// Creates a new instance of the OrderSubtotalsEntity class.
        /// </summary>
        public static OrderSubtotalsEntity NewEntity(IDbTable table, EntityState entityState
            , object[] values
        ) {
            // Unlike NewPartialEntity, values[0] is unboxed with a direct cast, so a null or
            // non-int there throws.
            return new OrderSubtotalsEntity(table, entityState
	            ,(int) values[0]
	            ,TypeUtil.CastTo<int>(values[1])
            );
        }
        
        /// <summary>
        /// Creates a new instance of the OrderSubtotalsEntity class.
        /// </summary>
        public static OrderSubtotalsEntity NewPartialEntity(IDbTable table, EntityState entityState
            , object[] values
        ) {
            // Both values go through TypeUtil.CastTo, which is used for partial rows where Orderid
            // may be absent.
            return new OrderSubtotalsEntity (table, entityState
	            ,TypeUtil.CastTo<int>(values[0])
	            ,TypeUtil.CastTo<int>(values[1])
            );
        }
        #endregion
        
        #region Validation logic

        /// <summary>
        /// Initializes the table metadata's message source (if not already initialized).
        /// </summary>
        protected override TextSourceInitializer EnsureMessageSource {
            get { return Catalog.GetTextSourceInitializer(); }
        }

        /// <summary>
        /// Checks field constraints and returns the broken rules.
        /// </summary>
        public override BusinessRuleCollection Validate(ValidationLevel level) {
            // Flag value 2 selects which field constraint checks run. Only the broken rules are
            // returned, so an empty collection means the entity is valid.
            BusinessRuleCollection rules = OrmUtil.CheckFieldConstraints<OrderSubtotalsEntity>(this, (OrmUtil.CheckFieldConstraintsFlags) 2);
            return rules.GetBrokenRules();
        }

        #endregion
    }
}
