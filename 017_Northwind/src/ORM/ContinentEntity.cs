using System;

using System.Collections.Generic;

using System.Data;



using RentaRel.BusinessLayer;

using RentaRel.Core;



namespace Northwind.ORM {

  

    /// <summary>

    /// O/R entity for database table Continent

    /// </summary>

    [Serializable]

    public class ContinentEntity : DataObjectBase {



        #region Private data members

        

        private string id;

        private string name;

        private System.Nullable<short> status;

        private string planetid;

        

        private PlanetEntity planetParent;

        #endregion

        #region Protected properies

        

        protected string _Id
        {
            get { return this.id; }
            set
            {
                // Only a Synchronized entity is downgraded; other states are kept whatever the new
                // value is.
                if (EntityState == EntityState.Synchronized)
                {
                    if (value != this.id)
                        EntityState = EntityState.OutOfSync;
                }
                this.id = value;
            }
        }

        protected string _Name
        {
            get { return this.name; }
            set
            {
                if (EntityState == EntityState.Synchronized)
                {
                    if (value != this.name)
                        EntityState = EntityState.OutOfSync;
                }
                this.name = value;
            }
        }

        protected System.Nullable<short> _Status
        {
            get { return this.status; }
            set
            {
                if (EntityState == EntityState.Synchronized)
                {
                    if ((value.HasValue != this.status.HasValue) || (value.HasValue && this.status.HasValue && value.Value != this.status.Value))
                        EntityState = EntityState.OutOfSync;
                }
                this.status = value;
            }
        }

        protected string _Planetid
        {
            get { return this.planetid; }
            set
            {
                // An unchanged value returns here before anything else, so a cached
                // PlanetParent survives a no-op assignment and the entity state is left alone.
                bool result = value != this.planetid;
                if (!result) return;
                if (result && EntityState == EntityState.Synchronized)
                    EntityState = EntityState.OutOfSync;
                this.planetid = value;
                // A new key drops the cached parent so it can never point to a different planet
                // than Planetid names.
                this.planetParent = null; 
            }
        }

 

        #endregion

        #region Constructors



        /// <summary>

        /// Initializes a new instance of the <see cref="ContinentEntity"/> class.

        /// </summary>

        public ContinentEntity() : 

                base(new ContinentMeta())

        {

            // Only this constructor, and those chaining to it, turn the null check off;
            // constructors that call base(dbTable) or base(new ContinentMeta()) directly leave
            // NullCheckEnabled as the base sets it.
            this.NullCheckEnabled = false;
        }
        
        /// <summary>

        /// Initializes a new instance of the <see cref="ContinentEntity"/> class.

        /// </summary>

        /// <param name="messageSourceCulture">The culture to use for error messages.</param>

        public ContinentEntity(System.Globalization.CultureInfo messageSourceCulture) : 
                this()

        {

            // A null culture leaves the message source culture unchanged.
            if (messageSourceCulture != null)

                MessageSource.CurrentCulture = messageSourceCulture;

        }

        /// <summary>

        /// Initializes a new instance of the <see cref="ContinentEntity"/> class.

        /// </summary>

        /// <param name="dbTable">The database table.</param>

        protected internal ContinentEntity(ContinentMeta dbTable) : 

                base(dbTable)

        {

        }

        /// <summary>

        /// Initializes a new instance of the <see cref="ContinentEntity"/> class.

        /// </summary>

        /// <param name="messageSourceCulture">The culture to use for error messages.</param>

        /// <param name="id">Primary key field.</param>

        public ContinentEntity(

                    System.Globalization.CultureInfo messageSourceCulture, 
                    string id ) : 

                this()

        {

            // Assigned through the setter after this() has run, so change tracking applies to the
            // key.
            this._Id = id;

            if (messageSourceCulture != null)

                MessageSource.CurrentCulture = messageSourceCulture;

        }

        /// <summary>

        /// Initializes a new instance of the <see cref="ContinentEntity"/> class.

        /// </summary>

        /// <param name="dbTable">The database table.</param>

        /// <param name="id">Primary key field.</param>

        protected internal ContinentEntity(

                    ContinentMeta dbTable, 
                    string id ) : 

                base(dbTable)

        {

            this._Id = id;

        }

        /// <summary>

        /// Initializes a new instance of the <see cref="ContinentEntity"/> class.

        /// </summary>

        /// <param name="row">The source row.</param>

        protected internal ContinentEntity(System.Data.DataRow row) : 

                base(new ContinentMeta())

        {

            // This constructor goes straight to the base constructor, so the parameterless
            // constructor's NullCheckEnabled setting does not apply here.
            this.FromDataRow(row);

        }

