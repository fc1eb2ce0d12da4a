using System;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using System.Data;
using System.Globalization;

namespace Northwind.ORM
{
	#region CustomersEntity

	/// <summary>
	/// CustomersEntity is a data-access class mapped to the Customers table.
	/// </summary>
	[Serializable]
	public class CustomersEntity : DataObjectBase
	{
		#region Constructors

		/// <summary>Initializes a new instance of the <c>CustomersEntity</c> class.</summary>
		public CustomersEntity() : base(new CustomersMeta())
		{
            // With the check off, the Status and Id getters return 0 instead of throwing
            // NoNullAllowedException when their value is unset.
            this.NullCheckEnabled = false;
		}

		/// <summary>Initializes a new instance of the <c>CustomersEntity</c> class.</summary>
		/// <param name="messageSourceCulture">Culture to use with validation messages.</param>
		public CustomersEntity(CultureInfo messageSourceCulture) : this()
		{
			// A null culture leaves MessageSource.CurrentCulture unchanged.
			if (messageSourceCulture != null)
				MessageSource.CurrentCulture = messageSourceCulture;
		}

		/// <summary>Initializes a new instance of the <c>CustomersEntity</c> class.</summary>
		/// <param name="dbTable">Object that captures metadata for this entity class.</param>
		protected internal CustomersEntity(CustomersMeta dbTable) : base(dbTable)
		{
		}

		/// <summary>Initializes a new instance of the <c>CustomersEntity</c> class.</summary>
		/// <param name="messageSourceCulture">Culture to use with validation messages.</param>
		/// <param name="id">Value for property Id.</param>
		public CustomersEntity(CultureInfo messageSourceCulture, System.Int32 id) : this()
		{
			// this() runs first, so the Id is assigned through the tracking setter after the base
			// state is set up.
			this._Id = id;
			if (messageSourceCulture != null)
				MessageSource.CurrentCulture = messageSourceCulture;
		}

		/// <summary>Initializes a new instance of the <c>CustomersEntity</c> class.</summary>
		/// <param name="dbTable">Object that captures metadata for this entity class.</param>
		/// <param name="id">Value for property Id.</param>
		protected internal CustomersEntity(CustomersMeta dbTable, System.Int32 id) : base(dbTable)
		{
			this._Id = id;
		}

		/// <summary>Initializes a new instance of the <c>CustomersEntity</c> class.</summary>
		/// <param name="row"><c>DataRow</c> whose values the object instance is going to contain.</param>
		protected internal CustomersEntity(DataRow row) : base(new CustomersMeta())
		{
			// The metadata is created here, so FromDataRow can read the column names from Table.
			FromDataRow(row);
		}

		/// <summary>Initializes a new instance of the <c>CustomersEntity</c> class.</summary>
		/// <param name="dbTable">Object that captures metadata for this entity class.</param>
		/// <param name="row"><c>DataRow</c> whose values the object instance is going to contain.</param>
		protected internal CustomersEntity(CustomersMeta dbTable, DataRow row) : base(dbTable)
		{
			FromDataRow(row);
		}

		/// <summary>Initializes a new instance of the <c>CustomersEntity</c> class.</summary>
		/// <param name="existing">Object whose values the instance is going to contain.</param>
		protected internal CustomersEntity(CustomersEntity existing) : base(existing.Table)
		{
			// Uses the table metadata of existing instead of creating a new CustomersMeta.
			FromExistingEntity(existing);
		}

		#endregion

		#region Private Constructors

		private CustomersEntity(IDbTable table, EntityState entityState
			, System.String companyname
			, System.String contactname
			, System.String contacttitle
			, System.String address
			, System.String city
			, System.String region
			, System.String postalcode
			, System.String country
			, System.String phone
			, System.String fax
			, System.Int16? status
			, System.Int32? id
		) : base(table, DbTableClass, entityState)
		{
			// Assigning the backing fields rather than the underscore properties bypasses change
			// tracking, so the entityState passed to the base constructor is kept as given.
			this.companyname = companyname;
			this.contactname = contactname;
			this.contacttitle = contacttitle;
			this.address = address;
			this.city = city;
			this.region = region;
			this.postalcode = postalcode;
			this.country = country;
			this.phone = phone;
			this.fax = fax;
			this.status = status;
			this.id = id;

		}

		#endregion

