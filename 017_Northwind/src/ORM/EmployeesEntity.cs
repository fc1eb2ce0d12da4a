namespace Northwind.ORM {
	using System;
	using System.Data;
	
	using RentaRel.Core;
	using RentaRel.BusinessLayer;
	
    [Serializable]
    public class EmployeesEntity : DataObjectBase
    {
		/// <summary>
		/// Passed to the base class by the private all-fields constructor as the metadata type of
		/// this entity.
		/// </summary>
		private static readonly Type DbTableClass = typeof(EmployeesMeta);
		
        public EmployeesMeta Table { get { return (EmployeesMeta)_Table; } }

		#region Fields
		
		private int? employeeid;
		private string lastname;
		private string firstname;
		private string title;
		private string titleofcourtesy;
		private DateTime? birthdate;
		private DateTime? hiredate;
		private string address;
		private string city;
		private string region;
		private string postalcode;
		private string country;
		private string homephone;
		private string extension;
		private byte[] photo;
		private string notes;
		private int? reportsto;
		private string photopath;
		private short? status;
		private int? userid;
		private long? bornincountryid;
		private long? citizenofcountryid;
		private long? livesincountryid;
		private int? typeid;
		private CountryEntity country_Bornincountryid;
		private CountryEntity country_Citizenofcountryid;
		private CountryEntity country_Livesincountryid;
		private EmployeesEntity employeesPrior;
		private EmployeetypeEntity employeetypeParent;
		
		#endregion
		
		#region Tracked Field Accessors
		
		protected int? _Employeeid
		{
			get { return employeeid; }
			set
			{
				// Only a Synchronized entity is downgraded to OutOfSync; any other state is left
				// as it is, so a new entity never becomes "modified" merely by being filled in.
				if (EntityState == EntityState.Synchronized)
				{
					if (value != employeeid) EntityState = EntityState.OutOfSync;
				}
				employeeid = value;
			}
		}
		
		protected string _Lastname
		{
			get { return lastname; }
			set
			{
				if (EntityState == EntityState.Synchronized)
				{
					if (value != lastname) EntityState = EntityState.OutOfSync;
				}
				lastname = value;
			}
		}
		
		protected string _Firstname
		{
			get { return firstname; }
			set
			{
				if (EntityState == EntityState.Synchronized)
				{
					if (value != firstname) EntityState = EntityState.OutOfSync;
				}
				firstname = value;
			}
		}
		
		protected string _Title
		{
			get { return title; }
			set
			{
				if (EntityState == EntityState.Synchronized)
				{
					if (value != title) EntityState = EntityState.OutOfSync;
				}
				title = value;
			}
		}
		
		protected string _Titleofcourtesy
		{
			get { return titleofcourtesy; }
			set
			{
				if (EntityState == EntityState.Synchronized)
				{
					if (value != titleofcourtesy) EntityState = EntityState.OutOfSync;
				}
				titleofcourtesy = value;
			}
		}
		
		protected DateTime? _Birthdate
		{
			get { return birthdate; }
			set
			{
				if (EntityState == EntityState.Synchronized)
				{
					if (value != birthdate) EntityState = EntityState.OutOfSync;
				}
				birthdate = value;
			}
		}
		
		protected DateTime? _Hiredate
		{
			get { return hiredate; }
			set
			{
				if (EntityState == EntityState.Synchronized)
				{
					if (value != hiredate) EntityState = EntityState.OutOfSync;
				}
				hiredate = value;
			}
		}
		
		protected string _Address
		{
			get { return address; }
			set
			{
				if (EntityState == EntityState.Synchronized)
				{
					if (value != address) EntityState = EntityState.OutOfSync;
				}
				address = value;
			}
		}
		
		protected string _City
		{
			get { return city; }
			set
			{
				if (EntityState == EntityState.Synchronized)
				{
					if (value != city) EntityState = EntityState.OutOfSync;
				}
				city = value;
			}
		}
		
		protected string _Region
		{
			get { return region; }
			set
			{
				if (EntityState == EntityState.Synchronized)
				{
					if (value != region) EntityState = EntityState.OutOfSync;
				}
				region = value;
			}
		}
		
		protected string _Postalcode
		{
			get { return postalcode; }
			set
			{
				if (EntityState == EntityState.Synchronized)
				{
					if (value != postalcode) EntityState = EntityState.OutOfSync;
				}
				postalcode = value;
			}
		}
		
		protected string _Country
		{
			get { return country; }
			set
			{
				if (EntityState == EntityState.Synchronized)
				{
					if (value != country) EntityState = EntityState.OutOfSync;
				}
				country = value;
			}
		}
		
		protected string _Homephone
		{
			get { return homephone; }
			set
			{
				if (EntityState == EntityState.Synchronized)
				{
					if (value != homephone) EntityState = EntityState.OutOfSync;
				}
				homephone = value;
			}
		}
		
		protected string _Extension
		{
			get { return extension; }
			set
			{
				if (EntityState == EntityState.Synchronized)
				{
					if (value != extension) EntityState = EntityState.OutOfSync;
				}
				extension = value;
			}
		}
		
		protected byte[] _Photo
		{
			get { return photo; }
			set
			{
				if (EntityState == EntityState.Synchronized)
				{
					// For a byte array this compares references, not contents, so assigning a new
					// array with the same bytes still marks a Synchronized entity OutOfSync.
					if (value != photo) EntityState = EntityState.OutOfSync;
				}
				photo = value;
			}
		}
		
		protected string _Notes
		{
			get { return notes; }
			set
			{
				if (EntityState == EntityState.Synchronized)
				{
					if (value != notes) EntityState = EntityState.OutOfSync;
				}
				notes = value;
			}
		}
		
		protected string _Photopath
		{
			get { return photopath; }
			set
			{
				if (EntityState == EntityState.Synchronized)
				{
					if (value != photopath) EntityState = EntityState.OutOfSync;
				}
				photopath = value;
			}
		}
		
		protected short? _Status
		{
			get { return status; }
			set
			{
				if (EntityState == EntityState.Synchronized)
				{
					if (value != status) EntityState = EntityState.OutOfSync;
				}
				status = value;
			}
		}
		
		protected int? _Userid
		{
			get { return userid; }
			set
			{
				if (EntityState == EntityState.Synchronized)
				{
					if (value != userid) EntityState = EntityState.OutOfSync;
				}
				userid = value;
			}
		}
		
		protected int? _Reportsto
		{
			get { return reportsto; }
			set
			{
				// The comparison reads the property rather than the field, so it sees the same
				// value a subclass or caller would; an equal value returns early and neither marks
				// the entity modified nor drops the cached manager.
				bool changed = value != _Reportsto;
				if (!changed) return;
				if (EntityState == EntityState.Synchronized) EntityState = EntityState.OutOfSync;
				reportsto = value;
				// Dropping the cached manager keeps the object reference from pointing at a
				// different row than the new Reportsto value; a later read of EmployeesPrior
				// returns null until it is set again.
				employeesPrior = null;
			}
		}
		
		protected long? _Bornincountryid
		{
			get { return bornincountryid; }
			set
			{
				// Equal values return early, so the cached country survives a reload that brings
				// back the same id.
				bool changed = value != _Bornincountryid;
				if (!changed) return;
				if (EntityState == EntityState.Synchronized) EntityState = EntityState.OutOfSync;
				bornincountryid = value;
				country_Bornincountryid = null;
			}
		}
		
		protected long? _Citizenofcountryid
		{
			get { return citizenofcountryid; }
			set
			{
				bool changed = value != _Citizenofcountryid;
				if (!changed) return;
				if (EntityState == EntityState.Synchronized) EntityState = EntityState.OutOfSync;
				citizenofcountryid = value;
				country_Citizenofcountryid = null;
			}
		}
		
		protected long? _Livesincountryid
		{
			get { return livesincountryid; }
			set
			{
				bool changed = value != _Livesincountryid;
				if (!changed) return;
				if (EntityState == EntityState.Synchronized) EntityState = EntityState.OutOfSync;
				livesincountryid = value;
				country_Livesincountryid = null;
			}
		}
		
		protected int? _Typeid
		{
			get { return typeid; }
			set
			{
				// Equal values return early, so the cached employee type survives a reload that
				// brings back the same id.
				bool changed = value != _Typeid;
				if (!changed) return;
				if (EntityState == EntityState.Synchronized) EntityState = EntityState.OutOfSync;
				typeid = value;
				employeetypeParent = null;
			}
		}
		
		#endregion

		#region Ctor
		
		/// <summary>
		/// Creates new entity of this type, based on EmployeesMeta class.
		/// </summary>
		public EmployeesEntity() : base(new EmployeesMeta())
        {
      		// With null checks off, the non-nullable getters Employeeid, Status and Typeid return
      		// 0 for an unset field instead of throwing NoNullAllowedException.
      		NullCheckEnabled = false;
		}
		
		/// <summary>
		/// Creates new entity of this type, based on EmployeesMeta class. 
		/// </summary>
		/// <remarks>Use this constructor to set the culture used for messages.</remarks>
        public EmployeesEntity(System.Globalization.CultureInfo messageSourceCulture) : this()
        {
            if (messageSourceCulture != null) MessageSource.CurrentCulture = messageSourceCulture;
		}

		/// <summary>
		/// Creates new entity of this type. 
		/// Should only be used by derived classes for passing custom EmployeesMeta instance to the base class.
		/// </summary>
		protected internal EmployeesEntity(EmployeesMeta dbTable) : base(dbTable)
		{
		}
	
		/// <summary>
		/// Creates new entity of this type, based on EmployeesMeta class. 
		/// </summary>
		/// <remarks>Use this constructor to set the culture used for messages.</remarks>
        public EmployeesEntity(System.Globalization.CultureInfo messageSourceCulture, int employeeid)
            : this()
        {
			// This goes through the tracked setter, but the entity is not Synchronized yet, so
			// setting the key does not mark it OutOfSync.
			_Employeeid = employeeid;
            // A null culture keeps the message culture the base object already uses.
            if (messageSourceCulture != null) MessageSource.CurrentCulture = messageSourceCulture;
		}

		/// <summary>
		/// Creates new entity of this type. 
		/// Should only be used by derived classes for passing custom EmployeesMeta instance to the base class.
		/// </summary>
		protected internal EmployeesEntity(EmployeesMeta dbTable, int employeeid)
            : base(dbTable)
        {
			_Employeeid = employeeid;
        }
		
		#endregion
		
		#region Internal Constructors
		
		/// <summary>
		/// Initializes a new instance of a <see cref="EmployeesEntity"/> class based on EmployeesMeta class,
		/// using passed DataRow for initial field values.
		/// </summary>
		/// <remarks>This method is used internally by the framework.</remarks>
		protected internal EmployeesEntity(DataRow row) : base(new EmployeesMeta()) {
			FromDataRow(row);
		}

		/// <summary>
		/// Initializes a new instance of a <see cref="EmployeesEntity"/> class based on EmployeesMeta class,
		/// using passed DataRow for initial field values.
		/// </summary>
		/// <remarks>This method is used internally by the framework.</remarks>
		protected internal EmployeesEntity(EmployeesMeta dbTable, DataRow row)
            : base(dbTable)
        {
			FromDataRow(row);
        }
		
		/// <summary>
		/// Initializes a new instance of a <see cref="EmployeesEntity" /> class, by copying Data from another <see cref="EmployeesEntity"/> instance.
		/// </summary>
		/// <remarks>This method is used internally by the framework.</remarks>
        protected internal EmployeesEntity(EmployeesEntity existing): base(existing.Table) { 
			// The copy shares the existing entity's metadata table instead of creating a new
			// EmployeesMeta.
			this.FromExistingEntity(existing);
		}
		
		/// <summary>
		/// Initializes a new instance of a <see cref="EmployeesEntity"/> class, using passed metadata, <see cref="EntityState"/> 
		/// and values of all fields.
		/// </summary>
		/// <remarks>This method is used internally by the framework.</remarks>
		private EmployeesEntity(IDbTable table, EntityState entityState, int? employeeid, string lastname, string firstname, string title, string titleofcourtesy, DateTime? birthdate, DateTime? hiredate, string address, string city, string region, string postalcode, string country, string homephone, string extension, byte[] photo, string notes, int? reportsto, string photopath, short? status, int? userid, long? bornincountryid, long? citizenofcountryid, long? livesincountryid, int? typeid) : base(table, DbTableClass, entityState) {

			// The fields are written directly, bypassing the tracked setters, so entityState is
			// taken as given and no parent references are cleared.
			this.employeeid = employeeid;
			this.lastname = lastname;
			this.firstname = firstname;
			this.title = title;
			this.titleofcourtesy = titleofcourtesy;
			this.birthdate = birthdate;
			this.hiredate = hiredate;
			this.address = address;
			this.city = city;
			this.region = region;
			this.postalcode = postalcode;
			this.country = country;
			this.homephone = homephone;
			this.extension = extension;
			this.photo = photo;
			this.notes = notes;
			this.reportsto = reportsto;
			this.photopath = photopath;
			this.status = status;
			this.userid = userid;
			this.bornincountryid = bornincountryid;
			this.citizenofcountryid = citizenofcountryid;
			this.livesincountryid = livesincountryid;
			this.typeid = typeid;
		}
	    #endregion Internal Constructors
		
        public override object[] GetPrimaryKeyValue()
        {
            // A null key yields null rather than an empty array, so an entity that has never had
            // Employeeid set reports no primary key.
            if (_Employeeid != null )
                return new object[]{_Employeeid};
            return null;
        }
		
        public override void FromDataRow(DataRow row)
        {
            object value;
            // A column that cannot be read yields DBNull, which the lines below treat as a null
            // field.
            value = AdoNetUtil.TryGetColumnValue(row, Table.Employeeid.PropertyName);
            _Employeeid = value == System.DBNull.Value ? (int?)null : System.Convert.ToInt32(value);
            value = AdoNetUtil.TryGetColumnValue(row, Table.Lastname.PropertyName);
            _Lastname = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
            value = AdoNetUtil.TryGetColumnValue(row, Table.Firstname.PropertyName);
            _Firstname = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
            value = AdoNetUtil.TryGetColumnValue(row, Table.Title.PropertyName);
            _Title = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
            value = AdoNetUtil.TryGetColumnValue(row, Table.Titleofcourtesy.PropertyName);
            _Titleofcourtesy = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
            value = AdoNetUtil.TryGetColumnValue(row, Table.Birthdate.PropertyName);
            _Birthdate = value == System.DBNull.Value ? (DateTime?)null : System.Convert.ToDateTime(value);
            value = AdoNetUtil.TryGetColumnValue(row, Table.Hiredate.PropertyName);
            _Hiredate = value == System.DBNull.Value ? (DateTime?)null : System.Convert.ToDateTime(value);
            value = AdoNetUtil.TryGetColumnValue(row, Table.Address.PropertyName);
            _Address = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
            value = AdoNetUtil.TryGetColumnValue(row, Table.City.PropertyName);
            _City = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
            value = AdoNetUtil.TryGetColumnValue(row, Table.Region.PropertyName);
            _Region = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
            value = AdoNetUtil.TryGetColumnValue(row, Table.Postalcode.PropertyName);
            _Postalcode = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
            value = AdoNetUtil.TryGetColumnValue(row, Table.Country.PropertyName);
            _Country = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
            value = AdoNetUtil.TryGetColumnValue(row, Table.Homephone.PropertyName);
            _Homephone = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
            value = AdoNetUtil.TryGetColumnValue(row, Table.Extension.PropertyName);
            _Extension = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
            value = AdoNetUtil.TryGetColumnValue(row, Table.Photo.PropertyName);
            // Cast rather than converted, so the column must hold a byte array or DBNull.
            _Photo = value != System.DBNull.Value ? (byte[])value : null;
            value = AdoNetUtil.TryGetColumnValue(row, Table.Notes.PropertyName);
            _Notes = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
            value = AdoNetUtil.TryGetColumnValue(row, Table.Reportsto.PropertyName);
            _Reportsto = value == System.DBNull.Value ? (int?)null : System.Convert.ToInt32(value);
            value = AdoNetUtil.TryGetColumnValue(row, Table.Photopath.PropertyName);
            _Photopath = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
            value = AdoNetUtil.TryGetColumnValue(row, Table.Status.PropertyName);
            _Status = value == System.DBNull.Value ? (short?)null : System.Convert.ToInt16(value);
            value = AdoNetUtil.TryGetColumnValue(row, Table.Userid.PropertyName);
            _Userid = value == System.DBNull.Value ? (int?)null : System.Convert.ToInt32(value);
            value = AdoNetUtil.TryGetColumnValue(row, Table.Bornincountryid.PropertyName);
            _Bornincountryid = value == System.DBNull.Value ? (long?)null : System.Convert.ToInt64(value);
            value = AdoNetUtil.TryGetColumnValue(row, Table.Citizenofcountryid.PropertyName);
            _Citizenofcountryid = value == System.DBNull.Value ? (long?)null : System.Convert.ToInt64(value);
            value = AdoNetUtil.TryGetColumnValue(row, Table.Livesincountryid.PropertyName);
            _Livesincountryid = value == System.DBNull.Value ? (long?)null : System.Convert.ToInt64(value);
            value = AdoNetUtil.TryGetColumnValue(row, Table.Typeid.PropertyName);
            _Typeid = value == System.DBNull.Value ? (int?)null : System.Convert.ToInt32(value);
            // The fields are set through the tracked setters first, so the entity only ends up
            // Synchronized when the row itself is Unchanged; Added or Modified rows leave whatever
            // state the setters produced.
            bool unchanged = row.RowState == DataRowState.Unchanged;
            if (unchanged) EntityState = EntityState.Synchronized;
		}
		
		public override void FromDataRow(DataRow row, IDbTable fieldMetaData)
		{
            IDbColumn column;
            object value;
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Employeeid.PropertyName);
            // A property with no matching column in fieldMetaData is treated as DBNull, so a
            // partial column set clears the fields it leaves out instead of keeping their old
            // values.
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Employeeid = value == System.DBNull.Value ? (int?)null : System.Convert.ToInt32(value);
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Lastname.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Lastname = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Firstname.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Firstname = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Title.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Title = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Titleofcourtesy.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Titleofcourtesy = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Birthdate.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Birthdate = value == System.DBNull.Value ? (DateTime?)null : System.Convert.ToDateTime(value);
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Hiredate.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Hiredate = value == System.DBNull.Value ? (DateTime?)null : System.Convert.ToDateTime(value);
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Address.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Address = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.City.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _City = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Region.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Region = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Postalcode.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Postalcode = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Country.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Country = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Homephone.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Homephone = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Extension.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Extension = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Photo.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Photo = value != System.DBNull.Value ? (byte[])value : null;
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Notes.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Notes = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Reportsto.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Reportsto = value == System.DBNull.Value ? (int?)null : System.Convert.ToInt32(value);
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Photopath.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Photopath = value != System.DBNull.Value ? System.Convert.ToString(value) : null;
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Status.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Status = value == System.DBNull.Value ? (short?)null : System.Convert.ToInt16(value);
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Userid.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Userid = value == System.DBNull.Value ? (int?)null : System.Convert.ToInt32(value);
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Bornincountryid.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Bornincountryid = value == System.DBNull.Value ? (long?)null : System.Convert.ToInt64(value);
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Citizenofcountryid.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Citizenofcountryid = value == System.DBNull.Value ? (long?)null : System.Convert.ToInt64(value);
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Livesincountryid.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Livesincountryid = value == System.DBNull.Value ? (long?)null : System.Convert.ToInt64(value);
			
            column = fieldMetaData.Columns.GetByPropertyName(Table.Typeid.PropertyName);
            value = column != null ? AdoNetUtil.GetColumnValue(row, column) : System.DBNull.Value;
            _Typeid = value == System.DBNull.Value ? (int?)null : System.Convert.ToInt32(value);
			
            // Same rule as the other overload: only an Unchanged row marks the entity
            // Synchronized.
            bool unchanged = row.RowState == DataRowState.Unchanged;
            if(unchanged) EntityState = EntityState.Synchronized;
		}
		
		// Converts any DataRow to an instance of this class.
		public static explicit operator EmployeesEntity(DataRow row)
		{
			// Builds a new entity from the row with fresh metadata; the row must expose columns
			// named after the entity's properties.
			return new EmployeesEntity(row);
		}
		
		public override object [] ToObjectArray()
        {
            // The order of the 24 slots must match FromObjectArray, NewEntity and NewPartialEntity
            // index for index; reordering one without the others moves values into the wrong
            // fields.
            return new object[24] {		
				_Employeeid == null ? null : (object)_Employeeid.Value, 
				_Lastname == null ? null : (object)_Lastname,
				_Firstname == null ? null : (object)_Firstname,
				_Title == null ? null : (object)_Title,
				_Titleofcourtesy == null ? null : (object)_Titleofcourtesy,
				_Birthdate == null ? null : (object)_Birthdate.Value, 
				_Hiredate == null ? null : (object)_Hiredate.Value, 
				_Address == null ? null : (object)_Address,
				_City == null ? null : (object)_City,
				_Region == null ? null : (object)_Region,
				_Postalcode == null ? null : (object)_Postalcode,
				_Country == null ? null : (object)_Country,
				_Homephone == null ? null : (object)_Homephone,
				_Extension == null ? null : (object)_Extension,
				(byte[])(_Photo == null ? null : (object)_Photo), 
				_Notes == null ? null : (object)_Notes,
				_Reportsto == null ? null : (object)_Reportsto.Value, 
				_Photopath == null ? null : (object)_Photopath,
				_Status == null ? null : (object)_Status.Value, 
				_Userid == null ? null : (object)_Userid.Value, 
				_Bornincountryid == null ? null : (object)_Bornincountryid.Value, 
				_Citizenofcountryid == null ? null : (object)_Citizenofcountryid.Value, 
				_Livesincountryid == null ? null : (object)_Livesincountryid.Value, 
				_Typeid == null ? null : (object)_Typeid.Value
			};
		}
		
        public override void FromObjectArray(object[] entityValues)
        {
            // The array must hold at least 24 entries in the order ToObjectArray writes them, or
            // indexing throws. Null gives a null field, and each value goes through the tracked
            // setters, so a Synchronized entity becomes OutOfSync wherever a value differs.
            _Employeeid = entityValues[0]==null ? null : (int?)System.Convert.ToInt32(entityValues[0]);
            _Lastname = entityValues[1] != null ? System.Convert.ToString(entityValues[1]) : null;
            _Firstname = entityValues[2] != null ? System.Convert.ToString(entityValues[2]) : null;
            _Title = entityValues[3] != null ? System.Convert.ToString(entityValues[3]) : null;
            _Titleofcourtesy = entityValues[4] != null ? System.Convert.ToString(entityValues[4]) : null;
            _Birthdate = entityValues[5]==null ? null : (DateTime?)System.Convert.ToDateTime(entityValues[5]);
            _Hiredate = entityValues[6]==null ? null : (DateTime?)System.Convert.ToDateTime(entityValues[6]);
            _Address = entityValues[7] != null ? System.Convert.ToString(entityValues[7]) : null;
            _City = entityValues[8] != null ? System.Convert.ToString(entityValues[8]) : null;
            _Region = entityValues[9] != null ? System.Convert.ToString(entityValues[9]) : null;
            _Postalcode = entityValues[10] != null ? System.Convert.ToString(entityValues[10]) : null;
            _Country = entityValues[11] != null ? System.Convert.ToString(entityValues[11]) : null;
            _Homephone = entityValues[12] != null ? System.Convert.ToString(entityValues[12]) : null;
            _Extension = entityValues[13] != null ? System.Convert.ToString(entityValues[13]) : null;
            // The photo is cast, not converted, so slot 14 must already hold a byte array or be
            // null.
            _Photo = entityValues[14] != null ? (byte[])entityValues[14] : null;
            _Notes = entityValues[15] != null ? System.Convert.ToString(entityValues[15]) : null;
            _Reportsto = entityValues[16]==null ? null : (int?)System.Convert.ToInt32(entityValues[16]);
            _Photopath = entityValues[17] != null ? System.Convert.ToString(entityValues[17]) : null;
            _Status = entityValues[18]==null ? null : (short?)System.Convert.ToInt16(entityValues[18]);
            _Userid = entityValues[19]==null ? null : (int?)System.Convert.ToInt32(entityValues[19]);
            _Bornincountryid = entityValues[20]==null ? null : (long?)System.Convert.ToInt64(entityValues[20]);
            _Citizenofcountryid = entityValues[21]==null ? null : (long?)System.Convert.ToInt64(entityValues[21]);
            _Livesincountryid = entityValues[22]==null ? null : (long?)System.Convert.ToInt64(entityValues[22]);
            _Typeid = entityValues[23]==null ? null : (int?)System.Convert.ToInt32(entityValues[23]);
        }

		
        public override IEntity GetParent(DbRelation foreignKey)
        {
            IEntity parent;
            // The relation is matched by its foreign key fields, not by reference, so an
            // equivalent DbRelation built elsewhere still resolves. Any other relation throws.
            if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Bornincountryid)) parent = Country_Bornincountryid;
            else if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Citizenofcountryid)) parent = Country_Citizenofcountryid;
            else if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Livesincountryid)) parent = Country_Livesincountryid;
            else if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Reportsto)) parent = EmployeesPrior;
            else if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Typeid)) parent = EmployeetypeParent;
            else throw new Exception("Provided FK doesn't match any FK defined in the EmployeesMeta class.");
            return parent;
        }

        public override void SetParent(DbRelation foreignKey, IEntity entity)
        {
            // The cast throws if the entity's type does not fit the relation, for example an
            // EmployeesEntity passed for a country relation.
            if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Bornincountryid)) Country_Bornincountryid = (CountryEntity)entity;
            else if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Citizenofcountryid)) Country_Citizenofcountryid = (CountryEntity)entity;
            else if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Livesincountryid)) Country_Livesincountryid = (CountryEntity)entity;
            else if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Reportsto)) EmployeesPrior = (EmployeesEntity)entity;
            else if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Typeid)) EmployeetypeParent = (EmployeetypeEntity)entity;
            else throw new Exception("Provided FK doesn't match any FK defined in the EmployeesMeta class.");
        }
		
        /// <summary>Represents database field Employees.Employeeid.</summary>
        /// <remarks>Primary Key.</remarks>
        /// <exception cref="System.Data.NoNullAllowedException">The value should not be null.</exception>
        public virtual int Employeeid 
		{ 
            get { 
				// A missing key reads as 0 when null checks are off, which cannot be told apart
				// from a real key of 0.
				if (_Employeeid == null)
                {
                    if (NullCheckEnabled)
                        throw new NoNullAllowedException("EmployeesEntity.get_Employeeid: Employeeid is not set yet.");
                    else
                        return 0;
                }
                return _Employeeid.Value;
            } 
            set { _Employeeid = value; }
		}
		
        /// <summary>Represents database field Employees.Lastname.</summary>
        public virtual string Lastname 
		{ 
            get { return _Lastname; } 
            set { _Lastname = value; }
		}
		
        /// <summary>Represents database field Employees.Firstname.</summary>
        public virtual string Firstname 
		{ 
            get { return _Firstname; } 
            set { _Firstname = value; }
		}
		
        /// <summary>Represents database field Employees.Title.</summary>
        public virtual string Title 
		{ 
            get { return _Title; } 
            set { _Title = value; }
		}
		
        /// <summary>Represents database field Employees.Titleofcourtesy.</summary>
        public virtual string Titleofcourtesy 
		{ 
            get { return _Titleofcourtesy; } 
            set { _Titleofcourtesy = value; }
		}
		
        /// <summary>Represents database field Employees.Birthdate.</summary>
        public virtual DateTime? Birthdate 
		{ 
            get { return _Birthdate; } 
            set { _Birthdate = value; }
		}
		
        /// <summary>Represents database field Employees.Hiredate.</summary>
        public virtual DateTime? Hiredate 
		{ 
            get { return _Hiredate; } 
            set { _Hiredate = value; }
		}
		
        /// <summary>Represents database field Employees.Address.</summary>
        public virtual string Address 
		{ 
            get { return _Address; } 
            set { _Address = value; }
		}
		
        /// <summary>Represents database field Employees.City.</summary>
        public virtual string City 
		{ 
            get { return _City; } 
            set { _City = value; }
		}
		
        /// <summary>Represents database field Employees.Region.</summary>
        public virtual string Region 
		{ 
            get { return _Region; } 
            set { _Region = value; }
		}
		
        /// <summary>Represents database field Employees.Postalcode.</summary>
        public virtual string Postalcode 
		{ 
            get { return _Postalcode; } 
            set { _Postalcode = value; }
		}
		
        /// <summary>Represents database field Employees.Country.</summary>
        public virtual string Country 
		{ 
            get { return _Country; } 
            set { _Country = value; }
		}
		
        /// <summary>Represents database field Employees.Homephone.</summary>
        public virtual string Homephone 
		{ 
            get { return _Homephone; } 
            set { _Homephone = value; }
		}
		
        /// <summary>Represents database field Employees.Extension.</summary>
        public virtual string Extension 
		{ 
            get { return _Extension; } 
            set { _Extension = value; }
		}
		
        /// <summary>Represents database field Employees.Photo.</summary>
        public virtual byte[] Photo 
		{ 
            get { return _Photo; } 
            set { _Photo = value; }
		}
		
        /// <summary>Represents database field Employees.Notes.</summary>
        public virtual string Notes 
		{ 
            get { return _Notes; } 
            set { _Notes = value; }
		}
		
        /// <summary>Represents database field Employees.Reportsto.</summary>
        public virtual int? Reportsto 
		{ 
            get { return _Reportsto; } 
            set { _Reportsto = value; }
		}
		
        /// <summary>Represents database field Employees.Photopath.</summary>
        public virtual string Photopath 
		{ 
            get { return _Photopath; } 
            set { _Photopath = value; }
		}
		
        /// <summary>Represents database field Employees.Status.</summary>
        /// <exception cref="System.Data.NoNullAllowedException">The value should not be null.</exception>
        public virtual short Status 
		{ 
            get { 
				// The same null rule as Employeeid applies: 0 when checks are off, otherwise an
				// exception.
				if (_Status == null)
                {
                    if (NullCheckEnabled)
                        throw new NoNullAllowedException("EmployeesEntity.get_Status: Status is not set yet.");
                    else
                        return 0;
                }
                return _Status.Value;
            } 
            set { _Status = value; }
		}
		
        /// <summary>Represents database field Employees.Userid.</summary>
        public virtual int? Userid 
		{ 
            get { return _Userid; } 
            set { _Userid = value; }
		}
		
        /// <summary>Represents database field Employees.Bornincountryid.</summary>
        public virtual long? Bornincountryid 
		{ 
            get { return _Bornincountryid; } 
            set { _Bornincountryid = value; }
		}
		
        /// <summary>Represents database field Employees.Citizenofcountryid.</summary>
        public virtual long? Citizenofcountryid 
		{ 
            get { return _Citizenofcountryid; } 
            set { _Citizenofcountryid = value; }
		}
		
        /// <summary>Represents database field Employees.Livesincountryid.</summary>
        public virtual long? Livesincountryid 
		{ 
            get { return _Livesincountryid; } 
            set { _Livesincountryid = value; }
		}
		
        /// <summary>Represents database field Employees.Typeid.</summary>
        /// <exception cref="System.Data.NoNullAllowedException">The value should not be null.</exception>
        public virtual int Typeid 
		{ 
            get { 
				// The same null rule as Employeeid applies: 0 when checks are off, otherwise an
				// exception.
				if (_Typeid == null)
                {
                    if (NullCheckEnabled)
                        throw new NoNullAllowedException("EmployeesEntity.get_Typeid: Typeid is not set yet.");
                    else
                        return 0;
                }
                return _Typeid.Value;
            } 
            set { _Typeid = value; }
		}
		
        /// <summary>Represents a foreign key in the Employees table, the Country table is a parent for the current table in the this relation.</summary>
        /// <remarks><para>If a CountryEntity instance is assigned to this property, its Id 
		/// will be assigned to the Bornincountryid.</para>
		/// <para>If you assign new value to this property, and this entity is in <see cref="RentaRel.Core.EntityState.Synchronized"/> state,
		/// it will become modified.</para>
		/// <para>If you assign value null value to this property, Bornincountryid will be set to null value as well.</para></remarks>
        public virtual CountryEntity Country_Bornincountryid
		{
            get { return country_Bornincountryid; }
            set {
                // Setting the id first clears the cached country through the tracked setter; it is
                // then restored on the next line. Reversing the two steps would leave the
                // reference null.
                if (value != null)
                {
					_Bornincountryid = value.Id;
                }
                else
                {
					_Bornincountryid = null;
                }

                country_Bornincountryid = value;
            }
        }
        /// <summary>Represents a foreign key in the Employees table, the Country table is a parent for the current table in the this relation.</summary>
        /// <remarks><para>If a CountryEntity instance is assigned to this property, its Id 
		/// will be assigned to the Citizenofcountryid.</para>
		/// <para>If you assign new value to this property, and this entity is in <see cref="RentaRel.Core.EntityState.Synchronized"/> state,
		/// it will become modified.</para>
		/// <para>If you assign value null value to this property, Citizenofcountryid will be set to null value as well.</para></remarks>
        public virtual CountryEntity Country_Citizenofcountryid
		{
            get { return country_Citizenofcountryid; }
            set {
                // The id is written before the reference, because writing the id drops the cached
                // parent.
                if (value != null)
                {
					_Citizenofcountryid = value.Id;
                }
                else
                {
					_Citizenofcountryid = null;
                }

                country_Citizenofcountryid = value;
            }
        }
        /// <summary>Represents a foreign key in the Employees table, the Country table is a parent for the current table in the this relation.</summary>
        /// <remarks><para>If a CountryEntity instance is assigned to this property, its Id 
		/// will be assigned to the Livesincountryid.</para>
		/// <para>If you assign new value to this property, and this entity is in <see cref="RentaRel.Core.EntityState.Synchronized"/> state,
		/// it will become modified.</para>
		/// <para>If you assign value null value to this property, Livesincountryid will be set to null value as well.</para></remarks>
        public virtual CountryEntity Country_Livesincountryid
		{
            get { return country_Livesincountryid; }
            set {
                // The id is written before the reference, because writing the id drops the cached
                // parent.
                if (value != null)
                {
					_Livesincountryid = value.Id;
                }
                else
                {
					_Livesincountryid = null;
                }

                country_Livesincountryid = value;
            }
        }
        /// <summary>Represents a foreign key in the Employees table, the Employees table is a parent for the current table in the this relation.</summary>
        /// <remarks><para>If an EmployeesEntity instance is assigned to this property, its Employeeid 
		/// will be assigned to the Reportsto.</para>
		/// <para>If you assign new value to this property, and this entity is in <see cref="RentaRel.Core.EntityState.Synchronized"/> state,
		/// it will become modified.</para>
		/// <para>If you assign value null value to this property, Reportsto will be set to null value as well.</para></remarks>
        public virtual EmployeesEntity EmployeesPrior
		{
            get { return employeesPrior; }
            set {
                if (value != null)
                {
					// If the manager's Employeeid is unset and null checks are off, Employeeid
					// reads 0, so Reportsto becomes 0 rather than null.
					_Reportsto = value.Employeeid;
                }
                else
                {
					_Reportsto = null;
                }

                employeesPrior = value;
            }
        }
        /// <summary>Represents a foreign key in the Employees table, the Employeetype table is a parent for the current table in the this relation.</summary>
        /// <remarks><para>If an EmployeetypeEntity instance is assigned to this property, its Id 
		/// will be assigned to the Typeid.</para>
		/// <para>If you assign new value to this property, and this entity is in <see cref="RentaRel.Core.EntityState.Synchronized"/> state,
		/// it will become modified.</para></remarks>
        public virtual EmployeetypeEntity EmployeetypeParent
		{
            get { return employeetypeParent; }
            set {
                // The id is written before the reference, because writing the id drops the cached
                // parent.
                if (value != null)
                {
					// Changing Typeid through this property marks a Synchronized entity OutOfSync,
					// just as the other parent setters do.
					_Typeid = value.Id;
                }
                else
                {
					_Typeid = null;
                }

                employeetypeParent = value;
            }
        }
		
		#region Public Methods
		/// <summary>Creates a new instance of the EmployeesEntity class by given table and field values.</summary>
		/// <remarks>Is used by data access framework. Use of this method is not recommended because
		/// number and order of provided values must match number and order of fields defined for
		/// the current entity class.</remarks>
        public static EmployeesEntity NewEntity(IDbTable table, EntityState entityState, params object[] values) {
            // Employeeid, Lastname, Firstname, Status and Typeid are cast directly, so a null or
            // DBNull in positions 0, 1, 2, 18 or 23 fails here; every other position may be null
            // or DBNull.
            return new EmployeesEntity(table, entityState, 
				(int)values[0], 
				(string)values[1], 
				(string)values[2], 
				(string)TypeUtil.ReplaceDbNull(values[3]), 
				(string)TypeUtil.ReplaceDbNull(values[4]), 
				TypeUtil.CastTo<DateTime>(values[5]), 
				TypeUtil.CastTo<DateTime>(values[6]), 
				(string)TypeUtil.ReplaceDbNull(values[7]), 
				(string)TypeUtil.ReplaceDbNull(values[8]), 
				(string)TypeUtil.ReplaceDbNull(values[9]), 
				(string)TypeUtil.ReplaceDbNull(values[10]), 
				(string)TypeUtil.ReplaceDbNull(values[11]), 
				(string)TypeUtil.ReplaceDbNull(values[12]), 
				(string)TypeUtil.ReplaceDbNull(values[13]), 
				(byte[])TypeUtil.ReplaceDbNull(values[14]), 
				(string)TypeUtil.ReplaceDbNull(values[15]), 
				TypeUtil.CastTo<int>(values[16]), 
				(string)TypeUtil.ReplaceDbNull(values[17]), 
				(short)values[18], 
				TypeUtil.CastTo<int>(values[19]), 
				TypeUtil.CastTo<long>(values[20]), 
				TypeUtil.CastTo<long>(values[21]), 
				TypeUtil.CastTo<long>(values[22]), 
				(int)values[23]);
        }

        /// <summary>Creates a new instance of the EmployeesEntity class by given table and field values.</summary>
		/// <remarks>Is used by data access framework. Use of this method is not recommended because
		/// number and order of provided values must match number and order of fields defined for
		/// the current entity class. Values which are not present may be null or DBNull.</remarks>
        public static EmployeesEntity NewPartialEntity(IDbTable table, EntityState entityState, params object[] values) {
            // Unlike NewEntity, every position may be null or DBNull, which suits a row that was
            // read with only some of its columns.
            return new EmployeesEntity(table, entityState, 
				TypeUtil.CastTo<int>(values[0]), 
				(string)TypeUtil.ReplaceDbNull(values[1]), 
				(string)TypeUtil.ReplaceDbNull(values[2]), 
				(string)TypeUtil.ReplaceDbNull(values[3]), 
				(string)TypeUtil.ReplaceDbNull(values[4]), 
				TypeUtil.CastTo<DateTime>(values[5]), 
				TypeUtil.CastTo<DateTime>(values[6]), 
				(string)TypeUtil.ReplaceDbNull(values[7]), 
				(string)TypeUtil.ReplaceDbNull(values[8]), 
				(string)TypeUtil.ReplaceDbNull(values[9]), 
				(string)TypeUtil.ReplaceDbNull(values[10]), 
				(string)TypeUtil.ReplaceDbNull(values[11]), 
				(string)TypeUtil.ReplaceDbNull(values[12]), 
				(string)TypeUtil.ReplaceDbNull(values[13]), 
				(byte[])TypeUtil.ReplaceDbNull(values[14]), 
				(string)TypeUtil.ReplaceDbNull(values[15]), 
				TypeUtil.CastTo<int>(values[16]), 
				(string)TypeUtil.ReplaceDbNull(values[17]), 
				TypeUtil.CastTo<short>(values[18]), 
				TypeUtil.CastTo<int>(values[19]), 
				TypeUtil.CastTo<long>(values[20]), 
				TypeUtil.CastTo<long>(values[21]), 
				TypeUtil.CastTo<long>(values[22]), 
				TypeUtil.CastTo<int>(values[23]));
        }
		#endregion
		
		protected override TextSourceInitializer EnsureMessageSource
		{
			// Message texts for this entity come from the shared catalog.
			get { return Catalog.GetTextSourceInitializer(); }
		}
		
		public override IDataObjectDescriptor GetDataObjectDescriptor() {
			return EmployeesEntityDescriptor.Instance;
		}
		
		public override BusinessRuleCollection Validate(ValidationLevel level)
		{
			// Auto-increment fields are skipped, so a new entity whose key the database will
			// assign still passes the field checks.
			BusinessRuleCollection rules = OrmUtil.CheckFieldConstraints(this, OrmUtil.CheckFieldConstraintsFlags.Default);
			// Only the rules that fail are returned; an empty collection means the entity is
			// valid.
			return rules.GetBrokenRules();
		}
		
		public override void SetModifiedBy(IActor actionInitiator) {
			base.SetModifiedBy(actionInitiator);
        }
	}
}