        /// <summary>

        /// Initializes a new instance of the <see cref="ContinentEntity"/> class.

        /// </summary>

        /// <param name="dbTable">The database table.</param>

        /// <param name="row">The source row.</param>

        protected internal ContinentEntity(

                    ContinentMeta dbTable, 
                    System.Data.DataRow row ) : 

                base(dbTable)

        {

            this.FromDataRow(row);

        }

        /// <summary>

        /// Initializes a new instance of the <see cref="ContinentEntity"/> class.

        /// </summary>

        /// <param name="existing">The existing entity to copy from.</param>

        protected internal ContinentEntity(ContinentEntity existing) : 

                base(existing.Table)

        {

            // The copy uses the same table metadata instance as the source entity.
            this.FromExistingEntity(existing);

        }

        private ContinentEntity(

                    IDbTable table, 
                    EntityState entityState, 
                    string id,
                     string name,
                     System.Nullable<short> status,
                     string planetid ) : 

                base(table, DbTableClass, entityState)

        {

            // Fields are written directly, not through the setters, so the entityState passed in
            // is kept as given and no change tracking runs.
            this.id = id;

            this.name = name;

            this.status = status;

            this.planetid = planetid;

        }

        #endregion

        #region Methods

        /// <summary>

        /// Gets the primary key value.

        /// </summary>

        /// <returns>Returns null if at least one field constituting primary key contains null.</returns>

        public override object[] GetPrimaryKeyValue() 
        {
            
            // The key has one field; an unset Id yields null instead of an array holding null.
            if (this._Id != null)
                return new object[] {
                                                    this._Id};
            
            return null;
        }

        /// <summary>

        /// Initializes this instance from the data row.

        /// </summary>

        /// <param name="row">Source data row.</param>

        public override void FromDataRow(DataRow row)

        {

            object val;

            val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, this.Table.Id.PropertyName);

            // DBNull maps to a null field; any other value goes through Convert.
            _Id = (val == DBNull.Value) ? null : Convert.ToString(val);

            val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, this.Table.Name.PropertyName);

            _Name = (val == DBNull.Value) ? null : Convert.ToString(val);