		#region Entity Values Setting Methods
		/// <summary>Returns an object array containing the primary key values.</summary>
		public override object[] GetPrimaryKeyValue()
		{
			// An unset Id gives null rather than an array holding 0, so callers can tell that
			// there is no key yet.
			if (_Id.HasValue)
				return new object[]{_Id.Value};
			else
				return null;
		}
		/// <summary>Populates the instance with the values inside the given <c>DataRow</c>.</summary>
		/// <param name="row"><c>DataRow</c> whose values are to populate the instance.</param>
		public override void FromDataRow(DataRow row)
		{
			object val;
			// Each column reads as DBNull becomes null. Status and Id are converted with
			// Convert.ToInt16 and Convert.ToInt32, so a value out of range, such as 40000 for
			// Status, throws OverflowException.
			val = AdoNetUtil.TryGetColumnValue(row, Table.Companyname.PropertyName); _Companyname = (val != DBNull.Value)? Convert.ToString(val): null;
			val = AdoNetUtil.TryGetColumnValue(row, Table.Contactname.PropertyName); _Contactname = (val != DBNull.Value)? Convert.ToString(val): null;
			val = AdoNetUtil.TryGetColumnValue(row, Table.Contacttitle.PropertyName); _Contacttitle = (val != DBNull.Value)? Convert.ToString(val): null;
			val = AdoNetUtil.TryGetColumnValue(row, Table.Address.PropertyName); _Address = (val != DBNull.Value)? Convert.ToString(val): null;
			val = AdoNetUtil.TryGetColumnValue(row, Table.City.PropertyName); _City = (val != DBNull.Value)? Convert.ToString(val): null;
			val = AdoNetUtil.TryGetColumnValue(row, Table.Region.PropertyName); _Region = (val != DBNull.Value)? Convert.ToString(val): null;
			val = AdoNetUtil.TryGetColumnValue(row, Table.Postalcode.PropertyName); _Postalcode = (val != DBNull.Value)? Convert.ToString(val): null;
			val = AdoNetUtil.TryGetColumnValue(row, Table.Country.PropertyName); _Country = (val != DBNull.Value)? Convert.ToString(val): null;
			val = AdoNetUtil.TryGetColumnValue(row, Table.Phone.PropertyName); _Phone = (val != DBNull.Value)? Convert.ToString(val): null;
			val = AdoNetUtil.TryGetColumnValue(row, Table.Fax.PropertyName); _Fax = (val != DBNull.Value)? Convert.ToString(val): null;
			val = AdoNetUtil.TryGetColumnValue(row, Table.Status.PropertyName); _Status = (val != DBNull.Value)? (System.Int16?) Convert.ToInt16(val): null;
			val = AdoNetUtil.TryGetColumnValue(row, Table.Id.PropertyName); _Id = (val != DBNull.Value)? (System.Int32?) Convert.ToInt32(val): null;

			// Only a row in the Unchanged state marks the entity Synchronized. Added or Modified
			// rows leave EntityState as it was before the load. This runs after all fields are
			// set, so the field setters above cannot flip it back to OutOfSync.
			if (row.RowState == DataRowState.Unchanged)
				this.EntityState = EntityState.Synchronized;
		}

