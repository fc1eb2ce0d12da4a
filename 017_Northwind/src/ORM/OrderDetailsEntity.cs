/*
 * Holds one order detail row in memory and tracks whether it has changed. Every write goes through
 * a protected nullable property that compares the old and new values and moves EntityState from
 * Unchanged to Modified. The public value-type properties turn a null into 0 or an exception,
 * depending on NullCheckEnabled. Values come in through DataRow, object-array or NewEntity paths,
 * and ToObjectArray writes the same eleven values back in a fixed slot order. The two foreign key
 * fields are tied to cached Orders and Products parents, and changing a key discards the cached
 * parent.
 */
using System;
using System.Globalization;
using System.Data;
using System.ComponentModel.DataAnnotations;

using RentaRel.Core;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;

namespace Northwind.ORM{
	[Serializable]
	public class OrderDetailsEntity: DataObjectBase{

		// Private members to store current values.

		private static readonly Type DbTableClass = typeof(OrderDetailsMeta);

		#region private properties
		/// <summary>
		/// Null in these fields means the column was never set or held a database NULL; the public
		/// getters for value types hide that null behind 0 or an exception.
		/// </summary>
		private System.Nullable<int> orderid;
		private System.Nullable<int> productid;
		private System.Nullable<decimal> unitprice;
		private System.Nullable<int> quantity;
		private System.Nullable<float> discount;
		private System.Nullable<short> status;
		private System.Nullable<int> id;
		private string createdby;
		private System.Nullable<DateTime> createdon;
		private string updatedby;
		private System.Nullable<DateTime> updatedon;
		#endregion

		// "Table" property returns the DBTable object linked to this entity
		public OrderDetailsMeta Table{
			// Returns the base's table object typed as OrderDetailsMeta; FromDataRow, GetParent
			// and SetParent read column names and foreign key definitions from it.
			get{ return (OrderDetailsMeta)this._Table;}
		}
		#region protected auto-properties

