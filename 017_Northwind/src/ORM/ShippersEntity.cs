using System;
using System.Data;

using RentaRel.Core;
using RentaRel.BusinessLayer;
using System.Globalization;
using RentaRel.BusinessLayer.Localization;


namespace Northwind.ORM
{
    /// <summary>This is the base class for the "ShippersEntity" entity.</summary>
    [Serializable]
    public class ShippersEntity : DataObjectBase
    {

        #region Backing fields (constructors, implementations of the base class methods)

        /// <summary>Backing field for Shipperid.</summary>
        private int? shipperid;

        /// <summary>Backing field for Companyname.</summary>
        private string companyname;

        /// <summary>Backing field for Phone.</summary>
        private string phone;

        /// <summary>Backing field for Status.</summary>
        private short? status;

        /// <summary>Sets the backing field for Shipperid. When the entity is unmodified and the value changes, the entity is set to "modified" state.</summary>
        protected int? _Shipperid { get { return shipperid; } set { if (EntityState == EntityState.NotModified) { if (value != shipperid) EntityState = EntityState.Modified; } shipperid = value; } }

        /// <summary>Sets the backing field for Companyname. When the entity is unmodified and the value changes, the entity is set to "modified" state.</summary>
        protected string _Companyname { get { return companyname; } set { if (EntityState == EntityState.NotModified) { if (value != companyname) EntityState = EntityState.Modified; } companyname = value; } }

        /// <summary>Sets the backing field for Phone. When the entity is unmodified and the value changes, the entity is set to "modified" state.</summary>
        protected string _Phone { get { return phone; } set { if (EntityState == EntityState.NotModified) { if (value != phone) EntityState = EntityState.Modified; } phone = value; } }

        /// <summary>Sets the backing field for Status. When the entity is unmodified and the value changes, the entity is set to "modified" state.</summary>
        protected short? _Status { get { return status; } set { if (EntityState == EntityState.NotModified) { if (value != status) EntityState = EntityState.Modified; } status = value; } }




        /// <summary>Static metadata information that holds the table mappings for database objects used by this class.</summary>
        private static readonly Type DbTableClass = typeof(ShippersMeta);

        /// <summary>Returns a new instance of "ShippersEntity" object with a metadata pointing to the "default" instance of "ShippersMeta" table object.
        /// The object can directly be saved to the database ("INSERT" action) with "SubmitChanges" method.
        /// When adding a new object, then do not specify a primary key value, instead specify at least all non-nullable columns.</summary>
        public ShippersEntity() : base(new ShippersMeta()) { NullCheckEnabled = false; }

        /// <summary>Returns a new instance of "ShippersEntity" entity with a metadata pointing to the "default" instance of "ShippersMeta" table object and specifies culture information for validation messages and exceptions.</summary>
        /// <param name="messageSourceCulture">Gets or sets the current culture (locale) for the assigned message source. This can be used to provide locale-specific message, for example, in different languages.</param>
        public ShippersEntity(CultureInfo messageSourceCulture) : this() { if (messageSourceCulture != null) MessageSource.CurrentCulture = messageSourceCulture; }

        /// <summary>Constructor protected: use "NewEntity" methods to create new entity objects.</summary>
        protected internal ShippersEntity(ShippersMeta dbTable) : base(dbTable) { }
     
        /// <summary>Returns a new instance of "ShippersEntity" object with a metadata pointing to the "default" instance of "ShippersMeta" table object with a primary key value set.
        /// A primary key is loaded in the entity instance, but all other properties are unassigned.
        /// When a primary key values is specified, then executing "SubmitChanges" method will result in an "UPDATE" query.</summary>
        /// <param name="messageSourceCulture">Gets or sets the current culture (locale) for the assigned message source. This can be used to provide locale-specific message, for example, in different languages.</param>
        /// <param name="shipperid">Will be assigned to the the "Shipperid" property.</param>
        public ShippersEntity(CultureInfo messageSourceCulture, int shipperid) : this() { _Shipperid = shipperid; if (messageSourceCulture != null) MessageSource.CurrentCulture = messageSourceCulture; }