		/// <summary>Populates the instance with the values inside the given <c>DataRow</c> given a field metadata.</summary>
		/// <param name="row"><c>DataRow</c> whose values are to populate the instance.</param>
		/// <param name="fieldMetaData">Metadata containing the list of fields with which the values in the data row are identified.</param>
		public override void FromDataRow(DataRow row, IDbTable fieldMetaData)
		{
			object val;
			IDbColumn field;
			field = fieldMetaData.Columns.GetByPropertyName(Table.Companyname.PropertyName);
			// A property missing from fieldMetaData reads as DBNull, so that field is overwritten
			// with null rather than keeping its current value.
			val = field != null ? AdoNetUtil.GetColumnValue(row, field) : DBNull.Value;
			_Companyname = (val != DBNull.Value)? Convert.ToString(val): null;
			field = fieldMetaData.Columns.GetByPropertyName(Table.Contactname.PropertyName);
			val = field != null ? AdoNetUtil.GetColumnValue(row, field) : DBNull.Value;
			_Contactname = (val != DBNull.Value)? Convert.ToString(val): null;
			field = fieldMetaData.Columns.GetByPropertyName(Table.Contacttitle.PropertyName);
			val = field != null ? AdoNetUtil.GetColumnValue(row, field) : DBNull.Value;
			_Contacttitle = (val != DBNull.Value)? Convert.ToString(val): null;
			field = fieldMetaData.Columns.GetByPropertyName(Table.Address.PropertyName);
			val = field != null ? AdoNetUtil.GetColumnValue(row, field) : DBNull.Value;
			_Address = (val != DBNull.Value)? Convert.ToString(val): null;
			field = fieldMetaData.Columns.GetByPropertyName(Table.City.PropertyName);
			val = field != null ? AdoNetUtil.GetColumnValue(row, field) : DBNull.Value;
			_City = (val != DBNull.Value)? Convert.ToString(val): null;
			field = fieldMetaData.Columns.GetByPropertyName(Table.Region.PropertyName);
			val = field != null ? AdoNetUtil.GetColumnValue(row, field) : DBNull.Value;
			_Region = (val != DBNull.Value)? Convert.ToString(val): null;
			field = fieldMetaData.Columns.GetByPropertyName(Table.Postalcode.PropertyName);
			val = field != null ? AdoNetUtil.GetColumnValue(row, field) : DBNull.Value;
			_Postalcode = (val != DBNull.Value)? Convert.ToString(val): null;
			field = fieldMetaData.Columns.GetByPropertyName(Table.Country.PropertyName);
			val = field != null ? AdoNetUtil.GetColumnValue(row, field) : DBNull.Value;
			_Country = (val != DBNull.Value)? Convert.ToString(val): null;
			field = fieldMetaData.Columns.GetByPropertyName(Table.Phone.PropertyName);
			val = field != null ? AdoNetUtil.GetColumnValue(row, field) : DBNull.Value;
			_Phone = (val != DBNull.Value)? Convert.ToString(val): null;
			field = fieldMetaData.Columns.GetByPropertyName(Table.Fax.PropertyName);
			val = field != null ? AdoNetUtil.GetColumnValue(row, field) : DBNull.Value;
			_Fax = (val != DBNull.Value)? Convert.ToString(val): null;
			field = fieldMetaData.Columns.GetByPropertyName(Table.Status.PropertyName);
			val = field != null ? AdoNetUtil.GetColumnValue(row, field) : DBNull.Value;
			_Status = (val != DBNull.Value) ? (System.Int16?) Convert.ToInt16(val) : null;
			field = fieldMetaData.Columns.GetByPropertyName(Table.Id.PropertyName);
			val = field != null ? AdoNetUtil.GetColumnValue(row, field) : DBNull.Value;
			_Id = (val != DBNull.Value) ? (System.Int32?) Convert.ToInt32(val) : null;

			// Same rule as the other overload: only an Unchanged row marks the entity
			// Synchronized, and only after every field has been assigned.
			if (row.RowState == DataRowState.Unchanged)
				this.EntityState = EntityState.Synchronized;
		}

		/// <summary>Populates the instance with the values inside the given <c>DataRow</c>.</summary>
		/// <param name="row">Must contain the same fields as <c>SELECT * FROM Customers</c> command.</param>
		public static explicit operator CustomersEntity(DataRow row)
		{
			return new CustomersEntity(row);
		}

		/// <summary>
		/// Populates an array of objects in the same order as fields in the <c>SELECT * FROM Customers</c> stored procedure or database command.
		/// Use this method to provide data for ORM mapper or other component that doesn't use this entity class's methods to retrieve values from its properties.
		/// </summary>
		public override object[] ToObjectArray()
		{
			// The order here is the contract with FromObjectArray: texts at 0 to 9, Status at 10,
			// Id at 11. Reordering either method without the other shifts every value into the
			// wrong field.
			return new object[]{
				(_Companyname != null ? _Companyname : null),
				(_Contactname != null ? _Contactname : null),
				(_Contacttitle != null ? _Contacttitle : null),
				(_Address != null ? _Address : null),
				(_City != null ? _City : null),
				(_Region != null ? _Region : null),
				(_Postalcode != null ? _Postalcode : null),
				(_Country != null ? _Country : null),
				(_Phone != null ? _Phone : null),
				(_Fax != null ? _Fax : null),
				(_Status != null ? _Status : null),
				(_Id != null ? _Id : null)
			};
		}