		protected System.Nullable<System.Int32> _Orderid{
			get{
				return orderid;
			}
			// Both null, or both holding the same number, returns early, so the write changes no
			// state and keeps the cached parent. For example, current 5 and new 5 returns at once,
			// while current null and new 7 marks an Unchanged entity Modified, stores 7 and drops
			// ordersParent.
			set{
				// Obtain current value. Please see the _Orderid property to understand its difference from the Orderid property.
				System.Nullable<System.Int32> currentValue = _Orderid;

				// Avoid executing the EntityState assignment when possible to optimize code execution.
				if((value==null)==(currentValue==null) && (value==null || value.Value==currentValue.Value))
					return;

				// Set state to Modified when appropriate.
				if(EntityState==EntityState.Unchanged && value!=currentValue)
					EntityState = EntityState.Modified;

				// Assign property value.
				orderid = value;

				// Discard already loaded parent entity.
				ordersParent=null;
			}
		}
		public virtual int Orderid{
			get{
					// With NullCheckEnabled off, as the parameterless constructor leaves it, an
					// unset Orderid reads as 0 and cannot be told apart from a stored 0; _Orderid
					// still holds the null.
					if (_Orderid == null){
						if(NullCheckEnabled) throw new NoNullAllowedException("OrderDetailsEntity.get_Orderid: Orderid is not set yet.");
						return 0;
					}
					return _Orderid.Value;
			}
			// An int can never be null here, so only OrdersParent = null or a loader such as
			// FromDataRow can clear the key.
			set{
				this._Orderid=value;
			}
		}
		protected System.Nullable<System.Int32> _Productid{
			get{
				return productid;
			}
			// Follows the same rule as _Orderid, but drops the cached productsParent whenever the
			// stored key really changes.
			set{
				// Obtain current value. Please see the _Productid property to understand its difference from the Productid property.
				System.Nullable<System.Int32> currentValue = _Productid;

				// Avoid executing the EntityState assignment when possible to optimize code execution.
				if((value==null)==(currentValue==null) && (value==null || value.Value==currentValue.Value))
					return;

				// Set state to Modified when appropriate.
				if(EntityState==EntityState.Unchanged && value!=currentValue)
					EntityState = EntityState.Modified;

				// Assign property value.
				productid = value;

				// Discard already loaded parent entity.
				productsParent=null;
			}
		}
		public virtual int Productid{
			get{
					if (_Productid == null){
						if(NullCheckEnabled) throw new NoNullAllowedException("OrderDetailsEntity.get_Productid: Productid is not set yet.");
						return 0;
					}
					return _Productid.Value;
			}
			set{
				this._Productid=value;
			}
		}
		protected System.Nullable<decimal> _Unitprice{
			get{
				return unitprice;
			}
			// Unlike the key setters, this one has no early return and never touches a parent: it
			// always stores the value, and the comparison only decides the state. Writing 10.0
			// over 10.00 keeps the entity Unchanged, because decimal equality ignores trailing
			// zeros, while 12.50 over 10.00 marks it Modified.
			set{
				// Set state to Modified when appropriate.
				if(EntityState==EntityState.Unchanged && ((value==null)!=(unitprice==null) || (value!=null && unitprice!=null && value.Value!=unitprice.Value)))
					EntityState = EntityState.Modified;
				unitprice = value;
			}
		}
		public virtual decimal Unitprice{
			get{
					if (_Unitprice == null){
						if(NullCheckEnabled) throw new NoNullAllowedException("OrderDetailsEntity.get_Unitprice: Unitprice is not set yet.");
						return 0;
					}
					return _Unitprice.Value;
			}
			set{
				this._Unitprice=value;
			}
		}
		protected System.Nullable<System.Int32> _Quantity{
			get{
				return quantity;
			}
			set{
				// Set state to Modified when appropriate.
				if(EntityState==EntityState.Unchanged && ((value==null)!=(quantity==null) || (value!=null && quantity!=null && value.Value!=quantity.Value)))
					EntityState = EntityState.Modified;
				quantity = value;
			}
		}
		public virtual int Quantity{
			get{
					if (_Quantity == null){
						if(NullCheckEnabled) throw new NoNullAllowedException("OrderDetailsEntity.get_Quantity: Quantity is not set yet.");
						return 0;
					}
					return _Quantity.Value;
			}
			set{
				this._Quantity=value;
			}
		}
		protected System.Nullable<System.Single> _Discount{
			get{
				return discount;
			}
			// Same pattern as _Unitprice, with the comparison done on float values.
			set{
				// Set state to Modified when appropriate.
				if(EntityState==EntityState.Unchanged && ((value==null)!=(discount==null) || (value!=null && discount!=null && value.Value!=discount.Value)))
					EntityState = EntityState.Modified;
				discount = value;
			}
		}
		public virtual float Discount{
			get{
					if (_Discount == null){
						if(NullCheckEnabled) throw new NoNullAllowedException("OrderDetailsEntity.get_Discount: Discount is not set yet.");
						return 0;
					}
					return _Discount.Value;
			}
			set{
				this._Discount=value;
			}
		}
		protected System.Nullable<System.Int16> _Status{
			get{
				return status;
			}
			set{
				// Set state to Modified when appropriate.
				if(EntityState==EntityState.Unchanged && ((value==null)!=(status==null) || (value!=null && status!=null && value.Value!=status.Value)))
					EntityState = EntityState.Modified;
				status = value;
			}
		}
		public virtual short Status{
			get{
					if (_Status == null){
						if(NullCheckEnabled) throw new NoNullAllowedException("OrderDetailsEntity.get_Status: Status is not set yet.");
						return 0;
					}
					return _Status.Value;
			}
			set{
				this._Status=value;
			}
		}
		protected System.Nullable<System.Int32> _Id{
			get{
				return id;
			}
			// Id is the primary key used by GetPrimaryKeyValue, yet this setter only tracks state
			// and clears no parent.
			set{
				// Set state to Modified when appropriate.
				if(EntityState==EntityState.Unchanged && ((value==null)!=(id==null) || (value!=null && id!=null && value.Value!=id.Value)))
					EntityState = EntityState.Modified;
				id = value;
			}
		}
		public virtual int Id{
			get{
					if (_Id == null){
						if(NullCheckEnabled) throw new NoNullAllowedException("OrderDetailsEntity.get_Id: Id is not set yet.");
						return 0;
					}
					return _Id.Value;
			}
			set{
				this._Id=value;
			}
		}
		protected System.String _Createdby{
			get{
				return createdby;
			}
			// String != compares content, so writing an equal string from another source leaves
			// the state Unchanged, while null against an empty string counts as a change.
			set{
				// Set state to Modified when appropriate.
				if(EntityState==EntityState.Unchanged && value!=createdby) EntityState = EntityState.Modified;
				createdby = value;
			}
		}
		public virtual string Createdby{
			get{
					return _Createdby;
			}
			set{
				this._Createdby=value;
			}
		}
		protected System.Nullable<System.DateTime> _Createdon{
			get{
				return createdon;
			}
			set{
				// Set state to Modified when appropriate.
				if(EntityState==EntityState.Unchanged && ((value==null)!=(createdon==null) || (value!=null && createdon!=null && value.Value!=createdon.Value)))
					EntityState = EntityState.Modified;
				createdon = value;
			}
		}
		/// <summary>
		/// Exposes the nullable directly, so NullCheckEnabled does not apply, unlike the value-type
		/// properties above.
		/// </summary>
		public virtual System.Nullable<System.DateTime> Createdon{
			get{
					return _Createdon;
			}
			set{
				this._Createdon=value;
			}
		}
		protected System.String _Updatedby{
			get{
				return updatedby;
			}
			set{
				// Set state to Modified when appropriate.
				if(EntityState==EntityState.Unchanged && value!=updatedby) EntityState = EntityState.Modified;
				updatedby = value;
			}
		}
		public virtual string Updatedby{
			get{
					return _Updatedby;
			}
			set{
				this._Updatedby=value;
			}
		}
		protected System.Nullable<System.DateTime> _Updatedon{
			get{
				return updatedon;
			}
			set{
				// Set state to Modified when appropriate.
				if(EntityState==EntityState.Unchanged && ((value==null)!=(updatedon==null) || (value!=null && updatedon!=null && value.Value!=updatedon.Value)))
					EntityState = EntityState.Modified;
				updatedon = value;
			}
		}
		public virtual System.Nullable<System.DateTime> Updatedon{
			get{
					return _Updatedon;
			}
			set{
				this._Updatedon=value;
			}
		}
		#endregion
		#region private parent properties
		/// <summary>
		/// Parents cached here are set through the parent properties; the key setters null them
		/// when their key changes, so a cached parent does not outlive a key change made through
		/// _Orderid or _Productid.
		/// </summary>
		private OrdersEntity ordersParent;
		private ProductsEntity productsParent;
		#endregion
		#region public parent properties
		public virtual OrdersEntity OrdersParent{
			get{
				// Return currently loaded value, do not retrieve parent object from database.
				return ordersParent;
			}
			// Order matters: _Orderid is written first because its setter clears ordersParent on a
			// key change, and storing value afterwards keeps the new parent. Passing null empties
			// the key, so a key of 7 becomes null and an Unchanged entity turns Modified.
			set{
				if(value != null){
					// Set all fields.
					_Orderid=value.Orderid;	// Sets the _ property to the value of property Orderid on OrdersParent
				}else{
					// Clear all fields in a foreign key.
					_Orderid=default(System.Nullable<System.Int32>);	// Sets the _ property to NULL
				}

				// Store value.
				ordersParent = value;
			}
		}
		public virtual ProductsEntity ProductsParent{
			get{
				// Return currently loaded value, do not retrieve parent object from database.
				return productsParent;
			}
			// Same order as OrdersParent: write _Productid first, then cache the parent so the
			// setter does not discard it.
			set{
				if(value != null){
					// Set all fields.
					_Productid=value.Productid;	// Sets the _ property to the value of property Productid on ProductsParent
				}else{
					// Clear all fields in a foreign key.
					_Productid=default(System.Nullable<System.Int32>);	// Sets the _ property to NULL
				}

				// Store value.
				productsParent = value;
			}
		}
		#endregion
		#region Constructors

