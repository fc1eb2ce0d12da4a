/*
 * Maps one row of a product listing (product, supplier and category ids, price, stock counts, two
 * short flags and a category name) onto a change-tracked object. Values come in through DataRow
 * loading, object arrays or the NewEntity factories, land in nullable backing fields through the
 * protected setters, and go out through the public properties and ToObjectArray. Each protected
 * setter flips EntityState from Unchanged to Modified when the value really differs. Row loading
 * then resets the state to Unchanged if the source row is unchanged, so the order of those steps
 * matters. A companion descriptor class exposes one static set of display and tracking settings
 * shared by every instance.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using System.Globalization;
using RentaRel.BusinessLayer;
using RentaRel.Core;
using TypeUtil = RentaRel.BusinessLayer.TypeUtil;
using OrmUtil = RentaRel.BusinessLayer.OrmUtil;

namespace Northwind.ORM
{
	/// <summary>
	/// Has no key and no relations: GetPrimaryKeyValue returns null and both parent accessors
	/// throw, so these members never link an entity of this type to any other.
	/// </summary>
	[Serializable()]
	public class AlphabeticalListOfProductsEntity : DataObjectBase
	{
		
		#region Private data members
		
		/// <summary>
		/// Null in a backing field means "not set". The private value constructor writes these
		/// fields directly; FromDataRow, FromObjectArray and the public setters all go through the
		/// protected setters below, which track changes.
		/// </summary>
		private System.Nullable<int> productid;
		private string productname;
		private System.Nullable<int> supplierid;
		private System.Nullable<int> categoryid;
		private string quantityperunit;
		private System.Nullable<decimal> unitprice;
		private System.Nullable<int> unitsinstock;
		private System.Nullable<int> unitsonorder;
		private System.Nullable<int> reorderlevel;
		/// <summary>
		/// Discontinued and status are held as 16-bit values, and their public properties expose
		/// them as non-nullable short.
		/// </summary>
		private System.Nullable<short> discontinued;
		private System.Nullable<short> status;
		private string categoryname;
		#endregion
		
		#region Private methods
		
		protected System.Nullable<int> _Productid 
		{
			get 
			{
				return  productid; 
			}
			set 
			{
				// The change test runs only while the entity is Unchanged; in any other state the
				// value is stored without touching EntityState.
				if (EntityState == EntityState.Unchanged)
				{
					// The first clause is true when exactly one side is null, the second when both
					// hold values that differ. Example: old 5, new 5 leaves the entity Unchanged;
					// old null, new 0 marks it Modified; old 5, new null marks it Modified.
					if (!value.HasValue != !productid.HasValue || (value.HasValue && value.Value != productid.Value)) EntityState = EntityState.Modified;
				}
				productid = value; 
			}
			
		}
		
		
		protected string _Productname 
		{
			get 
			{
				return  productname; 
			}
			set 
			{
				if (EntityState == EntityState.Unchanged)
				{
					// String != compares contents, so assigning an equal string held in a
					// different instance keeps the state, while null versus an empty string counts
					// as a change.
					if (value != productname) EntityState = EntityState.Modified;
				}
				productname = value; 
			}
			
		}
		
		
		protected System.Nullable<int> _Supplierid 
		{
			get 
			{
				return  supplierid; 
			}
			set 
			{
				if (EntityState == EntityState.Unchanged)
				{
					// Same nullable change test as _Productid; every nullable setter below repeats
					// it for its own field.
					if (!value.HasValue != !supplierid.HasValue || (value.HasValue && value.Value != supplierid.Value)) EntityState = EntityState.Modified;
				}
				supplierid = value; 
			}
			
		}
		
		
		protected System.Nullable<int> _Categoryid 
		{
			get 
			{
				return  categoryid; 
			}
			set 
			{
				if (EntityState == EntityState.Unchanged)
				{
					if (!value.HasValue != !categoryid.HasValue || (value.HasValue && value.Value != categoryid.Value)) EntityState = EntityState.Modified;
				}
				categoryid = value; 
			}
			
		}
		
		
		protected string _Quantityperunit 
		{
			get 
			{
				return  quantityperunit; 
			}
			set 
			{
				if (EntityState == EntityState.Unchanged)
				{
					// Same content comparison as _Productname.
					if (value != quantityperunit) EntityState = EntityState.Modified;
				}
				quantityperunit = value; 
			}
			
		}
		
		
		protected System.Nullable<decimal> _Unitprice 
		{
			get 
			{
				return  unitprice; 
			}
			set 
			{
				if (EntityState == EntityState.Unchanged)
				{
					// Decimal comparison is by numeric value, so 1.0m and 1.00m count as equal and
					// do not mark the entity Modified.
					if (!value.HasValue != !unitprice.HasValue || (value.HasValue && value.Value != unitprice.Value)) EntityState = EntityState.Modified;
				}
				unitprice = value; 
			}
			
		}
		
		
		protected System.Nullable<int> _Unitsinstock 
		{
			get 
			{
				return  unitsinstock; 
			}
			set 
			{
				if (EntityState == EntityState.Unchanged)
				{
					if (!value.HasValue != !unitsinstock.HasValue || (value.HasValue && value.Value != unitsinstock.Value)) EntityState = EntityState.Modified;
				}
				unitsinstock = value; 
			}
			
		}
		
		
		protected System.Nullable<int> _Unitsonorder 
		{
			get 
			{
				return  unitsonorder; 
			}
			set 
			{
				if (EntityState == EntityState.Unchanged)
				{
					if (!value.HasValue != !unitsonorder.HasValue || (value.HasValue && value.Value != unitsonorder.Value)) EntityState = EntityState.Modified;
				}
				unitsonorder = value; 
			}
			
		}
		
		
		protected System.Nullable<int> _Reorderlevel 
		{
			get 
			{
				return  reorderlevel; 
			}
			set 
			{
				if (EntityState == EntityState.Unchanged)
				{
					if (!value.HasValue != !reorderlevel.HasValue || (value.HasValue && value.Value != reorderlevel.Value)) EntityState = EntityState.Modified;
				}
				reorderlevel = value; 
			}
			
		}
		
		
		protected System.Nullable<short> _Discontinued 
		{
			get 
			{
				return  discontinued; 
			}
			set 
			{
				if (EntityState == EntityState.Unchanged)
				{
					if (!value.HasValue != !discontinued.HasValue || (value.HasValue && value.Value != discontinued.Value)) EntityState = EntityState.Modified;
				}
				discontinued = value; 
			}
			
		}
		
		
		protected System.Nullable<short> _Status 
		{
			get 
			{
				return  status; 
			}
			set 
			{
				if (EntityState == EntityState.Unchanged)
				{
					if (!value.HasValue != !status.HasValue || (value.HasValue && value.Value != status.Value)) EntityState = EntityState.Modified;
				}
				status = value; 
			}
			
		}
		
		
		protected string _Categoryname 
		{
			get 
			{
				return  categoryname; 
			}
			set 
			{
				if (EntityState == EntityState.Unchanged)
				{
					if (value != categoryname) EntityState = EntityState.Modified;
				}
				categoryname = value; 
			}
			
		}
		#endregion
		
		#region Properties
		
		/// <summary>
		/// Casts the base class's table metadata. NewEntity and NewPartialEntity accept any
		/// IDbTable, and this cast needs it to be an AlphabeticalListOfProductsMeta, otherwise it
		/// throws InvalidCastException.
		/// </summary>
		public AlphabeticalListOfProductsMeta Table
		{
			get { return (AlphabeticalListOfProductsMeta) _Table; }
		}
		
		public virtual int Productid
		{
			get 
			{
				// An unset id either throws NoNullAllowedException or reads as 0, depending on
				// NullCheckEnabled. The parameterless and culture constructors turn the check off,
				// so for those entities an unset id and id 0 look the same to callers.
				if (!_Productid.HasValue) 
				{ 
					if (NullCheckEnabled) throw new System.Data.NoNullAllowedException("AlphabeticalListOfProductsEntity.get_Productid: Productid is not set yet."); 
					else return 0; 
				}
				else return _Productid.Value; 
				
			}
			set 
			{
				// An int assigned here always arrives as a set nullable, so this property can't
				// clear the id back to null; only loads and the factories can.
				_Productid = value; 
				
			}
		}
		
		public virtual string Productname
		{
			get 
			{
				return _Productname; 
				
			}
			set 
			{
				_Productname = value; 
				
			}
		}
		
		public virtual System.Nullable<int> Supplierid
		{
			get 
			{
				return _Supplierid; 
				
			}
			set 
			{
				_Supplierid = value; 
				
			}
		}
		
		public virtual System.Nullable<int> Categoryid
		{
			get 
			{
				return _Categoryid; 
				
			}
			set 
			{
				_Categoryid = value; 
				
			}
		}
		
		public virtual string Quantityperunit
		{
			get 
			{
				return _Quantityperunit; 
				
			}
			set 
			{
				_Quantityperunit = value; 
				
			}
		}
		
		public virtual System.Nullable<decimal> Unitprice
		{
			get 
			{
				return _Unitprice; 
				
			}
			set 
			{
				_Unitprice = value; 
				
			}
		}
		
		public virtual System.Nullable<int> Unitsinstock
		{
			get 
			{
				return _Unitsinstock; 
				
			}
			set 
			{
				_Unitsinstock = value; 
				
			}
		}
		
		public virtual System.Nullable<int> Unitsonorder
		{
			get 
			{
				return _Unitsonorder; 
				
			}
			set 
			{
				_Unitsonorder = value; 
				
			}
		}
		
		public virtual System.Nullable<int> Reorderlevel
		{
			get 
			{
				return _Reorderlevel; 
				
			}
			set 
			{
				_Reorderlevel = value; 
				
			}
		}
		
		public virtual short Discontinued
		{
			get 
			{
				// Same rule as Productid: an unset value reads as 0, or throws when
				// NullCheckEnabled is on.
				if (!_Discontinued.HasValue) 
				{ 
					if (NullCheckEnabled) throw new System.Data.NoNullAllowedException("AlphabeticalListOfProductsEntity.get_Discontinued: Discontinued is not set yet."); 
					else return 0; 
				}
				else return _Discontinued.Value; 
				
			}
			set 
			{
				_Discontinued = value; 
				
			}
		}
		
		public virtual short Status
		{
			get 
			{
				// Same rule as Productid and Discontinued.
				if (!_Status.HasValue) 
				{ 
					if (NullCheckEnabled) throw new System.Data.NoNullAllowedException("AlphabeticalListOfProductsEntity.get_Status: Status is not set yet."); 
					else return 0; 
				}
				else return _Status.Value; 
				
			}
			set 
			{
				_Status = value; 
				
			}
		}
		
		public virtual string Categoryname
		{
			get 
			{
				return _Categoryname; 
				
			}
			set 
			{
				_Categoryname = value; 
				
			}
		}
		#endregion
		
		#region Constructors
		
		/// <summary>
		/// Handed to the base by the private value constructor, together with the table and the
		/// given state.
		/// </summary>
		private static readonly Type DbTableClass = typeof(AlphabeticalListOfProductsMeta);
		
		/// <summary>
		/// Each entity made this way gets its own new metadata instance, and null checks on reads
		/// start disabled.
		/// </summary>
		public AlphabeticalListOfProductsEntity() : base(new AlphabeticalListOfProductsMeta())
		{
			NullCheckEnabled = false;
		}
		
		public AlphabeticalListOfProductsEntity(CultureInfo messageSourceCulture) : this()
		{
			// A null culture leaves the MessageSource culture as it was.
			if (messageSourceCulture != null) MessageSource.CurrentCulture = messageSourceCulture;
		}
		
		/// <summary>
		/// Reuses the metadata object passed in instead of creating a new one.
		/// </summary>
		protected internal AlphabeticalListOfProductsEntity(AlphabeticalListOfProductsMeta dbTable) : base(dbTable)
		{
		}
		
		/// <summary>Creates a new entity of this type and initializes its data properties with values from the DataRow specified. The created entity does not enter any data context, but the new instance can be merged to a data context later on.</summary>
		protected internal AlphabeticalListOfProductsEntity(DataRow row) : base(new AlphabeticalListOfProductsMeta())
		{
			// Loading goes through the tracking setters and then takes over the row's Unchanged
			// state, as FromDataRow does.
			FromDataRow(row);
		}
		
		/// <summary>Creates a new entity of this type and initializes its data properties with values from the DataRow specified. The created entity does not enter any data context, but the new instance can be merged to a data context later on.</summary>
		protected internal AlphabeticalListOfProductsEntity(AlphabeticalListOfProductsMeta dbTable, DataRow row) : base(dbTable)
		{
			FromDataRow(row);
		}
		
		/// <summary>Copy constructor. Creates a clone of the existing entity.</summary>
		protected internal AlphabeticalListOfProductsEntity(AlphabeticalListOfProductsEntity existing) : base(existing.Table)
		{
			// The clone is built over the same table metadata object as the original rather than a
			// new one.
			FromExistingEntity(existing);
		}
		
		private AlphabeticalListOfProductsEntity(IDbTable table, EntityState entityState, 
			System.Nullable<int> productid, string productname, System.Nullable<int> supplierid, System.Nullable<int> categoryid, string quantityperunit, System.Nullable<decimal> unitprice, System.Nullable<int> unitsinstock, 
			System.Nullable<int> unitsonorder, System.Nullable<int> reorderlevel, System.Nullable<short> discontinued, System.Nullable<short> status, string categoryname) : base(table, DbTableClass, entityState)
		{
			// Fields are assigned directly, bypassing the setters, so the EntityState passed in
			// stays exactly as given and no change test runs.
			this.productid = productid;
			this.productname = productname;
			this.supplierid = supplierid;
			this.categoryid = categoryid;
			this.quantityperunit = quantityperunit;
			this.unitprice = unitprice;
			this.unitsinstock = unitsinstock;
			this.unitsonorder = unitsonorder;
			this.reorderlevel = reorderlevel;
			this.discontinued = discontinued;
			this.status = status;
			this.categoryname = categoryname;
		}
		#endregion

		#region Public methods

		public override object[] GetPrimaryKeyValue()
		{
		
			// No key columns are reported; callers get null rather than an array.
			return null;
		
		}

		/// <summary>Initializes this entity with the values from the DataRow specified. Any unsaved changes in this entity are replaced.</summary>
		/// <param name="row">The row to be used for initializing this entity.</param>
		public override void FromDataRow(DataRow row)
		{
			// Each column is looked up by the metadata property name. DBNull becomes null, and
			// other values go through Convert, which throws on text that doesn't parse as a
			// number.
			object v = AdoNetUtil.TryGetColumnValue(row, Table.Productid.PropertyName); _Productid = (v == DBNull.Value ? (System.Nullable<int>) null : Convert.ToInt32(v));
			v = AdoNetUtil.TryGetColumnValue(row, Table.Productname.PropertyName); _Productname = (v == DBNull.Value ? null : Convert.ToString(v));
			v = AdoNetUtil.TryGetColumnValue(row, Table.Supplierid.PropertyName); _Supplierid = (v == DBNull.Value ? (System.Nullable<int>) null : Convert.ToInt32(v));
			v = AdoNetUtil.TryGetColumnValue(row, Table.Categoryid.PropertyName); _Categoryid = (v == DBNull.Value ? (System.Nullable<int>) null : Convert.ToInt32(v));
			v = AdoNetUtil.TryGetColumnValue(row, Table.Quantityperunit.PropertyName); _Quantityperunit = (v == DBNull.Value ? null : Convert.ToString(v));
			v = AdoNetUtil.TryGetColumnValue(row, Table.Unitprice.PropertyName); _Unitprice = (v == DBNull.Value ? (decimal?) null : Convert.ToDecimal(v));
			v = AdoNetUtil.TryGetColumnValue(row, Table.Unitsinstock.PropertyName); _Unitsinstock = (v == DBNull.Value ? (System.Nullable<int>) null : Convert.ToInt32(v));
			v = AdoNetUtil.TryGetColumnValue(row, Table.Unitsonorder.PropertyName); _Unitsonorder = (v == DBNull.Value ? (System.Nullable<int>) null : Convert.ToInt32(v));
			v = AdoNetUtil.TryGetColumnValue(row, Table.Reorderlevel.PropertyName); _Reorderlevel = (v == DBNull.Value ? (System.Nullable<int>) null : Convert.ToInt32(v));
			// Convert.ToInt16 throws OverflowException outside the short range, so for example a
			// column value of 40000 stops the load at this field, after the earlier fields have
			// already been assigned.
			v = AdoNetUtil.TryGetColumnValue(row, Table.Discontinued.PropertyName); _Discontinued = (v == DBNull.Value ? (System.Nullable<short>) null : Convert.ToInt16(v));
			v = AdoNetUtil.TryGetColumnValue(row, Table.Status.PropertyName); _Status = (v == DBNull.Value ? (System.Nullable<short>) null : Convert.ToInt16(v));
			v = AdoNetUtil.TryGetColumnValue(row, Table.Categoryname.PropertyName); _Categoryname = (v == DBNull.Value ? null : Convert.ToString(v));
			// The setters may have flipped an Unchanged entity to Modified while loading. Only an
			// unchanged source row resets the state; otherwise the state left by the setters
			// stands. Example: an Unchanged entity loaded from an Added row whose name differs
			// ends up Modified.
			bool isUnchanged = row.RowState == DataRowState.Unchanged; if (isUnchanged) EntityState = EntityState.Unchanged;
		}

		/// <summary>Initializes this entity with the values from the DataRow specified. Any unsaved changes in this entity are replaced.</summary>
		/// <param name="row">The row to be used for initializing this entity.</param>
		/// <param name="fieldMetaData">A IDbTable which defines fields in the row specified. The method looks up the respective source fields in the row specified by property name.</param>
		public override void FromDataRow(DataRow row, IDbTable fieldMetaData)
		{
			// Unlike the single-argument overload, columns are resolved through the supplied
			// metadata. A row laid out for another table can therefore be read as long as its
			// property names match.
			object v;
			IDbColumn source;
			// for each field: get a IDbColumn by property name, get row field value, and initialize the value.
			// if no field is found in fieldMetaData for a property (column is missing), the property is set to null.
			// if field value is DBNull, property is initialized with null.
			source = fieldMetaData.Columns.GetByPropertyName(Table.Productid.PropertyName); v = source == null? DBNull.Value: AdoNetUtil.GetColumnValue(row, source); _Productid = (v == DBNull.Value? (System.Nullable<int>) null: Convert.ToInt32(v));
			source = fieldMetaData.Columns.GetByPropertyName(Table.Productname.PropertyName); v = source == null? DBNull.Value: AdoNetUtil.GetColumnValue(row, source); _Productname = (v == DBNull.Value? null: Convert.ToString(v));
			source = fieldMetaData.Columns.GetByPropertyName(Table.Supplierid.PropertyName); v = source == null? DBNull.Value: AdoNetUtil.GetColumnValue(row, source); _Supplierid = (v == DBNull.Value? (System.Nullable<int>) null: Convert.ToInt32(v));
			source = fieldMetaData.Columns.GetByPropertyName(Table.Categoryid.PropertyName); v = source == null? DBNull.Value: AdoNetUtil.GetColumnValue(row, source); _Categoryid = (v == DBNull.Value? (System.Nullable<int>) null: Convert.ToInt32(v));
			source = fieldMetaData.Columns.GetByPropertyName(Table.Quantityperunit.PropertyName); v = source == null? DBNull.Value: AdoNetUtil.GetColumnValue(row, source); _Quantityperunit = (v == DBNull.Value? null: Convert.ToString(v));
			source = fieldMetaData.Columns.GetByPropertyName(Table.Unitprice.PropertyName); v = source == null? DBNull.Value: AdoNetUtil.GetColumnValue(row, source); _Unitprice = (v == DBNull.Value? (decimal?) null: Convert.ToDecimal(v));
			source = fieldMetaData.Columns.GetByPropertyName(Table.Unitsinstock.PropertyName); v = source == null? DBNull.Value: AdoNetUtil.GetColumnValue(row, source); _Unitsinstock = (v == DBNull.Value? (System.Nullable<int>) null: Convert.ToInt32(v));
			source = fieldMetaData.Columns.GetByPropertyName(Table.Unitsonorder.PropertyName); v = source == null? DBNull.Value: AdoNetUtil.GetColumnValue(row, source); _Unitsonorder = (v == DBNull.Value? (System.Nullable<int>) null: Convert.ToInt32(v));
			source = fieldMetaData.Columns.GetByPropertyName(Table.Reorderlevel.PropertyName); v = source == null? DBNull.Value: AdoNetUtil.GetColumnValue(row, source); _Reorderlevel = (v == DBNull.Value? (System.Nullable<int>) null: Convert.ToInt32(v));
			source = fieldMetaData.Columns.GetByPropertyName(Table.Discontinued.PropertyName); v = source == null? DBNull.Value: AdoNetUtil.GetColumnValue(row, source); _Discontinued = (v == DBNull.Value? (System.Nullable<short>) null: Convert.ToInt16(v));
			source = fieldMetaData.Columns.GetByPropertyName(Table.Status.PropertyName); v = source == null? DBNull.Value: AdoNetUtil.GetColumnValue(row, source); _Status = (v == DBNull.Value? (System.Nullable<short>) null: Convert.ToInt16(v));
			source = fieldMetaData.Columns.GetByPropertyName(Table.Categoryname.PropertyName); v = source == null? DBNull.Value: AdoNetUtil.GetColumnValue(row, source); _Categoryname = (v == DBNull.Value? null: Convert.ToString(v));
			// initialize EntityState
			bool isUnchanged = row.RowState == DataRowState.Unchanged; if (isUnchanged) EntityState = EntityState.Unchanged;
		}
		#endregion

		/// <summary>Creates a new entity of the AlphabeticalListOfProductsEntity type and initializes its persistent properties with values from the DataRow specified. The new entity can be later merged to a data context.</summary>
		public static explicit operator AlphabeticalListOfProductsEntity(DataRow row)
		{
			// Explicit cast syntax such as (AlphabeticalListOfProductsEntity)row builds a detached
			// entity through the DataRow constructor.
			return new AlphabeticalListOfProductsEntity(row);
		}

		/// <summary>Returns values of the entity as an array of objects.</summary>
		public override object[] ToObjectArray()
		{
			// The slot order is fixed: 0 id, 1 name, 2 supplier, 3 category, 4 quantity, 5 price,
			// 6 stock, 7 on order, 8 reorder level, 9 discontinued, 10 status, 11 category name.
			// FromObjectArray and both factories read the same positions.
			object[] values = new object[12];
			values[0] = _Productid.HasValue? (System.Object) _Productid.Value: null;
			values[1] = _Productname == null? (System.Object) null: _Productname;
			values[2] = _Supplierid.HasValue? (System.Object) _Supplierid.Value: null;
			values[3] = _Categoryid.HasValue? (System.Object) _Categoryid.Value: null;
			values[4] = _Quantityperunit == null? (System.Object) null: _Quantityperunit;
			// Boxing a decimal? yields either a boxed decimal or null, so this slot holds the same
			// kinds of values as the other slots.
			values[5] = _Unitprice.HasValue? (decimal?) _Unitprice.Value: (decimal?) null;
			values[6] = _Unitsinstock.HasValue? (System.Object) _Unitsinstock.Value: null;
			values[7] = _Unitsonorder.HasValue? (System.Object) _Unitsonorder.Value: null;
			values[8] = _Reorderlevel.HasValue? (System.Object) _Reorderlevel.Value: null;
			values[9] = _Discontinued.HasValue? (System.Object) _Discontinued.Value: null;
			values[10] = _Status.HasValue? (System.Object) _Status.Value: null;
			values[11] = _Categoryname == null? (System.Object) null: _Categoryname;
			return values;
		}

		/// <summary>Initializes properties of this entity with values from the array specified.</summary>
		public override void FromObjectArray(object[] entityValues)
		{
			// Needs at least 12 entries in ToObjectArray's order. Null maps to null; any other
			// value, DBNull included, goes through Convert, and DBNull throws InvalidCastException
			// in the numeric slots. The state is not reset afterwards, so an Unchanged entity
			// given different values ends up Modified.
			_Productid = entityValues[0] == null? (System.Nullable<int>) null: Convert.ToInt32(entityValues[0]);
			_Productname = entityValues[1] == null? null: Convert.ToString(entityValues[1]);
			_Supplierid = entityValues[2] == null? (System.Nullable<int>) null: Convert.ToInt32(entityValues[2]);
			_Categoryid = entityValues[3] == null? (System.Nullable<int>) null: Convert.ToInt32(entityValues[3]);
			_Quantityperunit = entityValues[4] == null? null: Convert.ToString(entityValues[4]);
			_Unitprice = entityValues[5] == null? (decimal?) null: Convert.ToDecimal(entityValues[5]);
			_Unitsinstock = entityValues[6] == null? (System.Nullable<int>) null: Convert.ToInt32(entityValues[6]);
			_Unitsonorder = entityValues[7] == null? (System.Nullable<int>) null: Convert.ToInt32(entityValues[7]);
			_Reorderlevel = entityValues[8] == null? (System.Nullable<int>) null: Convert.ToInt32(entityValues[8]);
			_Discontinued = entityValues[9] == null? (System.Nullable<short>) null: Convert.ToInt16(entityValues[9]);
			_Status = entityValues[10] == null? (System.Nullable<short>) null: Convert.ToInt16(entityValues[10]);
			_Categoryname = entityValues[11] == null? null: Convert.ToString(entityValues[11]);
		}

		#region Foreign keys
		public override IEntity GetParent(DbRelation foreignKey)
		{
			// Every call throws, whatever relation is passed; SetParent below behaves the same
			// way.
			throw new Exception("No foreign keys are defined in the AlphabeticalListOfProductsMeta class.");
		}


		public override void SetParent(DbRelation foreignKey, IEntity entity)
		{
			throw new Exception("No foreign keys are defined in the AlphabeticalListOfProductsMeta class.");
		}
		#endregion

		/// <summary>Creates a new instance of the AlphabeticalListOfProductsEntity class which belongs to the table specified. The associated EntityState is initialized with the state specified. The properties are initialized with the values specified in the array.</summary>
		public static AlphabeticalListOfProductsEntity NewEntity(IDbTable table, EntityState entityState, object[] values)
		{
			// Slots 0, 9 and 10 are unboxed directly, so they must hold a boxed int, short and
			// short, never null or DBNull. Slots 1 and 11 are cast to string as they are, slot 4
			// passes through ReplaceDbNull, and the nullable slots go through TypeUtil.CastTo.
			return new AlphabeticalListOfProductsEntity(table, entityState, (System.Int32) values[0], (System.String) values[1], (System.Nullable<int>) TypeUtil.CastTo<int>(values[2]), (System.Nullable<int>) TypeUtil.CastTo<int>(values[3]), (System.String) TypeUtil.ReplaceDbNull(values[4]), (System.Nullable<decimal>) TypeUtil.CastTo<decimal>(values[5]), (System.Nullable<int>) TypeUtil.CastTo<int>(values[6]), (System.Nullable<int>) TypeUtil.CastTo<int>(values[7]), (System.Nullable<int>) TypeUtil.CastTo<int>(values[8]), (System.Int16) values[9], (System.Int16) values[10], (System.String) values[11]);
		}

		/// <summary>Creates a new instance of the AlphabeticalListOfProductsEntity class which belongs to the table specified. The associated EntityState is initialized with the state specified. The properties are initialized with the values specified in the array.</summary>
		public static AlphabeticalListOfProductsEntity NewPartialEntity(IDbTable table, EntityState entityState, object[] values)
		{
			// Unlike NewEntity, every slot goes through TypeUtil.CastTo or ReplaceDbNull, and the
			// id, discontinued and status fields are built as nullable. Those three fields may
			// therefore end up unset here.
			return new AlphabeticalListOfProductsEntity(table, entityState, (System.Nullable<int>) TypeUtil.CastTo<int>(values[0]), (System.String) TypeUtil.ReplaceDbNull(values[1]), (System.Nullable<int>) TypeUtil.CastTo<int>(values[2]), (System.Nullable<int>) TypeUtil.CastTo<int>(values[3]), (System.String) TypeUtil.ReplaceDbNull(values[4]), (System.Nullable<decimal>) TypeUtil.CastTo<decimal>(values[5]), (System.Nullable<int>) TypeUtil.CastTo<int>(values[6]), (System.Nullable<int>) TypeUtil.CastTo<int>(values[7]), (System.Nullable<int>) TypeUtil.CastTo<int>(values[8]), (System.Nullable<short>) TypeUtil.CastTo<short>(values[9]), (System.Nullable<short>) TypeUtil.CastTo<short>(values[10]), (System.String) TypeUtil.ReplaceDbNull(values[11]));
		}

		#region Type-specific overrides
		/// <summary>
		/// Message text for this type comes from Catalog's initializer.
		/// </summary>
		protected override TextSourceInitializer EnsureMessageSource { get { return Catalog.GetTextSourceInitializer(); } }
		#endregion

		#region Descriptor

		/// <summary>Gets the descriptor of this data object type.</summary>
		public override IDataObjectDescriptor GetDataObjectDescriptor() { return AlphabeticalListOfProductsEntityDescriptor.Instance; }

		#endregion

		public override BusinessRuleCollection Validate(ValidationLevel level)
		{
			// Runs the shared field-constraint check for this entity with the given flag value,
			// then keeps only the rules that failed.
			BusinessRuleCollection rules = OrmUtil.CheckFieldConstraints<AlphabeticalListOfProductsEntity>(this, (OrmUtil.CheckFieldConstraintsFlags)2);
			BusinessRuleCollection brokenRules = rules.GetBrokenRules();
			return brokenRules;
		}

		#region Security

		public override void SetModifiedBy(IActor actionInitiator)
		{
			// Only the base behaviour applies; no extra role association is set for this type.
			base.SetModifiedBy(actionInitiator);
			// No additional roleAssociate set.
		}
		#endregion

	}

	#region Descriptor

	/// <summary>
	/// Every instance wraps the same static Instance, so all of them report identical settings.
	/// </summary>
	public sealed class AlphabeticalListOfProductsEntityDescriptor : DataObjectDescriptorWrapper
	{
		public static readonly IDataObjectDescriptor Instance;

		static AlphabeticalListOfProductsEntityDescriptor()
		{
			// Built once by the static constructor. Productname is the default display property,
			// and no ordering, status, audit, ownership or subtype properties, change-tracking
			// names or field permissions are defined.
			Instance = new DataObjectDescriptor()
			{
				DefaultPropertyName = "Productname",
				OrderByPropertyName = null,
				StatusPropertyName = null,
				CreatedByPropertyName = null,
				CreatedOnPropertyName = null,
				UpdatedByPropertyName = null,
				UpdatedOnPropertyName = null,
				ChangeTrackingPropertyNames = new string[] {},
				OwnerIdPropertyName = null,
				UnitIdPropertyName = null,
				TeamIdPropertyName = null,
				OrganizationIdPropertyName = null,
				SubtypeIdPropertyName = null,
				FieldPermissions = new FieldPermissionSet[] {},
			};
		}

		public AlphabeticalListOfProductsEntityDescriptor() : base(Instance)
		{
		}
	}

	#endregion
}