		/// <summary>
		/// Sets the instance's properties with the values from the array, in the same order they're defined in this class,
		/// when you typically call the <c>SELECT * FROM Customers</c> or its stored procedure equivalent.
		/// Use this method to provide data from an ORM mapper or other component that doesn't use this entity class's methods
		/// to set its property values.
		/// </summary>
		public override void FromObjectArray(object[] entityValues)
		{
			// Missing values must be passed as null, not DBNull, because only null is mapped to
			// null here. The array must have at least 12 entries or an IndexOutOfRangeException is
			// thrown.
			_Companyname = (entityValues[0] != null) ? Convert.ToString(entityValues[0]) : null;
			_Contactname = (entityValues[1] != null) ? Convert.ToString(entityValues[1]) : null;
			_Contacttitle = (entityValues[2] != null) ? Convert.ToString(entityValues[2]) : null;
			_Address = (entityValues[3] != null) ? Convert.ToString(entityValues[3]) : null;
			_City = (entityValues[4] != null) ? Convert.ToString(entityValues[4]) : null;
			_Region = (entityValues[5] != null) ? Convert.ToString(entityValues[5]) : null;
			_Postalcode = (entityValues[6] != null) ? Convert.ToString(entityValues[6]) : null;
			_Country = (entityValues[7] != null) ? Convert.ToString(entityValues[7]) : null;
			_Phone = (entityValues[8] != null) ? Convert.ToString(entityValues[8]) : null;
			_Fax = (entityValues[9] != null) ? Convert.ToString(entityValues[9]) : null;
			_Status = (entityValues[10] != null) ? (System.Int16?) Convert.ToInt16(entityValues[10]) : null;
			_Id = (entityValues[11] != null) ? (System.Int32?) Convert.ToInt32(entityValues[11]) : null;

		}
		#endregion

		#region Relational Methods

		/// <summary>Finds a parent entity based on a foreign key constraint.</summary>
		/// <param name="foreignKey">Foreign key whose parent is to be found.</param>
		/// <returns>The found parent entity's reference. Null if the parent doesn't exist.</returns>
		public override IEntity GetParent(DbRelation foreignKey)
		{
			// There are no parent relations, so any call throws, whatever key is passed.
			throw new Exception("No foreign keys are defined in the CustomersMeta class.");
		}

		/// <summary>Assigns a parent entity's reference to a child object.</summary>
		/// <param name="foreignKey">Foreign key whose parent is to be found.</param>
		/// <param name="entity">Reference to the parent entity.</param>
		public override void SetParent(DbRelation foreignKey, IEntity entity)
		{
			throw new Exception("No foreign keys are defined in the CustomersMeta class.");
		}

		#endregion

		#region Table Metadata


		///<summary>Returns metadata describing the database table this object maps to.</summary>
		public CustomersMeta Table { get { return (CustomersMeta) base._Table; } }

		#endregion

		#region Typed Properties