		/// <summary>
		/// Turns NullCheckEnabled off, so unset value-type properties read as 0 instead of
		/// throwing; the culture constructors chain here and keep that setting.
		/// </summary>
		public OrderDetailsEntity() : base(new OrderDetailsMeta())
		{
			NullCheckEnabled = false;
		}

		public OrderDetailsEntity(CultureInfo messageSourceCulture):this(){
			if (messageSourceCulture != null) this.MessageSource.CurrentCulture=messageSourceCulture;
		 }

		/// <summary>
		/// Unlike the parameterless constructor, this one does not change NullCheckEnabled.
		/// </summary>
		protected internal OrderDetailsEntity(OrderDetailsMeta dbTable):base(dbTable)
		{
		}

			/// <summary>
			/// Id is written through _Id, so that setter's change-tracking rule applies to it.
			/// </summary>
			public OrderDetailsEntity(CultureInfo messageSourceCulture, int id):this(){
				this._Id = id;
				if (messageSourceCulture != null) this.MessageSource.CurrentCulture=messageSourceCulture;
			 }

		protected internal OrderDetailsEntity(OrderDetailsMeta dbTable, int id):base(dbTable)
		{
			this._Id = id;
		}

		/// <summary>
		/// Initializes entity with values from a DataRow.
		/// </summary>
		/// <param name="row">DataRow object to initialize OrderDetailsEntity.</param>
		protected internal OrderDetailsEntity(DataRow row):base(new OrderDetailsMeta()){

			// Reads all eleven columns through the tracked setters, then resets the state to
			// Unchanged only if the row itself is unchanged.
			this.FromDataRow(row);
		}