        /// <summary>Constructor protected: use "NewEntity" methods to create new entity objects.</summary>
        protected internal ShippersEntity(ShippersMeta dbTable, int shipperid) : base(dbTable) { _Shipperid = shipperid; }

        /// <summary>Constructor protected: use "NewEntity" methods to create new entity objects.</summary>
        protected internal ShippersEntity(DataRow row) : base(new ShippersMeta()) { FromDataRow(row); }

        /// <summary>Constructor protected: use "NewEntity" methods to create new entity objects.</summary>
        protected internal ShippersEntity(ShippersMeta dbTable, DataRow row) : base(dbTable) { FromDataRow(row); }

        /// <summary>Constructor protected: use "NewEntity" methods to create new entity objects.</summary>
        protected internal ShippersEntity(ShippersEntity existing) : base(existing.Table) { FromExistingEntity(existing); }

        /// <summary>Constructor protected: use "NewEntity" methods to create new entity objects.</summary>
        private ShippersEntity(IDbTable table, EntityState entityState, 
                        int? shipperid, 
                        string companyname, 
                        string phone, 
                        short? status) : base(table, DbTableClass, entityState)
        {
            // The fields are assigned directly so that EntityState keeps the state passed in and
            // the setters cannot switch it to Modified.
            this.shipperid = shipperid;
            this.companyname = companyname;
            this.phone = phone;
            this.status = status;
        }

        /// <summary>Returns the value for a primary key if a primary key value is loaded in the entity instance. 
        /// If a No primary key is defined on this entity then this method always returns null.</summary>
        /// <returns>An array of objects containing the primary key values, or null.</returns>
        public override object[] GetPrimaryKeyValue()
        {
            // A null return means no primary key is loaded, so SubmitChanges treats the entity as
            // a new row to insert.
            if (_Shipperid != null) return new object[] { _Shipperid.Value}; else return null;
        }

        /// <summary>Loads entity values for properties of this entity from the passed DataRow object.</summary>
        /// <param name="row">The DataRow with column names and column values to be used for populating entity data.</param>
        public override void FromDataRow(DataRow row)
        {
            object val;

            // Each value goes through the tracking setters, so loading marks a NotModified entity
            // as Modified; the row state check at the end sets it back.
            val = AdoNetUtil.TryGetColumnValue(row, Table.Shipperid.PropertyName);
                // DBNull becomes null, and any other value is converted, which throws if it cannot
                // become an int.
                _Shipperid = val == DBNull.Value ? null : (int?)Convert.ToInt32(val);

            val = AdoNetUtil.TryGetColumnValue(row, Table.Companyname.PropertyName);
                _Companyname = val == DBNull.Value ? null : Convert.ToString(val);

            val = AdoNetUtil.TryGetColumnValue(row, Table.Phone.PropertyName);
                _Phone = val == DBNull.Value ? null : Convert.ToString(val);

            val = AdoNetUtil.TryGetColumnValue(row, Table.Status.PropertyName);
                _Status = val == DBNull.Value ? null : (short?)Convert.ToInt16(val);

            // The entity returns to NotModified only if the DataRow is Unchanged; for any other
            // row state it keeps what the setters set.
            bool isNoneModified = row.RowState == DataRowState.Unchanged;
            if (isNoneModified) EntityState = EntityState.NotModified;
        }