		/// <summary>
		/// <para>Gets or sets the value of property Companyname, mapped to database table column Customers.companyname.</para>
		/// </summary>
		public virtual System.String Companyname
		{
			get { return _Companyname; }
			set { _Companyname = value; }
		}
		/// <summary>
		/// <para>Gets or sets the value of property Contactname, mapped to database table column Customers.contactname.</para>
		/// </summary>
		public virtual System.String Contactname
		{
			get { return _Contactname; }
			set { _Contactname = value; }
		}
		/// <summary>
		/// <para>Gets or sets the value of property Contacttitle, mapped to database table column Customers.contacttitle.</para>
		/// </summary>
		public virtual System.String Contacttitle
		{
			get { return _Contacttitle; }
			set { _Contacttitle = value; }
		}
		/// <summary>
		/// <para>Gets or sets the value of property Address, mapped to database table column Customers.address.</para>
		/// </summary>
		public virtual System.String Address
		{
			get { return _Address; }
			set { _Address = value; }
		}
		/// <summary>
		/// <para>Gets or sets the value of property City, mapped to database table column Customers.city.</para>
		/// </summary>
		public virtual System.String City
		{
			get { return _City; }
			set { _City = value; }
		}
		/// <summary>
		/// <para>Gets or sets the value of property Region, mapped to database table column Customers.region.</para>
		/// </summary>
		public virtual System.String Region
		{
			get { return _Region; }
			set { _Region = value; }
		}
		/// <summary>
		/// <para>Gets or sets the value of property Postalcode, mapped to database table column Customers.postalcode.</para>
		/// </summary>
		public virtual System.String Postalcode
		{
			get { return _Postalcode; }
			set { _Postalcode = value; }
		}
		/// <summary>
		/// <para>Gets or sets the value of property Country, mapped to database table column Customers.country.</para>
		/// </summary>
		public virtual System.String Country
		{
			get { return _Country; }
			set { _Country = value; }
		}
		/// <summary>
		/// <para>Gets or sets the value of property Phone, mapped to database table column Customers.phone.</para>
		/// </summary>
		public virtual System.String Phone
		{
			get { return _Phone; }
			set { _Phone = value; }
		}
		/// <summary>
		/// <para>Gets or sets the value of property Fax, mapped to database table column Customers.fax.</para>
		/// </summary>
		public virtual System.String Fax
		{
			get { return _Fax; }
			set { _Fax = value; }
		}
		/// <summary>
		/// <para>Gets or sets the value of property Status, mapped to database table column Customers.status of type Int16.</para>
		/// <para>This property must be set to some value before the object is saved.</para>
		/// </summary>
		public virtual System.Int16 Status
		{
			get
			{
				// When Status is unset and NullCheckEnabled is off, the default constructors read
				// it as 0. An unset value and a stored 0 then look the same, so check
				// _Status.HasValue when the difference matters.
				if (!_Status.HasValue)
				{
					if(NullCheckEnabled) throw new NoNullAllowedException("CustomersEntity.get_Status: Status is not set yet.");
					return 0;
				}
				return _Status.Value;
			}
			set { _Status = value; }
		}
		/// <summary>
		/// <para>Gets or sets the value of property Id, mapped to database table column Customers.id of type Int32 (Primary key).</para>
		/// <para>This property must be set to some value before the object is saved.</para>
		/// </summary>
		public virtual System.Int32 Id
		{
			get
			{
				// With NullCheckEnabled off, an unset Id reads as 0. GetPrimaryKeyValue still
				// returns null in that case, because it looks at _Id rather than this property.
				if (!_Id.HasValue)
				{
					if(NullCheckEnabled) throw new NoNullAllowedException("CustomersEntity.get_Id: Id is not set yet.");
					return 0;
				}
				return _Id.Value;
			}
			set { _Id = value; }
		}

		/// <summary>Returns an instance of this class given an <c>IDbTable</c> metadata class and array of values.</summary>
		/// <param name="table"><c>IDbTable</c> metadata class for the entity to be created.</param>
		/// <param name="entityState">Determines the state the new entity will gain.</param>
		/// <param name="values">
		/// Array of values matching all of the columns in the table and used to populate the instance.
		/// </param>
		/// <returns>Returns a new <c>CustomersEntity</c> instance.</returns>
		public static CustomersEntity NewEntity(IDbTable table, EntityState entityState, object[] values)
		{
			// values[0] is cast without the DBNull replacement used for the other texts, so it
			// must hold a string or null. values[10] and values[11] are unboxed directly, so they
			// must be a boxed Int16 and Int32 exactly; null, DBNull or a boxed Int32 in slot 10
			// throws InvalidCastException.
			return new CustomersEntity(table, entityState
				, (string) values[0]
				, (string) TypeUtil.ReplaceDbNull(values[1])
				, (string) TypeUtil.ReplaceDbNull(values[2])
				, (string) TypeUtil.ReplaceDbNull(values[3])
				, (string) TypeUtil.ReplaceDbNull(values[4])
				, (string) TypeUtil.ReplaceDbNull(values[5])
				, (string) TypeUtil.ReplaceDbNull(values[6])
				, (string) TypeUtil.ReplaceDbNull(values[7])
				, (string) TypeUtil.ReplaceDbNull(values[8])
				, (string) TypeUtil.ReplaceDbNull(values[9])
				, (Int16) values[10]
				, (Int32) values[11]
			);
		}