		/// <summary>
		/// Initializes entity with values from a DataRow using the given table metadata.
		/// </summary>
		/// <param name="dbTable">Table metadata of the entity.</param>
		/// <param name="row">DataRow object to initialize OrderDetailsEntity.</param>
		protected internal OrderDetailsEntity(OrderDetailsMeta dbTable, DataRow row):base(dbTable){
			this.FromDataRow(row);
		}

		/// <summary>
		/// The new entity is built on the same table object as existing, then FromExistingEntity
		/// copies its state.
		/// </summary>
		protected internal OrderDetailsEntity(OrderDetailsEntity existing):base((IDbTable)existing.Table){
			this.FromExistingEntity(existing);
		}

		/// <summary>
		/// NewEntity and NewPartialEntity call this constructor; the base receives the table,
		/// DbTableClass and the starting state, and the fields are set without comparison or parent
		/// clearing.
		/// </summary>
		private OrderDetailsEntity(IDbTable table, EntityState entityState, System.Nullable<System.Int32> orderid, System.Nullable<System.Int32> productid, System.Nullable<System.Decimal> unitprice, System.Nullable<System.Int32> quantity, System.Nullable<System.Single> discount, System.Nullable<System.Int16> status, System.Nullable<System.Int32> id, System.String createdby, System.Nullable<System.DateTime> createdon, System.String updatedby, System.Nullable<System.DateTime> updatedon): base(table, DbTableClass, entityState){
			this.orderid = orderid;
			this.productid = productid;
			this.unitprice = unitprice;
			this.quantity = quantity;
			this.discount = discount;
			this.status = status;
			this.id = id;
			this.createdby = createdby;
			this.createdon = createdon;
			this.updatedby = updatedby;
			this.updatedon = updatedon;
		}
		#endregion