            val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, this.Table.Status.PropertyName);

            // Convert.ToInt16 throws OverflowException for values outside -32768..32767, for
            // example 40000.
            _Status = (val == DBNull.Value) ? (short?)null : (short?)Convert.ToInt16(val);

            val = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, this.Table.Planetid.PropertyName);

            _Planetid = (val == DBNull.Value) ? null : Convert.ToString(val);

            // This runs after all four setters, which may already have marked the entity
            // OutOfSync; an Unchanged row still ends Synchronized, while Added or Modified rows
            // leave the state the setters produced.
            if (row.RowState == DataRowState.Unchanged) this.EntityState = EntityState.Synchronized;
        }

 

        /// <summary>

        /// Initializes this instance from the data row.

        /// </summary>

        /// <param name="row">Source data row.</param>

        /// <param name="fieldMetaData">Column name metadata provider.</param>

        public override void FromDataRow(DataRow row, IDbTable fieldMetaData)

        {

            IDbColumn col;
            object val;

            // A property missing from fieldMetaData is read as DBNull, so its field becomes null
            // instead of raising an error.
            col = fieldMetaData.Columns.GetByPropertyName(this.Table.Id.PropertyName);

            val = (col != null) ? AdoNetUtil.GetColumnValue(row, col) : DBNull.Value;

            _Id = (val == DBNull.Value) ? null : Convert.ToString(val);

            col = fieldMetaData.Columns.GetByPropertyName(this.Table.Name.PropertyName);

            val = (col != null) ? AdoNetUtil.GetColumnValue(row, col) : DBNull.Value;

            _Name = (val == DBNull.Value) ? null : Convert.ToString(val);

            col = fieldMetaData.Columns.GetByPropertyName(this.Table.Status.PropertyName);

            val = (col != null) ? AdoNetUtil.GetColumnValue(row, col) : DBNull.Value;

            _Status = (val == DBNull.Value) ? (short?)null : (short?)Convert.ToInt16(val);

            col = fieldMetaData.Columns.GetByPropertyName(this.Table.Planetid.PropertyName);

            val = (col != null) ? AdoNetUtil.GetColumnValue(row, col) : DBNull.Value;

            _Planetid = (val == DBNull.Value) ? null : Convert.ToString(val);

            // Same rule as the single-argument overload: only an Unchanged row marks the entity
            // Synchronized.
            if (row.RowState == DataRowState.Unchanged) this.EntityState = EntityState.Synchronized;
        }

 

        /// <summary>

        /// Converts from <see cref="DataRow"/> to this type.

        /// </summary>

        /// <param name="row">The row to be converted to ContinentEntity instance.</param>

        public static explicit operator ContinentEntity(DataRow row) 

        {
            // Builds the entity through the DataRow constructor, so the result is Synchronized
            // only when the row is Unchanged.
            return new ContinentEntity(row);
        }

        /// <summary>

        /// Returns the entity data as object array.

        /// </summary>

        public override object[] ToObjectArray()

        {

            // An unset Id, or a Nullable Status without a value, appears as a null element and
            // FromObjectArray reads it back as null.
            object[] vals = new object[4];

            vals[0] = this._Id;

            vals[1] = this._Name;

            vals[2] = this._Status;

            vals[3] = this._Planetid;

            return vals;

        }

 

        /// <summary>

        /// Initializes this instance from the specified array of field values.

        /// </summary>

        /// <param name="entityValues">Source array of field values.</param>

        public override void FromObjectArray(object[] entityValues)

        {

            // Indexes follow the ToObjectArray layout: 0 Id, 1 Name, 2 Status, 3 Planetid. A
            // null entry sets the field to null; other values pass through Convert, which throws
            // on values it cannot convert.
            _Id = (entityValues[0] != null ? Convert.ToString(entityValues[0]) :  null);

            _Name = (entityValues[1] != null ? Convert.ToString(entityValues[1]) :  null);

            // Convert.ToInt16 throws OverflowException for out-of-range numbers such as 70000.
            _Status = (short?)(entityValues[2] != null ? Convert.ToInt16(entityValues[2]) :  (short?)null);

            _Planetid = (entityValues[3] != null ? Convert.ToString(entityValues[3]) :  null);
        }

 

        /// <summary>

        /// Gets the parent entity for the given foreign key.

        /// </summary>

        /// <param name="foreignKey">The foreign key object.</param>

        /// <returns>The parent entity.</returns>

        public override IEntity GetParent(DbRelation foreignKey)

        {

            // Only the Planetid foreign key is recognized; any other relation throws.
            if (foreignKey.HasEqualForeignKeyFieldsAs(this.Table.FK_Planetid))

                return this.PlanetParent;

            throw new Exception("Provided FK doesn't match any FK defined in the ContinentMeta class.");
        }

 

        /// <summary>

        /// Sets the parent for given foreign key.

        /// </summary>

        /// <param name="foreignKey">The foreign key object.</param>

        /// <param name="entity">The parent entity.</param>

        public override void SetParent(DbRelation foreignKey, IEntity entity)

        {

            // A non-PlanetEntity argument throws InvalidCastException from the cast; null is
            // accepted and clears Planetid through the PlanetParent setter.
            if (foreignKey.HasEqualForeignKeyFieldsAs(this.Table.FK_Planetid)) { this.PlanetParent = (PlanetEntity)entity; return; }
            throw new Exception("Provided FK doesn't match any FK defined in the ContinentMeta class.");
        }

        #endregion

        #region Public properties

 

        /// <summary>Gets the table metadata of this entity.

        /// </summary>

        /// <value>The virtual data table definition instance.</value>

        public ContinentMeta Table

        {
            // The table passed to the private constructor is typed IDbTable; any table that is not
            // a ContinentMeta makes this getter throw InvalidCastException.
            get { return (ContinentMeta)base._Table; }
        }

        /// <summary>

        /// Gets or sets the primary key field.

        /// </summary><remarks>Required unless otherwise specified by a rule.

        /// </remarks>

        /// <value>A value of type 'string'.</value>

        /// <exception cref="System.Data.NoNullAllowedException">

        /// If the <see cref="ContinentEntity.NullCheckEnabled" /> is set,

        /// and this property value is null.</exception>

        public virtual string Id

        {

            // With NullCheckEnabled off, an unset Id reads as null instead of throwing.
            get { if (_Id == null && this.NullCheckEnabled) throw new NoNullAllowedException("ContinentEntity.get_Id: Id is not set yet.");
                return this._Id; }

            set { this._Id = value; }
        }

        /// <summary>

        /// Gets or sets the Name field.

        /// </summary>

        /// <value>A value of type 'string'.</value>

        public virtual string Name

        {

            get { return this._Name; }

            set { this._Name = value; }
        }

        /// <summary>

        /// Gets or sets the Status field.

        /// </summary><remarks>Required unless otherwise specified by a rule.

        /// </remarks>

        /// <value>A value of type 'short'.</value>

        /// <exception cref="System.Data.NoNullAllowedException">

        /// If the <see cref="ContinentEntity.NullCheckEnabled" /> is set,

        /// and this property value is null.</exception>

        public virtual short Status

        {

            // An unset Status reads as 0 while the null check is off.
            get { if (_Status == null && this.NullCheckEnabled) throw new NoNullAllowedException("ContinentEntity.get_Status: Status is not set yet.");
                return this._Status.GetValueOrDefault(); }

            set { this._Status = value; }
        }

        /// <summary>

        /// Gets or sets the Planetid field.

        /// </summary>

        /// <value>A value of type 'string'.</value>

        public virtual string Planetid

        {

            get { return this._Planetid; }

            set { this._Planetid = value; }
        }

        #endregion

        #region Public properties related to parent entities



        /// <summary>

        /// Gets or sets the parent entity for the constraint.

        /// </summary>
        /// <value>The parent <see cref="PlanetEntity">PlanetEntity</see> object.</value>

        public virtual PlanetEntity PlanetParent
        {
            get { return planetParent; }
            set
            {
                // A null parent also clears the foreign key value, so assigning null detaches the
                // continent from any planet.
                if (value != null)
                    this._Planetid = value.Name;
                else
                    this._Planetid = null;

                // The parent is stored only after _Planetid is set, because that setter clears
                // planetParent; in the reverse order a newly assigned parent would be wiped at
                // once.
                planetParent = value;
            }
        }



        #endregion



        #region Factory methods



        /// <summary>

        /// Factory method that creates a ContinentEntity instance.

        /// </summary>

        /// <param name="table">Corresponding data table.</param>

        /// <param name="entityState">Initial entity state.</param>

        /// <param name="values">Initial field values.</param>

        /// <returns>ContinentEntity instance.</returns>

        public static ContinentEntity NewEntity(IDbTable table, EntityState entityState, object[] values)

        {

            // Plain casts require exact boxed types: values[2] must be a short, and a null there
            // throws when unboxing.
            return new ContinentEntity(
                                table, 
                                entityState, 
                                (string)values[0],
                                (string)values[1],
                                (short)values[2],
                                (string)values[3]);
        }

 

        /// <summary>

        /// Factory method that creates a new ContinentEntity instance.

        /// </summary>

        /// <param name="table">Corresponding data table.</param>

        /// <param name="entityState">Initial entity state.</param>

        /// <param name="values">Initial field values.</param>

        /// <returns>ContinentEntity instance.</returns>

        public static ContinentEntity NewPartialEntity(IDbTable table, EntityState entityState, object[] values)

        {

            // Uses the TypeUtil helpers for every value where NewEntity uses plain casts.
            return new ContinentEntity(
                                table, 
                                entityState, 
                                (string)TypeUtil.ReplaceDbNull(values[0]),
                                (string)TypeUtil.ReplaceDbNull(values[1]),
                                TypeUtil.CastTo<short>(values[2]),
                                (string)TypeUtil.ReplaceDbNull(values[3]));
        }

        #endregion



        #region Private fields

 

        private static readonly Type DbTableClass = typeof(ContinentMeta);

        #endregion



        #region Additional stuff



        /// <summary>

        /// Entity's message source for resource locator.

        /// </summary>

        protected override TextSourceInitializer EnsureMessageSource

        {

            get { return Catalog.GetTextSourceInitializer(); }
        }

 

        /// <summary>

        /// Returns the descriptor instance for this ContinentEntity.

        /// </summary>

        public override IDataObjectDescriptor GetDataObjectDescriptor()

        {

            return ContinentEntityDescriptor.Instance;
        }

        #endregion



        #region Generated validator



        /// <summary>

        /// Validates the state of this entity instance.

        /// </summary>

        /// <param name="level">The validation level.</param>

        /// <returns>A collection of descriptions of rules that could not be satisfied.</returns>

        public override BusinessRuleCollection Validate(ValidationLevel level)

        {

            // The Meta's field constraints are checked; the validation level does not change
            // which rules run.
            var bc = OrmUtil.CheckFieldConstraints(this, OrmUtil.CheckFieldConstraintsFlags.Default);

            return bc.GetBrokenRules();

        }
        #endregion



        #region Tracking

        /// <summary>

        /// Sets the user that is responsible for the action that is changing the entity. 

        /// </summary>

        /// <param name="actionInitiator">The user that initiates the changes. If null, the value is cleared.</param>

        /// <remarks>

        /// Helper method to increase code readability.

        /// </remarks>

        /// <seealso cref="IActor" />

        public override void SetModifiedBy(IActor actionInitiator)

        {

            base.SetModifiedBy(actionInitiator);

        }
        #endregion

    }

}