		/// <summary>
		/// Returns an instance of <c>CustomersEntity</c> class given an array of values with which to set the values of individual fields.
		/// Values that are missing or <c>DBNull</c> are set to null.
		/// </summary>
		/// <param name="table"><c>IDbTable</c> metadata class for the entity to be created.</param>
		/// <param name="entityState">Determines the state the new entity will gain.</param>
		/// <param name="values">
		/// Array of values matching the columns in the table and used to populate the same fields.
		/// </param>
		/// <returns>Returns a new <c>CustomersEntity</c> instance.</returns>
		public static CustomersEntity NewPartialEntity(IDbTable table, EntityState entityState, object[] values)
		{
			// Unlike NewEntity, every slot goes through ReplaceDbNull or CastTo, so DBNull text
			// comes through as null and the two numbers go through CastTo.
			return new CustomersEntity(table, entityState
				, (string) TypeUtil.ReplaceDbNull(values[0])
				, (string) TypeUtil.ReplaceDbNull(values[1])
				, (string) TypeUtil.ReplaceDbNull(values[2])
				, (string) TypeUtil.ReplaceDbNull(values[3])
				, (string) TypeUtil.ReplaceDbNull(values[4])
				, (string) TypeUtil.ReplaceDbNull(values[5])
				, (string) TypeUtil.ReplaceDbNull(values[6])
				, (string) TypeUtil.ReplaceDbNull(values[7])
				, (string) TypeUtil.ReplaceDbNull(values[8])
				, (string) TypeUtil.ReplaceDbNull(values[9])
				, TypeUtil.CastTo<Int16>(values[10])
				, TypeUtil.CastTo<Int32>(values[11])
			);
		}
		#endregion

		#region Business Rules

		/// <summary>Provides access to the message source for the current culture as well as invariant messages for this type.</summary>
		protected override TextSourceInitializer EnsureMessageSource
		{
			get { return Catalog.GetTextSourceInitializer(); }
		}

		/// <summary>Gets a data object wrapper that provides strongly typed access to metadata about the current class.</summary>
		public override IDataObjectDescriptor GetDataObjectDescriptor()
		{
			return CustomersEntityDescriptor.Instance;
		}

		/// <summary>
		/// Checks the field constraints of the object and returns the broken rules.
		/// </summary>
		/// <param name="level">Validation level.</param>
		public override BusinessRuleCollection Validate(ValidationLevel level)
		{
			// The Meta's field constraints (required, length, range) are checked; Status and Id
			// must be set before saving.
			BusinessRuleCollection ruleSet = OrmUtil.CheckFieldConstraints<CustomersEntity>(this, OrmUtil.CheckFieldConstraintsFlags.Default);
			return ruleSet.GetBrokenRules();
		}
		#endregion

		#region Change Tracking

		/// <summary>Sets the application user marked as the one who made the last changes to this data object instance.</summary>
		/// <param name="actionInitiator">Object that identifies the user.</param>
		public override void SetModifiedBy(IActor actionInitiator)
		{
			base.SetModifiedBy(actionInitiator);
		}

		#endregion

		#region Protected Data Members

		private System.String companyname;
		private System.String contactname;
		private System.String contacttitle;
		private System.String address;
		private System.String city;
		private System.String region;
		private System.String postalcode;
		private System.String country;
		private System.String phone;
		private System.String fax;
		private System.Int16? status;
		private System.Int32? id;

		/// <summary>Field value; marks a synchronized entity as out of sync when changed.</summary>
		protected System.String _Companyname
		{
			get { return companyname; }
			set
			{
				// Only a Synchronized entity moves to OutOfSync. Other states are left alone, and
				// assigning an equal value keeps it Synchronized. String != compares by value, so
				// a new string with the same text does not count as a change.
				if (this.EntityState == EntityState.Synchronized && value != companyname)
					this.EntityState = EntityState.OutOfSync;
				companyname = value;
			}
		}

		/// <summary>Field value; marks a synchronized entity as out of sync when changed.</summary>
		protected System.String _Contactname
		{
			get { return contactname; }
			set
			{
				if (this.EntityState == EntityState.Synchronized && value != contactname)
					this.EntityState = EntityState.OutOfSync;
				contactname = value;
			}
		}

		/// <summary>Field value; marks a synchronized entity as out of sync when changed.</summary>
		protected System.String _Contacttitle
		{
			get { return contacttitle; }
			set
			{
				if (this.EntityState == EntityState.Synchronized && value != contacttitle)
					this.EntityState = EntityState.OutOfSync;
				contacttitle = value;
			}
		}

		/// <summary>Field value; marks a synchronized entity as out of sync when changed.</summary>
		protected System.String _Address
		{
			get { return address; }
			set
			{
				if (this.EntityState == EntityState.Synchronized && value != address)
					this.EntityState = EntityState.OutOfSync;
				address = value;
			}
		}