        /// <summary>Loads entity values for properties of this entity from the passed DataRow object.</summary>
        /// <param name="row">A DataRow with column name mapping defined using the fieldMetaData parameter and values for loading entity data.</param>
        /// <param name="fieldMetaData">Mapping of column names to properties on this entity.</param>
        public override void FromDataRow(DataRow row, IDbTable fieldMetaData)
        {
            IDbColumn col;
            object val;

            // A property missing from fieldMetaData is read as DBNull, so the field is set to null
            // instead of keeping its old value.
            col = fieldMetaData.Columns.GetByPropertyName(Table.Shipperid.PropertyName);
            val = col != null ? AdoNetUtil.GetColumnValue(row, col) : DBNull.Value;
            _Shipperid = val == DBNull.Value ? null : (int?)Convert.ToInt32(val);

            col = fieldMetaData.Columns.GetByPropertyName(Table.Companyname.PropertyName);
            val = col != null ? AdoNetUtil.GetColumnValue(row, col) : DBNull.Value;
            _Companyname = val == DBNull.Value ? null : Convert.ToString(val);

            col = fieldMetaData.Columns.GetByPropertyName(Table.Phone.PropertyName);
            val = col != null ? AdoNetUtil.GetColumnValue(row, col) : DBNull.Value;
            _Phone = val == DBNull.Value ? null : Convert.ToString(val);

            col = fieldMetaData.Columns.GetByPropertyName(Table.Status.PropertyName);
            val = col != null ? AdoNetUtil.GetColumnValue(row, col) : DBNull.Value;
            _Status = val == DBNull.Value ? null : (short?)Convert.ToInt16(val);

            // As in the other overload, only an Unchanged row resets the state to NotModified.
            bool isNoneModified = row.RowState == DataRowState.Unchanged;
            if (isNoneModified) EntityState = EntityState.NotModified;
        }

        /// <summary>Explicit cast operator from a DataRow to a ShippersEntity object. Uses the constructor that accepts a DataRow to perform the mapping.</summary>
        public static explicit operator ShippersEntity(DataRow row)
            => new ShippersEntity(row);

        /// <summary>Used internally for building generic entity SQL queries and for duplicating entities.
        /// This method should be used with caution. There are no guarantees that in the future the number of returned objects in the array will always be the same.
        /// If possible it is recommended to use strongly-typed properties instead of this method.</summary>
        /// <returns>An object array containing entity property values.</returns>
        public override object[] ToObjectArray()
            => new object[] { 
                      _Shipperid == null ? null : (object)_Shipperid.Value,
                      _Companyname == null ? null : (object)_Companyname,
                      _Phone == null ? null : (object)_Phone,
                      _Status == null ? null : (object)_Status.Value};

        /// <summary>Used internally from building generic entity SQL queries and for duplicating entities.
        /// This method should be used with caution. There are no guarantees that in the future the number of returned objects in the array will always be the same.
        /// If possible it is recommended to use strongly-typed properties instead of this method.</summary>
        /// <param name="entityValues">An object array containing entity property values.</param>
        public override void FromObjectArray(object[] entityValues)
        {
            // The positions 0..3 must match ToObjectArray: Shipperid, Companyname, Phone, Status;
            // a shorter array throws.
            _Shipperid = entityValues[0] == null ? null : (int?)Convert.ToInt32(entityValues[0]);
            _Companyname = entityValues[1] == null ? null : Convert.ToString(entityValues[1]);
            _Phone = entityValues[2] == null ? null : Convert.ToString(entityValues[2]);
            _Status = entityValues[3] == null ? null : (short?)Convert.ToInt16(entityValues[3]);
        }



        /// <summary>This method supports the ORM framework infrastructure and is not intended to be used directly from your code.</summary>
        public override IEntity GetParent(DbRelation foreignKey)
        {
            // Shippers has no foreign keys, so any parent lookup fails.
            throw new Exception("No foreign keys are defined in the ShippersMeta class.");
        }

        /// <summary>This method supports the ORM framework infrastructure and is not intended to be used directly from your code.</summary>
        public override void SetParent(DbRelation foreignKey, IEntity entity)
        {
            throw new Exception("No foreign keys are defined in the ShippersMeta class.");
        }

       

        #endregion

        #region Table, Column and RelationshipValue accessors (type-safe access and value get/set methods)
        /// <summary>Provides strongly-typed access to the database table associated with this entity.</summary>
        public ShippersMeta Table { get { return (ShippersMeta)_Table; } }

