using System;
using System.Data;
using System.Globalization;
using System.Configuration;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
namespace Northwind.ORM
{
	/// <summary>
	/// Business entity class for accessing and manipulating data stored in the Orders table.
	/// Encapsulates values of entity's property fields.
	/// </summary>
	[System.Serializable]
	public class OrdersEntity : DataObjectBase
	{
		/// <summary>
		/// Metadata type handed to the base class by the preload constructor. The other
		/// constructors pass an OrdersMeta instance instead.
		/// </summary>
		private static readonly Type DbTableClass = typeof(OrdersMeta);

		private int? orderid;
		private int? employeeid;
		private DateTime? orderdate;
		private DateTime? requireddate;
		private DateTime? shippeddate;
		private int? shipvia;
		private decimal? freight;
		private string shipname;
		private string shipaddress;
		private string shipcity;
		private string shipregion;
		private string shippostalcode;
		private string shipcountry;
		private short? status;
		private int? customersid;
		private int? userid;
		private int? businessunitid;
		private int? teamid;
		private string createdby;
		private DateTime? createdon;
		private string updatedby;
		private DateTime? updatedon;

		// fields representing parent entities
		private CustomersEntity customersParent;
		private EmployeesEntity employeesParent;
		private ShippersEntity shippersParent;

		/// <summary>
		/// Property that gets/sets value of the <see cref="Orderid"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected int? _Orderid
		{
			get { return orderid; }
			set
			{
				// Only Unchanged moves to Changed. An entity that is New or already Changed keeps
				// its state. Nullable Equals treats two nulls as equal, so setting null over null
				// does not mark the entity.
				if (this.EntityState == EntityState.Unchanged && !value.Equals(orderid))
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				orderid = value;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Orderdate"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected DateTime? _Orderdate
		{
			get { return orderdate; }
			set
			{
				if (this.EntityState == EntityState.Unchanged && !value.Equals(orderdate))
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				orderdate = value;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Requireddate"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected DateTime? _Requireddate
		{
			get { return requireddate; }
			set
			{
				if (this.EntityState == EntityState.Unchanged && !value.Equals(requireddate))
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				requireddate = value;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Shippeddate"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected DateTime? _Shippeddate
		{
			get { return shippeddate; }
			set
			{
				if (this.EntityState == EntityState.Unchanged && !value.Equals(shippeddate))
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				shippeddate = value;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Freight"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected decimal? _Freight
		{
			get { return freight; }
			set
			{
				if (this.EntityState == EntityState.Unchanged && !value.Equals(freight))
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				freight = value;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Shipname"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected string _Shipname
		{
			get { return shipname; }
			set
			{
				// Object.Equals is used because the value may be null. Calling value.Equals on a
				// null string would throw.
				if (this.EntityState == EntityState.Unchanged && !Object.Equals(value, shipname))
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				shipname = value;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Shipaddress"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected string _Shipaddress
		{
			get { return shipaddress; }
			set
			{
				if (this.EntityState == EntityState.Unchanged && !Object.Equals(value, shipaddress))
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				shipaddress = value;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Shipcity"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected string _Shipcity
		{
			get { return shipcity; }
			set
			{
				if (this.EntityState == EntityState.Unchanged && !Object.Equals(value, shipcity))
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				shipcity = value;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Shipregion"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected string _Shipregion
		{
			get { return shipregion; }
			set
			{
				if (this.EntityState == EntityState.Unchanged && !Object.Equals(value, shipregion))
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				shipregion = value;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Shippostalcode"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected string _Shippostalcode
		{
			get { return shippostalcode; }
			set
			{
				if (this.EntityState == EntityState.Unchanged && !Object.Equals(value, shippostalcode))
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				shippostalcode = value;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Shipcountry"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected string _Shipcountry
		{
			get { return shipcountry; }
			set
			{
				if (this.EntityState == EntityState.Unchanged && !Object.Equals(value, shipcountry))
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				shipcountry = value;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Status"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected short? _Status
		{
			get { return status; }
			set
			{
				if (this.EntityState == EntityState.Unchanged && !value.Equals(status))
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				status = value;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Employeeid"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected int? _Employeeid
		{
			get { return employeeid; }
			set
			{
				// Assigning the same key returns early. The loaded parent stays attached and the
				// state is left alone, so repeated loads do not drop the parent.
				if (value.Equals(_Employeeid))
				{
					return;
				}
				// Unlike the plain fields, this check runs only after equality is ruled out. The
				// parent reset below then runs only for a real change.
				if (this.EntityState == EntityState.Unchanged)
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				// Any new key value orphans the cached parent. It is cleared so GetParent never
				// returns an entity whose key differs from employeeid.
				employeeid = value;
				// ensure setting the parent to null
				employeesParent = null;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Shipvia"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected int? _Shipvia
		{
			get { return shipvia; }
			set
			{
				// Same rule as _Employeeid. An equal value keeps shippersParent, and any other
				// value clears it.
				if (value.Equals(_Shipvia))
				{
					return;
				}
				if (this.EntityState == EntityState.Unchanged)
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				shipvia = value;
				// ensure setting the parent to null
				shippersParent = null;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Customersid"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected int? _Customersid
		{
			get { return customersid; }
			set
			{
				// Same rule as _Employeeid. An equal value keeps customersParent, and any other
				// value clears it.
				if (value.Equals(_Customersid))
				{
					return;
				}
				if (this.EntityState == EntityState.Unchanged)
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				customersid = value;
				// ensure setting the parent to null
				customersParent = null;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Userid"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected int? _Userid
		{
			get { return userid; }
			set
			{
				if (this.EntityState == EntityState.Unchanged && !value.Equals(userid))
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				userid = value;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Businessunitid"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected int? _Businessunitid
		{
			get { return businessunitid; }
			set
			{
				if (this.EntityState == EntityState.Unchanged && !value.Equals(businessunitid))
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				businessunitid = value;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Teamid"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected int? _Teamid
		{
			get { return teamid; }
			set
			{
				if (this.EntityState == EntityState.Unchanged && !value.Equals(teamid))
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				teamid = value;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Createdby"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected string _Createdby
		{
			get { return createdby; }
			set
			{
				if (this.EntityState == EntityState.Unchanged && !Object.Equals(value, createdby))
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				createdby = value;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Createdon"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected DateTime? _Createdon
		{
			get { return createdon; }
			set
			{
				if (this.EntityState == EntityState.Unchanged && !value.Equals(createdon))
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				createdon = value;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Updatedby"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected string _Updatedby
		{
			get { return updatedby; }
			set
			{
				if (this.EntityState == EntityState.Unchanged && !Object.Equals(value, updatedby))
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				updatedby = value;
			}
		}

		/// <summary>
		/// Property that gets/sets value of the <see cref="Updatedon"/> field.
		/// Provides direct access to the underlying field value without raising change events.
		/// </summary>
		protected DateTime? _Updatedon
		{
			get { return updatedon; }
			set
			{
				if (this.EntityState == EntityState.Unchanged && !value.Equals(updatedon))
				{
					// set state to Changed
					this.EntityState = EntityState.Changed;
				}
				updatedon = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OrdersEntity"/> class.
		/// Default constructor.
		/// </summary>
		public OrdersEntity() : base(new OrdersMeta())
		{
			// by default, disable null checks in properties
			this.NullCheckEnabled = false;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OrdersEntity"/> class.
		/// </summary>
		/// <param name="messageSourceCulture">Specifies the current culture and message resources to be used in string formatting by the message source.</param>
		public OrdersEntity(CultureInfo messageSourceCulture) : this()
		{
			// A null culture leaves the message source's current culture as it is.
			if (messageSourceCulture != null) MessageSource.CurrentCulture = messageSourceCulture;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="OrdersEntity"/> class using a custom <see cref=" IDbTable"/> implementation.
		/// Meant to be called only from derived classes.
		/// </summary>
		/// <param name="dbTable">Metadata defining the table to which this entity belongs.</param>
		protected internal OrdersEntity(OrdersMeta dbTable) : base(dbTable)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="OrdersEntity"/> class.
		/// Key fields constructor.
		/// Entity key is formed by fields that provide unique identification of the entity in its entity set.
		/// </summary>
		/// <param name="messageSourceCulture">Specifies the current culture and message resources to be used in string formatting by the message source.</param>
		/// <param name="orderid">Value of the 'Orderid' field.</param>
		public OrdersEntity(CultureInfo messageSourceCulture, int @orderid) : this()
		{
			// This goes through the tracking setter, so the entity can be marked Changed if its
			// state is already Unchanged.
			_Orderid = @orderid;
			if (messageSourceCulture != null) MessageSource.CurrentCulture = messageSourceCulture;
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="OrdersEntity"/> class using a custom <see cref=" IDbTable"/> implementation.
		/// Key fields constructor.
		/// Entity key is formed by fields that provide unique identification of the entity in its entity set.
		/// Meant to be called only from derived classes.
		/// </summary>
		/// <param name="dbTable">Metadata defining the table to which this entity belongs.</param>
		/// <param name="orderid">Value of the 'Orderid' field.</param>
		protected internal OrdersEntity(OrdersMeta dbTable, int @orderid) : base(dbTable)
		{
			_Orderid = @orderid;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OrdersEntity"/> class from System.Data.DataRow.
		/// </summary>
		protected internal OrdersEntity(DataRow row) : base(new OrdersMeta())
		{
			FromDataRow(row);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OrdersEntity"/> class from System.Data.DataRow.
		/// Meant to be called only from derived classes.
		/// </summary>
		/// <param name="dbTable">Metadata defining the table to which this entity belongs.</param>
		/// <param name="row">DataRow from which to copy data.</param>
		protected internal OrdersEntity(OrdersMeta dbTable, DataRow row) : base(dbTable)
		{
			FromDataRow(row);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="OrdersEntity"/> class
		/// as a copy of an existing <see cref="OrdersEntity"/>.
		/// Meant to be called only from derived classes to make casts to/from types derived from <see cref="OrdersEntity"/>.
		/// </summary>
		/// <param name="existing">Existing <see cref="OrdersEntity"/> from which to copy data.</param>
		protected internal OrdersEntity(OrdersEntity existing) : base(existing.Table)
		{
			// The copy shares the existing entity's metadata instance rather than creating a new
			// OrdersMeta.
			this.FromExistingEntity(existing);
		}

		/// <summary>
		/// Preload constructor. It writes the backing fields directly, bypassing the setters. As a
		/// result no state change happens here and all three parent references stay null. The
		/// entity state comes only from the entityState argument.
		/// </summary>
		private OrdersEntity
		(
			IDbTable table,
			EntityState entityState,
			int? orderid,
			int? employeeid,
			DateTime? orderdate,
			DateTime? requireddate,
			DateTime? shippeddate,
			int? shipvia,
			decimal? freight,
			string shipname,
			string shipaddress,
			string shipcity,
			string shipregion,
			string shippostalcode,
			string shipcountry,
			short? status,
			int? customersid,
			int? userid,
			int? businessunitid,
			int? teamid,
			string createdby,
			DateTime? createdon,
			string updatedby,
			DateTime? updatedon
		)
			: base(table, DbTableClass, entityState)
		{
			// preload parameter constructor with known values
			this.orderid = orderid;
			this.employeeid = employeeid;
			this.orderdate = orderdate;
			this.requireddate = requireddate;
			this.shippeddate = shippeddate;
			this.shipvia = shipvia;
			this.freight = freight;
			this.shipname = shipname;
			this.shipaddress = shipaddress;
			this.shipcity = shipcity;
			this.shipregion = shipregion;
			this.shippostalcode = shippostalcode;
			this.shipcountry = shipcountry;
			this.status = status;
			this.customersid = customersid;
			this.userid = userid;
			this.businessunitid = businessunitid;
			this.teamid = teamid;
			this.createdby = createdby;
			this.createdon = createdon;
			this.updatedby = updatedby;
			this.updatedon = updatedon;
		}


		/// <summary>
		/// Returns primary key fields in an array.
		/// Primary key fields provide unique identification of the entity within its entity set.
		/// </summary>
		/// <returns>An array of objects containing primary key fields, or null if the key is not set.</returns>
		public override Object[] GetPrimaryKeyValue()
		{
			// A null return means "no key yet", for example a new order before the database
			// assigns Orderid. It is not an empty array.
			if (_Orderid == null)
			{
				// field does not have value set
				return null;
			}
			else
			{
				return new Object[] {_Orderid.Value};
			}
		}

		/// <summary>
		/// Loads entity from a System.Data.DataRow.
		/// </summary>
		/// <param name="row">System.Data.DataRow from which to populate entity fields.</param>
		public override void FromDataRow(DataRow row)
		{
			// Each assignment goes through a tracking setter, so loading can flip an Unchanged
			// entity to Changed. The state is corrected only at the end of this method. A column
			// missing from the row is read through TryGetColumnValue, and a DBNull there becomes
			// null.
			object val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Orderid.PropertyName);
			_Orderid = val == DBNull.Value ? default(int?) : Convert.ToInt32(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Employeeid.PropertyName);
			// When the loaded key equals the current one, the cached employee parent is kept. A
			// different key clears it.
			_Employeeid = val == DBNull.Value ? default(int?) : Convert.ToInt32(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Orderdate.PropertyName);
			_Orderdate = val == DBNull.Value ? default(DateTime?) : Convert.ToDateTime(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Requireddate.PropertyName);
			_Requireddate = val == DBNull.Value ? default(DateTime?) : Convert.ToDateTime(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Shippeddate.PropertyName);
			_Shippeddate = val == DBNull.Value ? default(DateTime?) : Convert.ToDateTime(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Shipvia.PropertyName);
			_Shipvia = val == DBNull.Value ? default(int?) : Convert.ToInt32(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Freight.PropertyName);
			_Freight = val == DBNull.Value ? default(decimal?) : Convert.ToDecimal(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Shipname.PropertyName);
			_Shipname = val == DBNull.Value ? null : Convert.ToString(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Shipaddress.PropertyName);
			_Shipaddress = val == DBNull.Value ? null : Convert.ToString(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Shipcity.PropertyName);
			_Shipcity = val == DBNull.Value ? null : Convert.ToString(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Shipregion.PropertyName);
			_Shipregion = val == DBNull.Value ? null : Convert.ToString(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Shippostalcode.PropertyName);
			_Shippostalcode = val == DBNull.Value ? null : Convert.ToString(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Shipcountry.PropertyName);
			_Shipcountry = val == DBNull.Value ? null : Convert.ToString(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Status.PropertyName);
			_Status = val == DBNull.Value ? default(short?) : Convert.ToInt16(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Customersid.PropertyName);
			_Customersid = val == DBNull.Value ? default(int?) : Convert.ToInt32(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Userid.PropertyName);
			_Userid = val == DBNull.Value ? default(int?) : Convert.ToInt32(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Businessunitid.PropertyName);
			_Businessunitid = val == DBNull.Value ? default(int?) : Convert.ToInt32(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Teamid.PropertyName);
			_Teamid = val == DBNull.Value ? default(int?) : Convert.ToInt32(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Createdby.PropertyName);
			_Createdby = val == DBNull.Value ? null : Convert.ToString(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Createdon.PropertyName);
			_Createdon = val == DBNull.Value ? default(DateTime?) : Convert.ToDateTime(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Updatedby.PropertyName);
			_Updatedby = val == DBNull.Value ? null : Convert.ToString(val);
			val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Updatedon.PropertyName);
			_Updatedon = val == DBNull.Value ? default(DateTime?) : Convert.ToDateTime(val);
			// This must stay after all field assignments, because the setters above may have set
			// Changed. Rows in any other state (Added, Modified) leave the entity state as the
			// setters left it.
			if (row.RowState == DataRowState.Unchanged)
			{
				// if row state is unchanged, set entity state to unchanged too
				this.EntityState = EntityState.Unchanged;
			}
		}

		/// <summary>
		/// Loads entity from a System.Data.DataRow using custom result set metadata.
		/// </summary>
		/// <param name="row">System.Data.DataRow from which to populate entity fields.</param>
		/// <param name="fieldMetaData">Custom result set field metadata used to populate entity fields.</param>
		public override void FromDataRow(DataRow row, IDbTable fieldMetaData)
		{
			// Only columns present in fieldMetaData are read. A field whose property name has no
			// column there is treated as DBNull and set to null, so a partial result set clears
			// the fields it lacks.
			IDbColumn column = fieldMetaData.Columns.GetByPropertyName(Table.Orderid.PropertyName);
			object val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Orderid = val == DBNull.Value ? default(int?) : Convert.ToInt32(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Employeeid.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Employeeid = val == DBNull.Value ? default(int?) : Convert.ToInt32(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Orderdate.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Orderdate = val == DBNull.Value ? default(DateTime?) : Convert.ToDateTime(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Requireddate.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Requireddate = val == DBNull.Value ? default(DateTime?) : Convert.ToDateTime(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Shippeddate.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Shippeddate = val == DBNull.Value ? default(DateTime?) : Convert.ToDateTime(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Shipvia.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Shipvia = val == DBNull.Value ? default(int?) : Convert.ToInt32(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Freight.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Freight = val == DBNull.Value ? default(decimal?) : Convert.ToDecimal(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Shipname.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Shipname = val == DBNull.Value ? null : Convert.ToString(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Shipaddress.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Shipaddress = val == DBNull.Value ? null : Convert.ToString(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Shipcity.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Shipcity = val == DBNull.Value ? null : Convert.ToString(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Shipregion.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Shipregion = val == DBNull.Value ? null : Convert.ToString(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Shippostalcode.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Shippostalcode = val == DBNull.Value ? null : Convert.ToString(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Shipcountry.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Shipcountry = val == DBNull.Value ? null : Convert.ToString(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Status.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Status = val == DBNull.Value ? default(short?) : Convert.ToInt16(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Customersid.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Customersid = val == DBNull.Value ? default(int?) : Convert.ToInt32(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Userid.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Userid = val == DBNull.Value ? default(int?) : Convert.ToInt32(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Businessunitid.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Businessunitid = val == DBNull.Value ? default(int?) : Convert.ToInt32(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Teamid.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Teamid = val == DBNull.Value ? default(int?) : Convert.ToInt32(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Createdby.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Createdby = val == DBNull.Value ? null : Convert.ToString(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Createdon.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Createdon = val == DBNull.Value ? default(DateTime?) : Convert.ToDateTime(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Updatedby.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Updatedby = val == DBNull.Value ? null : Convert.ToString(val);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Updatedon.PropertyName);
			val = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Updatedon = val == DBNull.Value ? default(DateTime?) : Convert.ToDateTime(val);
			// This must stay last for the same reason as in the other FromDataRow overload.
			if (row.RowState == DataRowState.Unchanged)
			{
				// if row state is unchanged, set entity state to unchanged
				this.EntityState = EntityState.Unchanged;
			}
		}

		/// <summary>
		/// Defines explicit conversion of a System.Data.DataRow to a OrdersEntity.
		/// </summary>
		/// <param name="row">System.Data.DataRow to convert into a OrdersEntity.</param>
		/// <returns>OrdersEntity class instance filled with DataRow data.</returns>
		public static explicit operator OrdersEntity(DataRow row)
		{
			// This uses the DataRow constructor, so the result always has fresh OrdersMeta
			// metadata.
			return new OrdersEntity(row);
		}


		/// <summary>
		/// Converts the entity into an array of objects.
		/// </summary>
		/// <returns>An array of objects containing the entity field values.</returns>
		public override Object[] ToObjectArray()
		{
			// The index order here (0 Orderid … 21 Updatedon) is a contract. FromObjectArray,
			// NewEntity, NewPartialEntity and the preload constructor all read the same positions.
			// Adding a field means updating all five places and the array size.
			Object[] values = new Object[22];
			// Null is stored as a plain null object. Callers see null, never DBNull.
			values[0] = _Orderid == null ? (int?)null : _Orderid.Value;
			values[1] = _Employeeid == null ? (int?)null : _Employeeid.Value;
			values[2] = _Orderdate == null ? (DateTime?)null : _Orderdate.Value;
			values[3] = _Requireddate == null ? (DateTime?)null : _Requireddate.Value;
			values[4] = _Shippeddate == null ? (DateTime?)null : _Shippeddate.Value;
			values[5] = _Shipvia == null ? (int?)null : _Shipvia.Value;
			values[6] = _Freight == null ? (decimal?)null : _Freight.Value;
			values[7] = _Shipname == null ? (string)null : _Shipname;
			values[8] = _Shipaddress == null ? (string)null : _Shipaddress;
			values[9] = _Shipcity == null ? (string)null : _Shipcity;
			values[10] = _Shipregion == null ? (string)null : _Shipregion;
			values[11] = _Shippostalcode == null ? (string)null : _Shippostalcode;
			values[12] = _Shipcountry == null ? (string)null : _Shipcountry;
			values[13] = _Status == null ? (short?)null : _Status.Value;
			values[14] = _Customersid == null ? (int?)null : _Customersid.Value;
			values[15] = _Userid == null ? (int?)null : _Userid.Value;
			values[16] = _Businessunitid == null ? (int?)null : _Businessunitid.Value;
			values[17] = _Teamid == null ? (int?)null : _Teamid.Value;
			values[18] = _Createdby == null ? (string)null : _Createdby;
			values[19] = _Createdon == null ? (DateTime?)null : _Createdon.Value;
			values[20] = _Updatedby == null ? (string)null : _Updatedby;
			values[21] = _Updatedon == null ? (DateTime?)null : _Updatedon.Value;
			return values;
		}

		/// <summary>
		/// Loads entity data from an array of objects.
		/// </summary>
		/// <param name="entityValues">An array of objects (database values) to load into the entity.</param>
		public override void FromObjectArray(Object[] entityValues)
		{
			// populate entity fields from the array
			_Orderid = entityValues[0] == null ? default(int?) : Convert.ToInt32(entityValues[0]);
			// Only a C# null maps to an unset field here. Any other value goes through Convert,
			// and a string such as "7" is parsed with the current culture. Entries follow the same
			// index order as ToObjectArray.
			_Employeeid = entityValues[1] == null ? default(int?) : Convert.ToInt32(entityValues[1]);
			_Orderdate = entityValues[2] == null ? default(DateTime?) : Convert.ToDateTime(entityValues[2]);
			_Requireddate = entityValues[3] == null ? default(DateTime?) : Convert.ToDateTime(entityValues[3]);
			_Shippeddate = entityValues[4] == null ? default(DateTime?) : Convert.ToDateTime(entityValues[4]);
			_Shipvia = entityValues[5] == null ? default(int?) : Convert.ToInt32(entityValues[5]);
			_Freight = entityValues[6] == null ? default(decimal?) : Convert.ToDecimal(entityValues[6]);
			_Shipname = entityValues[7] == null ? null : Convert.ToString(entityValues[7]);
			_Shipaddress = entityValues[8] == null ? null : Convert.ToString(entityValues[8]);
			_Shipcity = entityValues[9] == null ? null : Convert.ToString(entityValues[9]);
			_Shipregion = entityValues[10] == null ? null : Convert.ToString(entityValues[10]);
			_Shippostalcode = entityValues[11] == null ? null : Convert.ToString(entityValues[11]);
			_Shipcountry = entityValues[12] == null ? null : Convert.ToString(entityValues[12]);
			_Status = entityValues[13] == null ? default(short?) : Convert.ToInt16(entityValues[13]);
			_Customersid = entityValues[14] == null ? default(int?) : Convert.ToInt32(entityValues[14]);
			_Userid = entityValues[15] == null ? default(int?) : Convert.ToInt32(entityValues[15]);
			_Businessunitid = entityValues[16] == null ? default(int?) : Convert.ToInt32(entityValues[16]);
			_Teamid = entityValues[17] == null ? default(int?) : Convert.ToInt32(entityValues[17]);
			_Createdby = entityValues[18] == null ? null : Convert.ToString(entityValues[18]);
			_Createdon = entityValues[19] == null ? default(DateTime?) : Convert.ToDateTime(entityValues[19]);
			_Updatedby = entityValues[20] == null ? null : Convert.ToString(entityValues[20]);
			_Updatedon = entityValues[21] == null ? default(DateTime?) : Convert.ToDateTime(entityValues[21]);
		}


		/// <summary>
		/// Gets a reference to a parent entity in a parent-child database relation.
		/// </summary>
		/// <param name="foreignKey">A DbRelation instance of the parent-child relation in a parent entity.</param>
		/// <returns>A parent entity instance that is in the specified parent-child database relation.</returns>
		public override IEntity GetParent(DbRelation foreignKey)
		{
			// The relation is matched by its foreign-key fields, not by reference, so an
			// equivalent DbRelation instance also matches. The parent returned may be null if it
			// was never loaded or was cleared by a key change.
			if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Customersid))
			{
				return CustomersParent;
			}
			else if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Employeeid))
			{
				return EmployeesParent;
			}
			else if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Shipvia))
			{
				return ShippersParent;
			}
			// Reached only when none of the three relations defined on OrdersMeta match.
			throw new Exception("Provided FK doesn't match any FK defined in the OrdersMeta class.");
		}

		/// <summary>
		/// Sets a parent entity in a parent-child database relation.
		/// </summary>
		/// <param name="foreignKey">A DbRelation instance of the parent-child relation in a parent entity.</param>
		/// <param name="entity">A parent entity instance to set in the specified parent-child relation.</param>
		public override void SetParent(DbRelation foreignKey, IEntity entity)
		{
			if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Customersid))
			{
				// The cast requires a CustomersEntity or a subclass. Any other entity type throws
				// InvalidCastException. A null entity passes the cast and clears Customersid
				// through the property setter.
				CustomersParent = (CustomersEntity)entity;
			}
			else if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Employeeid))
			{
				EmployeesParent = (EmployeesEntity)entity;
			}
			else if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Shipvia))
			{
				ShippersParent = (ShippersEntity)entity;
			}
			else
			{
				throw new Exception("Provided FK doesn't match any FK defined in the OrdersMeta class.");
			}
		}


		/// <summary>
		/// Gets a strongly typed DbTable instance that represents the database table to which this business entity belongs.
		/// </summary>
		public OrdersMeta Table
		{
			// This assumes the base table is always an OrdersMeta, which every constructor here
			// supplies except the preload one, which takes any IDbTable.
			get { return (OrdersMeta)base._Table; }
		}

		/// <summary>
		/// Gets or sets a value of the <see cref="Orderid"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns 0 if property is not set and NullCheckEnabled equals false; otherwise throws an exception.
		/// </summary>
		public virtual int Orderid
		{
			get
			{
				// With NullCheckEnabled false (the default-constructor setting), an unset key
				// reads as 0. That cannot be told apart from a real key of 0. GetPrimaryKeyValue
				// checks the nullable field instead.
				if (_Orderid == null)
				{
					if (NullCheckEnabled)
					{
						// field does not have value set
						throw new NoNullAllowedException("OrdersEntity.get_Orderid: Orderid is not set yet.");
					}
					else return 0;
				}
				return (int)_Orderid.Value;
			}
			set
			{
				_Orderid = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Employeeid"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns NULL if property is not set.
		/// </summary>
		public virtual int? Employeeid
		{
			get
			{
				// get value as nullable to avoid exceptions
				return _Employeeid;
			}
			set
			{
				_Employeeid = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Orderdate"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns NULL if property is not set.
		/// </summary>
		public virtual DateTime? Orderdate
		{
			get
			{
				// get value as nullable to avoid exceptions
				return _Orderdate;
			}
			set
			{
				_Orderdate = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Requireddate"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns NULL if property is not set.
		/// </summary>
		public virtual DateTime? Requireddate
		{
			get
			{
				// get value as nullable to avoid exceptions
				return _Requireddate;
			}
			set
			{
				_Requireddate = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Shippeddate"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns NULL if property is not set.
		/// </summary>
		public virtual DateTime? Shippeddate
		{
			get
			{
				// get value as nullable to avoid exceptions
				return _Shippeddate;
			}
			set
			{
				_Shippeddate = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Shipvia"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns NULL if property is not set.
		/// </summary>
		public virtual int? Shipvia
		{
			get
			{
				// get value as nullable to avoid exceptions
				return _Shipvia;
			}
			set
			{
				_Shipvia = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Freight"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns NULL if property is not set.
		/// </summary>
		public virtual decimal? Freight
		{
			get
			{
				// get value as nullable to avoid exceptions
				return _Freight;
			}
			set
			{
				_Freight = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Shipname"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns NULL if property is not set.
		/// </summary>
		public virtual string Shipname
		{
			get
			{
				// get value as nullable to avoid exceptions
				return _Shipname;
			}
			set
			{
				_Shipname = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Shipaddress"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns NULL if property is not set.
		/// </summary>
		public virtual string Shipaddress
		{
			get
			{
				// get value as nullable to avoid exceptions
				return _Shipaddress;
			}
			set
			{
				_Shipaddress = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Shipcity"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns NULL if property is not set.
		/// </summary>
		public virtual string Shipcity
		{
			get
			{
				// get value as nullable to avoid exceptions
				return _Shipcity;
			}
			set
			{
				_Shipcity = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Shipregion"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns NULL if property is not set.
		/// </summary>
		public virtual string Shipregion
		{
			get
			{
				// get value as nullable to avoid exceptions
				return _Shipregion;
			}
			set
			{
				_Shipregion = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Shippostalcode"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns NULL if property is not set.
		/// </summary>
		public virtual string Shippostalcode
		{
			get
			{
				// get value as nullable to avoid exceptions
				return _Shippostalcode;
			}
			set
			{
				_Shippostalcode = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Shipcountry"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns NULL if property is not set.
		/// </summary>
		public virtual string Shipcountry
		{
			get
			{
				// get value as nullable to avoid exceptions
				return _Shipcountry;
			}
			set
			{
				_Shipcountry = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Status"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns 0 if property is not set and NullCheckEnabled equals false; otherwise throws an exception.
		/// </summary>
		public virtual short Status
		{
			get
			{
				// An unset Status reads as 0 unless NullCheckEnabled is true.
				if (_Status == null)
				{
					if (NullCheckEnabled)
					{
						// field does not have value set
						throw new NoNullAllowedException("OrdersEntity.get_Status: Status is not set yet.");
					}
					else return 0;
				}
				return (short)_Status.Value;
			}
			set
			{
				_Status = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Customersid"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns NULL if property is not set.
		/// </summary>
		public virtual int? Customersid
		{
			get
			{
				// get value as nullable to avoid exceptions
				return _Customersid;
			}
			set
			{
				_Customersid = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Userid"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns NULL if property is not set.
		/// </summary>
		public virtual int? Userid
		{
			get
			{
				// get value as nullable to avoid exceptions
				return _Userid;
			}
			set
			{
				_Userid = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Businessunitid"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns NULL if property is not set.
		/// </summary>
		public virtual int? Businessunitid
		{
			get
			{
				// get value as nullable to avoid exceptions
				return _Businessunitid;
			}
			set
			{
				_Businessunitid = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Teamid"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns NULL if property is not set.
		/// </summary>
		public virtual int? Teamid
		{
			get
			{
				// get value as nullable to avoid exceptions
				return _Teamid;
			}
			set
			{
				_Teamid = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Createdby"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns NULL if property is not set.
		/// </summary>
		public virtual string Createdby
		{
			get
			{
				// get value as nullable to avoid exceptions
				return _Createdby;
			}
			set
			{
				_Createdby = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Createdon"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns the default date if property is not set and NullCheckEnabled equals false; otherwise throws an exception.
		/// </summary>
		public virtual DateTime Createdon
		{
			get
			{
				// An unset Createdon reads as default(DateTime), which is DateTime.MinValue
				// (0001-01-01 00:00), unless NullCheckEnabled is true.
				if (_Createdon == null)
				{
					if (NullCheckEnabled)
					{
						// field does not have value set
						throw new NoNullAllowedException("OrdersEntity.get_Createdon: Createdon is not set yet.");
					}
					else return default(DateTime);
				}
				return (DateTime)_Createdon.Value;
			}
			set
			{
				_Createdon = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Updatedby"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns NULL if property is not set.
		/// </summary>
		public virtual string Updatedby
		{
			get
			{
				// get value as nullable to avoid exceptions
				return _Updatedby;
			}
			set
			{
				_Updatedby = value;
			}
		}


		/// <summary>
		/// Gets or sets a value of the <see cref="Updatedon"/> field.
		/// If setting a value, sets the internal EntityState member to EntityState.Changed when value changes.
		/// If getting a value, returns NULL if property is not set.
		/// </summary>
		public virtual DateTime? Updatedon
		{
			get
			{
				// get value as nullable to avoid exceptions
				return _Updatedon;
			}
			set
			{
				_Updatedon = value;
			}
		}


		/// <summary>
		/// Gets or sets a parent entity in a parent-child database relation.
		/// Setting this property sets the value of the matching foreign key field.
		/// </summary>
		public virtual CustomersEntity CustomersParent
		{
			get
			{
				return customersParent;
			}
			set
			{
				if (value != null)
				{
					// If value.Id equals the current key, the FK setter returns early. The
					// assignment below then still replaces the cached parent with the new
					// instance.
					_Customersid = value.Id;
				}
				else
				{
					// remove foreign key reference implicitly when the parent is set to null
					_Customersid = default(int?);
				}
				// the _Customersid member has setter that removes customersParent reference,
				// so we set the field value before assigning a new parent instance.
				customersParent = value;
			}
		}

		/// <summary>
		/// Gets or sets a parent entity in a parent-child database relation.
		/// Setting this property sets the value of the matching foreign key field.
		/// </summary>
		public virtual EmployeesEntity EmployeesParent
		{
			get
			{
				return employeesParent;
			}
			set
			{
				if (value != null)
				{
					// Same ordering rule as CustomersParent. The key is written first, because
					// that setter may clear employeesParent.
					_Employeeid = value.Employeeid;
				}
				else
				{
					// remove foreign key reference implicitly when the parent is set to null
					_Employeeid = default(int?);
				}
				// the _Employeeid member has setter that removes employeesParent reference,
				// so we set the field value before assigning a new parent instance.
				employeesParent = value;
			}
		}

		/// <summary>
		/// Gets or sets a parent entity in a parent-child database relation.
		/// Setting this property sets the value of the matching foreign key field.
		/// </summary>
		public virtual ShippersEntity ShippersParent
		{
			get
			{
				return shippersParent;
			}
			set
			{
				if (value != null)
				{
					// The Shipvia column holds the shipper's Shipperid. The key is written first,
					// because that setter may clear shippersParent.
					_Shipvia = value.Shipperid;
				}
				else
				{
					// remove foreign key reference implicitly when the parent is set to null
					_Shipvia = default(int?);
				}
				// the _Shipvia member has setter that removes shippersParent reference,
				// so we set the field value before assigning a new parent instance.
				shippersParent = value;
			}
		}


		/// <summary>
		/// Creates an entity instance from an array of objects.
		/// </summary>
		/// <param name="table">Metadata for this entity's table.</param>
		/// <param name="entityState">Tells EntityManager how to handle this entity once it is registered with it.</param>
		/// <param name="values">An array of objects containing the new entity's field values.</param>
		/// <returns>A new instance of the <see cref="OrdersEntity"/> class.</returns>
		public static OrdersEntity NewEntity(IDbTable table, EntityState entityState, Object[] values)
		{
			// Shortcut: use preload constructor that initializes all internal fields.
			return new OrdersEntity(
				  table
				, entityState
				, (int)values[0]
				, TypeUtil.CastTo<int>(values[1])
				, TypeUtil.CastTo<DateTime>(values[2])
				, TypeUtil.CastTo<DateTime>(values[3])
				, TypeUtil.CastTo<DateTime>(values[4])
				, TypeUtil.CastTo<int>(values[5])
				, TypeUtil.CastTo<decimal>(values[6])
				, (string)TypeUtil.ReplaceDbNull(values[7])
				, (string)TypeUtil.ReplaceDbNull(values[8])
				, (string)TypeUtil.ReplaceDbNull(values[9])
				, (string)TypeUtil.ReplaceDbNull(values[10])
				, (string)TypeUtil.ReplaceDbNull(values[11])
				, (string)TypeUtil.ReplaceDbNull(values[12])
				, (short)values[13]
				, TypeUtil.CastTo<int>(values[14])
				, TypeUtil.CastTo<int>(values[15])
				, TypeUtil.CastTo<int>(values[16])
				, TypeUtil.CastTo<int>(values[17])
				, (string)values[18]
				, (DateTime)values[19]
				, (string)TypeUtil.ReplaceDbNull(values[20])
				, TypeUtil.CastTo<DateTime>(values[21])
			);
		}

		/// <summary>
		/// Creates an entity instance from an array of objects in which any field value may be missing.
		/// </summary>
		public static OrdersEntity NewPartialEntity(IDbTable table, EntityState entityState, Object[] values)
		{
			// Shortcut: use preload constructor that initializes all internal fields.
			return new OrdersEntity(
				  table
				, entityState
				, TypeUtil.CastTo<int>(values[0])
				, TypeUtil.CastTo<int>(values[1])
				, TypeUtil.CastTo<DateTime>(values[2])
				, TypeUtil.CastTo<DateTime>(values[3])
				, TypeUtil.CastTo<DateTime>(values[4])
				, TypeUtil.CastTo<int>(values[5])
				, TypeUtil.CastTo<decimal>(values[6])
				, (string)TypeUtil.ReplaceDbNull(values[7])
				, (string)TypeUtil.ReplaceDbNull(values[8])
				, (string)TypeUtil.ReplaceDbNull(values[9])
				, (string)TypeUtil.ReplaceDbNull(values[10])
				, (string)TypeUtil.ReplaceDbNull(values[11])
				, (string)TypeUtil.ReplaceDbNull(values[12])
				, TypeUtil.CastTo<short>(values[13])
				, TypeUtil.CastTo<int>(values[14])
				, TypeUtil.CastTo<int>(values[15])
				, TypeUtil.CastTo<int>(values[16])
				, TypeUtil.CastTo<int>(values[17])
				, (string)TypeUtil.ReplaceDbNull(values[18])
				, TypeUtil.CastTo<DateTime>(values[19])
				, (string)TypeUtil.ReplaceDbNull(values[20])
				, TypeUtil.CastTo<DateTime>(values[21])
			);
		}

		/// <summary>
		/// Returns a message source instance to use for initializing the message source of the base DataObjectBase class.
		/// </summary>
		protected override TextSourceInitializer EnsureMessageSource
		{
			get
			{
				return Catalog.GetTextSourceInitializer();
			}
		}



		/// <summary>
		/// Returns a single instance of the OrdersEntityDescriptor class that contains metadata for the business entity.
		/// </summary>
		public override IDataObjectDescriptor GetDataObjectDescriptor()
		{
			return OrdersEntityDescriptor.Instance;
		}

		/// <summary>
		/// Performs validation of the business entity object.
		/// </summary>
		/// <param name="level">Specifies the level of validation to perform.</param>
		/// <returns>A collection of broken business rules that are detected during validation.</returns>
		public override BusinessRuleCollection Validate(ValidationLevel level)
		{
			// The Meta's field constraints (required, length, range) are checked. The level does not change
			// what is checked.
			BusinessRuleCollection brokenRules = OrmUtil.CheckFieldConstraints(this, OrmUtil.CheckFieldConstraintsFlags.Default);
			return brokenRules.GetBrokenRules();
		}


		/// <summary>
		/// Records the actor who modified the business entity object.
		/// </summary>
		/// <param name="actionInitiator">The object that initiated the action.</param>
		public override void SetModifiedBy(IActor actionInitiator)
		{
			// Only the base behaviour runs. This entity does not write Updatedby or Updatedon
			// itself here.
			base.SetModifiedBy(actionInitiator);
		}
	}
}