		/// <summary>Field value; marks a synchronized entity as out of sync when changed.</summary>
		protected System.String _City
		{
			get { return city; }
			set
			{
				if (this.EntityState == EntityState.Synchronized && value != city)
					this.EntityState = EntityState.OutOfSync;
				city = value;
			}
		}

		/// <summary>Field value; marks a synchronized entity as out of sync when changed.</summary>
		protected System.String _Region
		{
			get { return region; }
			set
			{
				if (this.EntityState == EntityState.Synchronized && value != region)
					this.EntityState = EntityState.OutOfSync;
				region = value;
			}
		}

		/// <summary>Field value; marks a synchronized entity as out of sync when changed.</summary>
		protected System.String _Postalcode
		{
			get { return postalcode; }
			set
			{
				if (this.EntityState == EntityState.Synchronized && value != postalcode)
					this.EntityState = EntityState.OutOfSync;
				postalcode = value;
			}
		}

		/// <summary>Field value; marks a synchronized entity as out of sync when changed.</summary>
		protected System.String _Country
		{
			get { return country; }
			set
			{
				if (this.EntityState == EntityState.Synchronized && value != country)
					this.EntityState = EntityState.OutOfSync;
				country = value;
			}
		}

		/// <summary>Field value; marks a synchronized entity as out of sync when changed.</summary>
		protected System.String _Phone
		{
			get { return phone; }
			set
			{
				if (this.EntityState == EntityState.Synchronized && value != phone)
					this.EntityState = EntityState.OutOfSync;
				phone = value;
			}
		}

		/// <summary>Field value; marks a synchronized entity as out of sync when changed.</summary>
		protected System.String _Fax
		{
			get { return fax; }
			set
			{
				if (this.EntityState == EntityState.Synchronized && value != fax)
					this.EntityState = EntityState.OutOfSync;
				fax = value;
			}
		}

		/// <summary>Field value; marks a synchronized entity as out of sync when changed.</summary>
		protected System.Int16? _Status
		{
			get { return status; }
			set
			{
				// The lifted nullable comparison treats null to 5 and 5 to null as changes, while
				// null to null is not.
				if (this.EntityState == EntityState.Synchronized && value != status)
					this.EntityState = EntityState.OutOfSync;
				status = value;
			}
		}

		/// <summary>Field value; marks a synchronized entity as out of sync when changed.</summary>
		protected System.Int32? _Id
		{
			get { return id; }
			set
			{
				if (this.EntityState == EntityState.Synchronized && value != id)
					this.EntityState = EntityState.OutOfSync;
				id = value;
			}
		}

		/// <summary>Class that captures metadata on the corresponding entity class. Use it to get schema information on the entity's underlying database table.</summary>
		private static readonly Type DbTableClass = typeof(CustomersMeta);

		#endregion
	}
	#endregion

	#region CustomersEntityDescriptor

    /// <summary>
    /// CustomersEntityDescriptor is a data-access class. <c>This class allows access to meta-data about the CustomersEntity.</c>
    /// </summary>
    public sealed class CustomersEntityDescriptor : DataObjectDescriptorWrapper
    {
    	public static readonly IDataObjectDescriptor Instance;
    	static CustomersEntityDescriptor()
    	{
    		// Companyname is the default display property, and lists are ordered by Id. No status,
    		// audit, ownership or field-permission properties are mapped, so those features see
    		// empty names and sets.
    		Instance = new DataObjectDescriptor{
    			DefaultPropertyName = "Companyname"
    			, OrderByPropertyName = "Id"
    			, StatusPropertyName = null
    			, CreatedByPropertyName = null
    			, CreatedOnPropertyName = null
    			, UpdatedByPropertyName = null
    			, UpdatedOnPropertyName = null
    			, ChangeTrackingPropertyNames = new string[0]
    			, OwnerIdPropertyName = null
    			, UnitIdPropertyName = null
    			, TeamIdPropertyName = null
    			, OrganizationIdPropertyName = null
    			, SubtypeIdPropertyName = null
    			, FieldPermissions = new FieldPermissionSet[0]
    		};
        }
        
    	/// <summary>
        /// Initializes a new instance of the <c>CustomersEntityDescriptor</c> class.
        /// </summary>
        public CustomersEntityDescriptor() : base(Instance) {}
    }
	#endregion
}