		#region DataObjectBase Methods
		/// <summary>
		/// An Id of 42 gives {42}; an unset Id gives null rather than an empty array, so callers
		/// must check for null before indexing.
		/// </summary>
		public override object[] GetPrimaryKeyValue()
		{
			return _Id == null ? null : new object[]{
					_Id.Value
			};
		}
		#endregion

		#region DataRow manipulation methods
		/// <summary>
		/// The state is decided only after all eleven assignments, because each setter may already
		/// have moved Unchanged to Modified. An unchanged row resets the state, and any other row
		/// state keeps whatever the setters produced.
		/// </summary>
		public override void FromDataRow(System.Data.DataRow row)
		{
			object val; bool isUnchanged;

			// Each column is fetched by its property name from Table. DBNull becomes null and
			// anything else goes through Convert, which rounds fractional numbers to integers, so
			// a decimal 2.5 read for Quantity yields 2.
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Orderid.PropertyName);
			_Orderid = val == System.DBNull.Value ? (System.Int32?)null : System.Convert.ToInt32(val);	 
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Productid.PropertyName);
			_Productid = val == System.DBNull.Value ? (System.Int32?)null : System.Convert.ToInt32(val);	 
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Unitprice.PropertyName);
			_Unitprice = val == System.DBNull.Value ? (System.Decimal?)null : System.Convert.ToDecimal(val);	 
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Quantity.PropertyName);
			_Quantity = val == System.DBNull.Value ? (System.Int32?)null : System.Convert.ToInt32(val);	 
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Discount.PropertyName);
			_Discount = val == System.DBNull.Value ? (System.Single?)null : System.Convert.ToSingle(val);	 
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Status.PropertyName);
			_Status = val == System.DBNull.Value ? (System.Int16?)null : System.Convert.ToInt16(val);	 
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Id.PropertyName);
			_Id = val == System.DBNull.Value ? (System.Int32?)null : System.Convert.ToInt32(val);	 
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Createdby.PropertyName);
			_Createdby = val == System.DBNull.Value ? null : System.Convert.ToString(val);		
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Createdon.PropertyName);
			_Createdon = val == System.DBNull.Value ? (System.DateTime?)null : System.Convert.ToDateTime(val);	 
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Updatedby.PropertyName);
			_Updatedby = val == System.DBNull.Value ? null : System.Convert.ToString(val);		
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Updatedon.PropertyName);
			_Updatedon = val == System.DBNull.Value ? (System.DateTime?)null : System.Convert.ToDateTime(val);	 

			// Certain fields (e.g. TimeStamp) will not be returned from the database, but it does not
			// make the row "modified". If the row has no modifications left, set EntityState to Unchanged.
			isUnchanged = row.RowState == System.Data.DataRowState.Unchanged;

			// Set entity state.
			if(isUnchanged) this.EntityState = EntityState.Unchanged;
		}

		/// <summary>
		/// Each column is looked up in fieldMetaData by property name. A column absent there
		/// becomes DBNull and so sets its field to null, clearing any earlier value; a column set
		/// without Updatedon therefore leaves Updatedon null.
		/// </summary>
		public override void FromDataRow(System.Data.DataRow row, IDbTable fieldMetaData)
		{
			IDbColumn column;
			Object val;
			bool isUnchanged;

			column = fieldMetaData.Columns.GetByPropertyName(Table.Orderid.PropertyName);
			val = column == null ? System.DBNull.Value : RentaRel.Core.AdoNetUtil.GetColumnValue(row, column);
			_Orderid = val == System.DBNull.Value ? (System.Int32?)null : System.Convert.ToInt32(val);	 
			column = fieldMetaData.Columns.GetByPropertyName(Table.Productid.PropertyName);
			val = column == null ? System.DBNull.Value : RentaRel.Core.AdoNetUtil.GetColumnValue(row, column);
			_Productid = val == System.DBNull.Value ? (System.Int32?)null : System.Convert.ToInt32(val);	 
			column = fieldMetaData.Columns.GetByPropertyName(Table.Unitprice.PropertyName);
			val = column == null ? System.DBNull.Value : RentaRel.Core.AdoNetUtil.GetColumnValue(row, column);
			_Unitprice = val == System.DBNull.Value ? (System.Decimal?)null : System.Convert.ToDecimal(val);	 
			column = fieldMetaData.Columns.GetByPropertyName(Table.Quantity.PropertyName);
			val = column == null ? System.DBNull.Value : RentaRel.Core.AdoNetUtil.GetColumnValue(row, column);
			_Quantity = val == System.DBNull.Value ? (System.Int32?)null : System.Convert.ToInt32(val);	 
			column = fieldMetaData.Columns.GetByPropertyName(Table.Discount.PropertyName);
			val = column == null ? System.DBNull.Value : RentaRel.Core.AdoNetUtil.GetColumnValue(row, column);
			_Discount = val == System.DBNull.Value ? (System.Single?)null : System.Convert.ToSingle(val);	 
			column = fieldMetaData.Columns.GetByPropertyName(Table.Status.PropertyName);
			val = column == null ? System.DBNull.Value : RentaRel.Core.AdoNetUtil.GetColumnValue(row, column);
			_Status = val == System.DBNull.Value ? (System.Int16?)null : System.Convert.ToInt16(val);	 
			column = fieldMetaData.Columns.GetByPropertyName(Table.Id.PropertyName);
			val = column == null ? System.DBNull.Value : RentaRel.Core.AdoNetUtil.GetColumnValue(row, column);
			_Id = val == System.DBNull.Value ? (System.Int32?)null : System.Convert.ToInt32(val);	 
			column = fieldMetaData.Columns.GetByPropertyName(Table.Createdby.PropertyName);
			val = column == null ? System.DBNull.Value : RentaRel.Core.AdoNetUtil.GetColumnValue(row, column);
			_Createdby = val == System.DBNull.Value ? null : System.Convert.ToString(val);		
			column = fieldMetaData.Columns.GetByPropertyName(Table.Createdon.PropertyName);
			val = column == null ? System.DBNull.Value : RentaRel.Core.AdoNetUtil.GetColumnValue(row, column);
			_Createdon = val == System.DBNull.Value ? (System.DateTime?)null : System.Convert.ToDateTime(val);	 
			column = fieldMetaData.Columns.GetByPropertyName(Table.Updatedby.PropertyName);
			val = column == null ? System.DBNull.Value : RentaRel.Core.AdoNetUtil.GetColumnValue(row, column);
			_Updatedby = val == System.DBNull.Value ? null : System.Convert.ToString(val);		
			column = fieldMetaData.Columns.GetByPropertyName(Table.Updatedon.PropertyName);
			val = column == null ? System.DBNull.Value : RentaRel.Core.AdoNetUtil.GetColumnValue(row, column);
			_Updatedon = val == System.DBNull.Value ? (System.DateTime?)null : System.Convert.ToDateTime(val);	 

			// Certain fields (e.g. TimeStamp) will not be returned from the database, but it does not
			// make the row "modified". If the row has no modifications left, set EntityState to Unchanged.
			isUnchanged = row.RowState == System.Data.DataRowState.Unchanged;

			// Set entity state.
			if(isUnchanged) this.EntityState = EntityState.Unchanged;
		}

		/// <summary>
		/// Builds a fresh entity with its own new OrderDetailsMeta through the DataRow constructor.
		/// </summary>
		public static explicit operator OrderDetailsEntity(DataRow row){

			return new OrderDetailsEntity(row);
		}
		#endregion
		#region Type-safe array manipulation methods
		public override object[] ToObjectArray()
		{
			// Slots run from 0 for Orderid to 10 for Updatedon. FromObjectArray, NewEntity and
			// NewPartialEntity read the same positions, so reordering one breaks the others. Unset
			// fields become null, not DBNull.
			object[] vals = new object[11];
			vals[0] = _Orderid == null ? (object)null : _Orderid.Value;
			vals[1] = _Productid == null ? (object)null : _Productid.Value;
			vals[2] = _Unitprice == null ? (object)null : _Unitprice.Value;
			vals[3] = _Quantity == null ? (object)null : _Quantity.Value;
			vals[4] = _Discount == null ? (object)null : _Discount.Value;
			vals[5] = _Status == null ? (object)null : _Status.Value;
			vals[6] = _Id == null ? (object)null : _Id.Value;
			vals[7] = (object)_Createdby == null ? null : _Createdby;
			vals[8] = _Createdon == null ? (object)null : _Createdon.Value;
			vals[9] = (object)_Updatedby == null ? null : _Updatedby;
			vals[10] = _Updatedon == null ? (object)null : _Updatedon.Value;
			return vals;
		}

		/// <summary>
		/// Goes through the tracked setters, so loading values can mark an Unchanged entity
		/// Modified and drop cached parents when keys differ. The array needs at least eleven
		/// slots, and a null slot sets its field to null.
		/// </summary>
		public override void FromObjectArray(object[] entityValues)
		{

			_Orderid = entityValues[0] == null ? (System.Int32?)null : System.Convert.ToInt32(entityValues[0]);
			_Productid = entityValues[1] == null ? (System.Int32?)null : System.Convert.ToInt32(entityValues[1]);
			_Unitprice = entityValues[2] == null ? (System.Decimal?)null : System.Convert.ToDecimal(entityValues[2]);
			_Quantity = entityValues[3] == null ? (System.Int32?)null : System.Convert.ToInt32(entityValues[3]);
			_Discount = entityValues[4] == null ? (System.Single?)null : System.Convert.ToSingle(entityValues[4]);
			_Status = entityValues[5] == null ? (System.Int16?)null : System.Convert.ToInt16(entityValues[5]);
			_Id = entityValues[6] == null ? (System.Int32?)null : System.Convert.ToInt32(entityValues[6]);
			_Createdby = entityValues[7] == null ? null : System.Convert.ToString(entityValues[7]);
			_Createdon = entityValues[8] == null ? (System.DateTime?)null : System.Convert.ToDateTime(entityValues[8]);
			_Updatedby = entityValues[9] == null ? null : System.Convert.ToString(entityValues[9]);
			_Updatedon = entityValues[10] == null ? (System.DateTime?)null : System.Convert.ToDateTime(entityValues[10]);
		}
		#endregion

		#region Foreign key fields type-safe accessor methods

		/// <summary>
		/// Get parent entity related by a foreign key.
		/// </summary>
		public override IEntity GetParent(DbRelation foreignKey)
		{
			// The relation is matched by its key fields, not by reference. The result is the
			// cached parent and may be null even when the key is set; any relation other than the
			// two defined ones throws.
			IEntity parent;

			if(foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Orderid)) parent = OrdersParent; 
			else if(foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Productid)) parent = ProductsParent; 
			else throw new System.Exception("Provided FK doesn't match any FK defined in the OrderDetailsMeta class.");
			return parent;
		}

		/// <summary>
		/// Assign value to a parent entity related by a foreign key.
		/// </summary>
		public override void SetParent(DbRelation foreignKey, IEntity entity)
		{
			// The entity is cast to the parent type of the matched relation, so a mismatched type
			// throws InvalidCastException; a null entity clears the key through the parent setter.
			if(foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Orderid)) OrdersParent = (OrdersEntity)entity; 
			else if(foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Productid)) ProductsParent = (ProductsEntity)entity; 
			else throw new System.Exception("Provided FK doesn't match any FK defined in the OrderDetailsMeta class.");
		}
		#endregion

		#region Entity creation methods
		// The values must always be inserted in the order columns are defined in the table.
		// The constructor must avoid executing change triggers. Therefore the fields are accessed directly.

		public static new OrderDetailsEntity NewEntity(IDbTable table, EntityState entityState, object[] values)
		{
			// Slots 0 to 6 are unboxed straight to their value types, so each must hold exactly
			// that boxed type, such as an Int32 and not an Int64 for slot 0, and a null there
			// throws. String slots pass through TypeUtil.ReplaceDbNull and date slots through
			// TypeUtil.CastTo.
			return new OrderDetailsEntity(
				table,
				entityState,
				(System.Int32)values[0],
				(System.Int32)values[1],
				(System.Decimal)values[2],
				(System.Int32)values[3],
				(System.Single)values[4],
				(System.Int16)values[5],
				(System.Int32)values[6],
				(System.String)TypeUtil.ReplaceDbNull(values[7]),
				TypeUtil.CastTo<System.DateTime>(values[8]),
				(System.String)TypeUtil.ReplaceDbNull(values[9]),
				TypeUtil.CastTo<System.DateTime>(values[10]));
		}

		public static new OrderDetailsEntity NewPartialEntity(IDbTable table, EntityState entityState, object[] values)
		{
			// Uses the same slot order as NewEntity, but every value-type slot goes through
			// TypeUtil.CastTo instead of a direct unboxing cast, as the date slots do in both
			// methods.
			return new OrderDetailsEntity(
				table,
				entityState,
				TypeUtil.CastTo<System.Int32>(values[0]),
				TypeUtil.CastTo<System.Int32>(values[1]),
				TypeUtil.CastTo<System.Decimal>(values[2]),
				TypeUtil.CastTo<System.Int32>(values[3]),
				TypeUtil.CastTo<System.Single>(values[4]),
				TypeUtil.CastTo<System.Int16>(values[5]),
				TypeUtil.CastTo<System.Int32>(values[6]),
				(System.String)TypeUtil.ReplaceDbNull(values[7]),
				TypeUtil.CastTo<System.DateTime>(values[8]),
				(System.String)TypeUtil.ReplaceDbNull(values[9]),
				TypeUtil.CastTo<System.DateTime>(values[10]));
		}
		#endregion

		#region Overrides of DataObjectBase
		protected override TextSourceInitializer EnsureMessageSource{
			get{ return Catalog.GetTextSourceInitializer(); }
		}

		public override IDataObjectDescriptor GetDataObjectDescriptor(){
			// Every call returns the same static instance defined in OrderDetailsEntityDescriptor.
			return OrderDetailsEntityDescriptor.Instance;
		}

		/// <summary>
		/// Rules added to brc in the custom region are filtered by GetBrokenRules together with the
		/// field constraint results.
		/// </summary>
		public override BusinessRuleCollection Validate(ValidationLevel level)
		{
			// The Meta's field constraints (required, length, range) are checked; the result keeps the
			// broken rules, so an empty collection means valid.
			BusinessRuleCollection brc = OrmUtil.CheckFieldConstraints(this, OrmUtil.CheckFieldConstraintsFlags.Default);
			#region Custom code during Validation (preserve this line for merging)
			#endregion
			return brc.GetBrokenRules();
		}
		#endregion
		#region Setting ModifiedBy field
		public override void SetModifiedBy(
			[Required]
			IActor actionInitiator)
		{
			// Only delegates to the base; any extra work goes in the empty custom region below.
			base.SetModifiedBy(actionInitiator);
			#region Custom code (preserve this line for merging)

			#endregion
		}
		#endregion

	}
}