        /// <summary>Represents the value for the "Shipperid" property (the backing column is "SHIPPERID").<br />
        /// Can be used in application code or in queries, but does not detect if the value is <b>null</b>.<br />
        /// The data type of the property value is <i>System.Int32</i> and <b>is mandatory</b>.</summary>
        public virtual int Shipperid
        {
            // When the value is unset and null checks are off, 0 is returned, which cannot be told
            // apart from a real id of 0; parameterless construction turns the checks off.
            get { if (_Shipperid == null) { if (NullCheckEnabled) throw new NoNullAllowedException("ShippersEntity.get_Shipperid: Shipperid is not set yet."); else return default(int); } else return _Shipperid.Value; }
            set { _Shipperid = value; }
        }

        /// <summary>Represents the value for the "Companyname" property (the backing column is "COMPANYNAME").<br />
        /// The data type of the property value is <i>System.String</i> and <b>is mandatory</b>.</summary>
        public virtual string Companyname
        {
            get { return _Companyname; }
            set { _Companyname = value; }
        }

        /// <summary>Represents the value for the "Phone" property (the backing column is "PHONE").<br />
        /// The data type of the property value is <i>System.String</i> and is not mandatory. The default value of this property if it is not set to any value is reported to be <b>null</b>.</summary>
        public virtual string Phone
        {
            get { return _Phone; }
            set { _Phone = value; }
        }

        /// <summary>Represents the value for the "Status" property (the backing column is "STATUS").<br />
        /// Can be used in application code or in queries, but does not detect if the value is <b>null</b>.<br />
        /// The data type of the property value is <i>System.Int16</i> and <b>is mandatory</b>.</summary>
        public virtual short Status
        {
            // When the value is unset and null checks are off, 0 is returned, which looks like a
            // real status.
            get { if (_Status == null) { if (NullCheckEnabled) throw new NoNullAllowedException("ShippersEntity.get_Status: Status is not set yet."); else return default(short); } else return _Status.Value; }
            set { _Status = value; }
        }

        #endregion

        #region NewEntity methods (entity object constructor methods)

        /// <summary>Creates a new entity object populated with values from a DataTable "Rows" collection for the specified row number.</summary>
        public static ShippersEntity NewEntity(
          IDbTable table, EntityState entityState, object[] values)
            => new ShippersEntity(table, entityState, 
                      (int)values[0],
                      (string)values[1],
                      (string)values[2].ReplaceDbNull(),
                      (short)values[3]);

        /// <summary>Creates a new entity object populated with values from a DataTable "Rows" collection for the specified row number (the entity object
        /// accepts the NULL values).</summary>
        public static ShippersEntity NewPartialEntity(
          IDbTable table, EntityState entityState, object[] values)
            => new ShippersEntity(table, entityState, 
                      values[0].CastTo<Int32>(),
                      (string)values[1].ReplaceDbNull(),
                      (string)values[2].ReplaceDbNull(),
                      values[3].CastTo<Int16>());
        #endregion

        #region Consistency check

        /// <summary>Gets the instance of <see cref="EnsureMessageSource" /> delegate used for initializing <see cref="RentaRel.BusinessLayer.IMessageSource" /> for this entity.</summary>
        protected override TextSourceInitializer EnsureMessageSource
        {
            get { return Catalog.GetTextSourceInitializer(); }
        }

        /// <summary>Returns descriptor and reflection-related metadata used by the application framework.</summary>
        public override IDataObjectDescriptor GetDataObjectDescriptor()
        {
            return ShippersEntityDescriptor.Instance;
        }

        /// <summary>Verifies if the entity contains valid values in its properties.
        /// </summary>
        public override BusinessRuleCollection Validate(ValidationLevel level)
            {
                // The Meta's field constraints are checked: unset mandatory fields, lengths and
                // ranges break rules.
                BusinessRuleCollection rules = OrmUtil.CheckFieldConstraints(this, OrmUtil.CheckFieldConstraintsFlags.Default);
            return rules.GetBrokenRules();
        }

        /// <summary>Sets the user who last modified the data stored in the entity.</summary>
        /// <param name="actionInitiator">The current <see cref="RentaRel.BusinessLayer.IActor" /> for the user session to which the entity instance is associated to.</param>
        public override void SetModifiedBy(IActor actionInitiator)
        {
            base.SetModifiedBy(actionInitiator);
        }


        #endregion

    }
}
