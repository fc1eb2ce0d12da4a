/*
 * Maps two Northwind tables, categories and regions, onto entity objects that load column values
 * from DataRows or object arrays and hand them back as object arrays. Each entity keeps its values
 * in nullable backing fields behind protected tracking properties, and those properties move the
 * entity from Synchronized to OutOfSync when a value actually changes. Loading from a DataRow
 * assigns every field first and only then marks the entity Synchronized, and only when the row is
 * Unchanged. Static NewEntity and NewPartialEntity build entities from positional value arrays
 * through a private constructor that skips change tracking, and a static descriptor per entity
 * supplies display and ordering property names.
 */
using System;
using System.Data;
using System.Globalization;
using RentaRel.Core;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;

namespace Northwind.ORM
{
#region CategoriesEntity

    /// <summary>
    /// Entity over the categories table with five columns; Categoryid is the only primary key
    /// column and no parent relations exist, so the foreign-key members always throw.
    /// </summary>
    [Serializable]
    public class CategoriesEntity: RentaRel.BusinessLayer.DataObjectBase
    {
        /// <summary>
        /// Metadata type handed to the base constructor only by the private positional constructor;
        /// every public and internal constructor passes a CategoriesMeta instance instead.
        /// </summary>
        private static readonly Type DbTableClass = typeof(CategoriesMeta);

        /// <summary>
        /// A parameterless entity gets fresh metadata and has null checks turned off, so reading an
        /// unset Categoryid or Status returns 0 rather than throwing.
        /// </summary>
        public CategoriesEntity() : base(new CategoriesMeta())
        {
            this.NullCheckEnabled = false;
        }        
        
        /// <summary>
        /// Chains to the default constructor first, so null checks are off as well; a null culture
        /// leaves the message source culture as the base set it.
        /// </summary>
        public CategoriesEntity(CultureInfo messageSourceCulture): this()
        {
            if (messageSourceCulture != null)
                this.MessageSource.CurrentCulture = messageSourceCulture;
        }        
        
               
        /// <summary>
        /// Unlike the default constructor, this one does not touch NullCheckEnabled, so the getters
        /// behave however the base class leaves that flag.
        /// </summary>
        protected internal CategoriesEntity(CategoriesMeta dbTable): base(dbTable)
        {
        }

        /// <summary>
        /// The key goes through the tracking property _Categoryid, not the raw field, after this()
        /// has run.
        /// </summary>
        public CategoriesEntity(CultureInfo messageSourceCulture, System.Int32 categoryid): this()
        {
            _Categoryid = categoryid;
        
            if (messageSourceCulture != null)
                this.MessageSource.CurrentCulture = messageSourceCulture;
        }
            
        protected internal CategoriesEntity(CategoriesMeta dbTable, System.Int32 categoryid): base(dbTable)
        {
            _Categoryid = categoryid;
        }


        /// <summary>
        /// Builds fresh metadata and loads every column by property name through
        /// FromDataRow(DataRow).
        /// </summary>
        protected internal CategoriesEntity(DataRow row): base(new CategoriesMeta())
        {
            this.FromDataRow(row);
        }

        /// <summary>
        /// Same loading path as the row-only constructor, but reuses the caller's metadata object
        /// instead of creating one.
        /// </summary>
        protected internal CategoriesEntity(CategoriesMeta dbTable, DataRow row): base(dbTable)
        {
            this.FromDataRow(row);
        }
        
        /// <summary>
        /// Passes the existing entity's Table object to the base, then copies its values with
        /// FromExistingEntity.
        /// </summary>
        protected internal CategoriesEntity(CategoriesEntity existing) : base(existing.Table)
        {
            this.FromExistingEntity(existing);
        }               

        //For NewEntity, NewPartialEntity (generic) methods 
        private CategoriesEntity(IDbTable table, EntityState entityState, System.Nullable<System.Int32> categoryid, System.String categoryname, System.String description, System.Byte[] picture, System.Nullable<System.Int16> status): base (table, DbTableClass, entityState)
        {
             // Assigns the raw fields, not the underscore properties, so no OutOfSync transition
             // happens here; the entity state comes only from the entityState argument.
             this.categoryid = categoryid;
             this.categoryname = categoryname;
             this.description = description;
             this.picture = picture;
             this.status = status;
        }
        
        /// <summary>
        /// Returns a one-element array holding the key, or null when Categoryid was never set, so
        /// callers must handle null as the "no key yet" case.
        /// </summary>
        public override object[] GetPrimaryKeyValue()
        {
            if (_Categoryid != null)
                return new object[] { _Categoryid.Value };
            return null;
        }

        /// <summary>
        /// Reads each column by its metadata property name; a DBNull value becomes a null field.
        /// </summary>
        public override void FromDataRow(DataRow row)
        {
            object val = row.TryGetColumnValue(Table.Categoryid.PropertyName);
            // Convert.ToInt32 accepts any convertible numeric or string, so a row holding a long 7
            // or the string "7" both yield 7.
            _Categoryid = (val != DBNull.Value ? Convert.ToInt32(val) : (int?) null);

            val = row.TryGetColumnValue(Table.Categoryname.PropertyName);
            _Categoryname = (val != DBNull.Value ? Convert.ToString(val) : (string) null);

            val = row.TryGetColumnValue(Table.Description.PropertyName);
            _Description = (val != DBNull.Value ? Convert.ToString(val) : (string) null);

            val = row.TryGetColumnValue(Table.Picture.PropertyName);
            // Picture is cast directly rather than converted, so the column value must already be
            // a byte array or DBNull, otherwise the cast throws InvalidCastException.
            _Picture = (val != DBNull.Value ? (byte[]) val : (byte[]) null);

            val = row.TryGetColumnValue(Table.Status.PropertyName);
            _Status = (val != DBNull.Value ? Convert.ToInt16(val) : (short?) null);
            
            // State is set only after all fields are assigned; if the entity was Synchronized and
            // the row values differ, the setters first flip it to OutOfSync, and an Unchanged row
            // then resets it to Synchronized.
            if (row.RowState == DataRowState.Unchanged)
                EntityState = EntityState.Synchronized;
        }
        
        /// <summary>
        /// Variant for projections: only columns found in fieldMetaData are read, and each missing
        /// column is treated as DBNull.
        /// </summary>
        public override void FromDataRow(DataRow row, IDbTable fieldMetaData)
        {
            IDbColumn dbColumn = fieldMetaData.Columns.GetByPropertyName(Table.Categoryid.PropertyName);    
            // A column absent from the metadata yields DBNull, so with metadata listing only
            // Categoryid and Categoryname, Description, Picture and Status end up null.
            object val = (dbColumn != null ? row.GetColumnValue(dbColumn) : DBNull.Value);
            _Categoryid = (val != DBNull.Value ? Convert.ToInt32(val) : (int?) null);

            dbColumn = fieldMetaData.Columns.GetByPropertyName(Table.Categoryname.PropertyName);    
            val = (dbColumn != null ? row.GetColumnValue(dbColumn) : DBNull.Value);
            _Categoryname = (val != DBNull.Value ? Convert.ToString(val) : (string) null);

            dbColumn = fieldMetaData.Columns.GetByPropertyName(Table.Description.PropertyName);    
            val = (dbColumn != null ? row.GetColumnValue(dbColumn) : DBNull.Value);
            _Description = (val != DBNull.Value ? Convert.ToString(val) : (string) null);

            dbColumn = fieldMetaData.Columns.GetByPropertyName(Table.Picture.PropertyName);    
            val = (dbColumn != null ? row.GetColumnValue(dbColumn) : DBNull.Value);
            _Picture = (val != DBNull.Value ? (byte[]) val : (byte[]) null);

            dbColumn = fieldMetaData.Columns.GetByPropertyName(Table.Status.PropertyName);    
            val = (dbColumn != null ? row.GetColumnValue(dbColumn) : DBNull.Value);
            _Status = (val != DBNull.Value ? Convert.ToInt16(val) : (short?) null);
            
            if (row.RowState == DataRowState.Unchanged)
                EntityState = EntityState.Synchronized;       

        }
        
        
        
        
        
        /// <summary>
        /// Casting a DataRow goes through the internal row constructor, so it always creates new
        /// CategoriesMeta metadata.
        /// </summary>
        public static explicit operator CategoriesEntity(DataRow row)
        {
            return new CategoriesEntity(row);
        }
        

        /// <summary>
        /// Order is Categoryid, Categoryname, Description, Picture, Status; FromObjectArray,
        /// NewEntity and NewPartialEntity read the same positions, so all four must change
        /// together.
        /// </summary>
        public override object[] ToObjectArray()
        {
            return new object[] {
                _Categoryid,
                (_Categoryname != null) ? (object)_Categoryname : null,
                (_Description != null) ? (object)_Description : null,
                (_Picture != null) ? (object)_Picture : null,
                _Status
                };
        }

        /// <summary>
        /// Expects at least five elements in ToObjectArray order; a null element clears the field,
        /// while a DBNull element reaches Convert or the byte[] cast and is not mapped to null
        /// here.
        /// </summary>
        public override void FromObjectArray(object[] entityValues)
        {
            _Categoryid = entityValues[0] != null ? Convert.ToInt32(entityValues[0]) : (int?) null;
            _Categoryname = entityValues[1] != null ? Convert.ToString(entityValues[1]) : (string) null;
            _Description = entityValues[2] != null ? Convert.ToString(entityValues[2]) : (string) null;
            _Picture = entityValues[3] != null ? (byte[]) entityValues[3] : (byte[]) null;
            _Status = entityValues[4] != null ? Convert.ToInt16(entityValues[4]) : (short?) null;
        }

        /*================ Foreign DataObject ===============*/

        public override IEntity GetParent(DbRelation foreignKey)
        {            
             // Categories has no parent relation, so any foreign key argument, including null,
             // throws.
             throw new Exception("No foreign keys are defined in the CategoriesMeta class.");
        }
        
        public override void SetParent(DbRelation foreignKey, IEntity entity)
        {
             throw new Exception("No foreign keys are defined in the CategoriesMeta class.");
        }
        
        
        /*==============================================*/

        public new CategoriesMeta Table
        {
            // Hides the base Table with a typed view; the cast throws InvalidCastException if the
            // entity was built with metadata of another type through NewEntity or
            // NewPartialEntity.
            get { return (CategoriesMeta) base._Table; }
        }


        public virtual System.Int32 Categoryid
        {
            get
            {
                // An unset key either throws NoNullAllowedException or reads as 0, depending on
                // NullCheckEnabled.
                if (_Categoryid == null)
                {
                    if (this.NullCheckEnabled) { throw new NoNullAllowedException("CategoriesEntity.get_Categoryid: Categoryid is not set yet."); }
                    else return default(int);
                }
                
                return _Categoryid.Value;
            }
            set { _Categoryid = value; }
        }
        
        public virtual System.String Categoryname
        {
            get { return _Categoryname; }
            set { _Categoryname = value; }
        }
        
        public virtual System.String Description
        {
            get { return _Description; }
            set { _Description = value; }
        }

        public virtual System.Byte[] Picture
        {
            get { return _Picture; }
            set { _Picture = value; }
        }
        
        /// <summary>
        /// The public getter cannot show null: with checks off, an unset Status and a Status of 0
        /// read the same.
        /// </summary>
        public virtual System.Int16 Status
        {
            get
            {
                if (_Status == null)
                {
                    if (this.NullCheckEnabled) { throw new NoNullAllowedException("CategoriesEntity.get_Status: Status is not set yet."); }
                    else return default(short);
                }
                
                return _Status.Value;
            }
            set { _Status = (System.Int16) value; }
        }



        /// <summary>
        /// Change tracking for the key: only a Synchronized entity can move to OutOfSync, and any
        /// other state is left untouched by this setter.
        /// </summary>
        protected System.Nullable<System.Int32> _Categoryid
        {
            get { return categoryid; }
            set
            {
                if (this.EntityState == EntityState.Synchronized)
                {
                    // The entity moves to OutOfSync when exactly one side is null or both hold
                    // different values; setting 5 over 5 or null over null keeps it Synchronized,
                    // while 5 over null or 5 over 6 does not.
                    if (((value != null) != (categoryid != null)) ||
                        (value != null && categoryid != null && value.Value != categoryid.Value))
                    this.EntityState = EntityState.OutOfSync;
                }
                categoryid = value;
            }
        }
        
        protected System.String _Categoryname
        {
            get { return categoryname; }
            set
            {
                // String inequality compares content, so assigning an equal string from another
                // source keeps the entity Synchronized.
                if (this.EntityState == EntityState.Synchronized)
                    if (value != categoryname) this.EntityState = EntityState.OutOfSync;
                categoryname = value;
            }
        }
        
        protected System.String _Description
        {
            get { return description; }
            set
            {
                if (this.EntityState == EntityState.Synchronized)
                    if (value != description) this.EntityState = EntityState.OutOfSync;
                description = value;
            }
        }
        
        protected System.Byte[] _Picture
        {
            get { return picture; }
            set
            {
                // Array inequality compares references, so assigning a new byte array with the
                // same bytes still moves a Synchronized entity to OutOfSync.
                if (this.EntityState == EntityState.Synchronized)
                    if (value != picture) this.EntityState = EntityState.OutOfSync;
                picture = value;
            }
        }
        
        protected System.Nullable<System.Int16> _Status
        {
            get { return status; }
            set
            {
                if (this.EntityState == EntityState.Synchronized)
                {
                    // Same nullable comparison as the key: null over 2 or 2 over 3 flips to
                    // OutOfSync, 2 over 2 does not.
                    if (((value != null) != (status != null)) ||
                        (value != null && status != null && value.Value != status.Value))
                    this.EntityState = EntityState.OutOfSync;
                }
                status = value;
            }
        }
        
        


        /// <summary>
        /// Unboxing casts require values[0] to be a boxed Int32 and values[4] a boxed Int16; null,
        /// DBNull or a boxed long throws, and values[1] is cast to string without ReplaceDbNull, so
        /// it must be a string or null.
        /// </summary>
        public static CategoriesEntity NewEntity(IDbTable table, EntityState entityState, object[] values)
        {
            return new CategoriesEntity(table, entityState,
                (System.Int32) values[0],
                (System.String) values[1],
                (System.String) values[2].ReplaceDbNull(),
                (System.Byte[]) values[3].ReplaceDbNull(),
                (System.Int16) values[4]
            );
        }
        
        /// <summary>
        /// Partial variant: every position goes through ReplaceDbNull or TypeUtil.CastTo instead of
        /// a bare cast, which suits arrays where some columns were not selected.
        /// </summary>
        public static CategoriesEntity NewPartialEntity(IDbTable table, EntityState entityState, object[] values)
        {
            return new CategoriesEntity(table, entityState,
                TypeUtil.CastTo<System.Int32>(values[0]),
                (System.String)values[1].ReplaceDbNull(),
                (System.String)values[2].ReplaceDbNull(),
                (System.Byte[])values[3].ReplaceDbNull(),
                TypeUtil.CastTo<System.Int16>(values[4])
            );
        }



        /// <summary>
        /// Raw storage read and written by the underscore properties; only the private positional
        /// constructor writes these fields directly.
        /// </summary>
        private System.Nullable<System.Int32> categoryid;
        private System.String categoryname;
        private System.String description;
        private System.Byte[] picture;
        private System.Nullable<System.Int16> status;
    
        protected override RentaRel.BusinessLayer.TextSourceInitializer EnsureMessageSource
        {
            get
            {
                // Every entity in this file draws its message texts from the same catalog
                // initializer.
                return Northwind.ORM.Catalog.GetTextSourceInitializer();
            }
        }

        public override RentaRel.BusinessLayer.IDataObjectDescriptor GetDataObjectDescriptor()
        {
            // Returns the one shared descriptor built in the descriptor's static constructor; no
            // per-call object is made.
            return CategoriesEntityDescriptor.Instance;
        }

        public override BusinessRuleCollection Validate(ValidationLevel level)
        {
            // Checks field constraints with default flags and returns only the broken rules; the
            // level argument does not change what is checked.
            BusinessRuleCollection ruleCollection = OrmUtil.CheckFieldConstraints(this, OrmUtil.CheckFieldConstraintsFlags.Default);
            
            return ruleCollection.GetBrokenRules();
        }

        public override void SetModifiedBy(IActor actionInitiator)
        {
            base.SetModifiedBy(actionInitiator);
        }
    }

    /// <summary>
    /// Wrapper type whose instances all wrap the same static descriptor.
    /// </summary>
    public sealed class CategoriesEntityDescriptor: RentaRel.BusinessLayer.DataObjectDescriptorWrapper
    {
        public static readonly RentaRel.BusinessLayer.IDataObjectDescriptor Instance;

        static CategoriesEntityDescriptor()
        {
               // Display uses Categoryname and ordering uses Categoryid; all audit, status,
               // ownership and subtype names are null and the change-tracking and permission
               // arrays are empty.
               Instance = new RentaRel.BusinessLayer.DataObjectDescriptor() {
            DefaultPropertyName = "Categoryname" ,
            OrderByPropertyName = "Categoryid" ,
            StatusPropertyName = null ,
            CreatedByPropertyName = null ,
            CreatedOnPropertyName = null ,
            UpdatedByPropertyName = null ,
            UpdatedOnPropertyName = null ,
            ChangeTrackingPropertyNames = new string[] {              
            },
            OwnerIdPropertyName = null ,
            UnitIdPropertyName = null ,
            TeamIdPropertyName = null ,
            OrganizationIdPropertyName = null ,
            SubtypeIdPropertyName = null ,
            FieldPermissions = new RentaRel.BusinessLayer.FieldPermissionSet[] {              
            }
           };
        }
        
        public CategoriesEntityDescriptor(): base(Instance)
        {
        }
        
    }
    
/*===============================================================================*/
#endregion CategoriesEntity
#region RegionEntity

    [Serializable]
    public class RegionEntity: RentaRel.BusinessLayer.DataObjectBase
    {
        /// <summary>
        /// Region entity follows the same pattern as CategoriesEntity, but its key Regionid is the
        /// last of four columns, after Regiondescription, Status and CountryId.
        /// </summary>
        private static readonly Type DbTableClass = typeof(RegionMeta);

        public RegionEntity() : base(new RegionMeta())
        {
            // As with categories, turning null checks off lets unset Status and Regionid read as
            // 0.
            this.NullCheckEnabled = false;
        }        
        
        public RegionEntity(CultureInfo messageSourceCulture): this()
        {
            if (messageSourceCulture != null)
                this.MessageSource.CurrentCulture = messageSourceCulture;
        }        
        
               
        protected internal RegionEntity(RegionMeta dbTable): base(dbTable)
        {
        }

        /// <summary>
        /// Sets the key through the tracking property after this() has run.
        /// </summary>
        public RegionEntity(CultureInfo messageSourceCulture, System.Int32 regionid): this()
        {
            _Regionid = regionid;
        
            if (messageSourceCulture != null)
                this.MessageSource.CurrentCulture = messageSourceCulture;
        }
            
        protected internal RegionEntity(RegionMeta dbTable, System.Int32 regionid): base(dbTable)
        {
            _Regionid = regionid;
        }


        /// <summary>
        /// Builds fresh RegionMeta metadata and loads all four columns by property name.
        /// </summary>
        protected internal RegionEntity(DataRow row): base(new RegionMeta())
        {
            this.FromDataRow(row);
        }

        protected internal RegionEntity(RegionMeta dbTable, DataRow row): base(dbTable)
        {
            this.FromDataRow(row);
        }
        
        /// <summary>
        /// Reuses the existing entity's Table object and copies its values with FromExistingEntity.
        /// </summary>
        protected internal RegionEntity(RegionEntity existing) : base(existing.Table)
        {
            this.FromExistingEntity(existing);
        }               

        //For NewEntity, NewPartialEntity (generic) methods 
        private RegionEntity(IDbTable table, EntityState entityState, System.String regiondescription, System.Nullable<System.Int16> status, System.String countryId, System.Nullable<System.Int32> regionid): base (table, DbTableClass, entityState)
        {
             // Raw fields are assigned directly, skipping OutOfSync detection, in the order of the
             // constructor parameters rather than the key first.
             this.regiondescription = regiondescription;
             this.status = status;
             this.countryId = countryId;
             this.regionid = regionid;
        }
        
        /// <summary>
        /// One-element key array, or null while Regionid is unset.
        /// </summary>
        public override object[] GetPrimaryKeyValue()
        {
            if (_Regionid != null)
                return new object[] { _Regionid.Value };
            return null;
        }

        /// <summary>
        /// CountryId is read as a string, so a numeric column value arrives as its text form, for
        /// example 49 becomes "49".
        /// </summary>
        public override void FromDataRow(DataRow row)
        {
            object val = row.TryGetColumnValue(Table.Regiondescription.PropertyName);
            _Regiondescription = (val != DBNull.Value ? Convert.ToString(val) : (string) null);

            val = row.TryGetColumnValue(Table.Status.PropertyName);
            _Status = (val != DBNull.Value ? Convert.ToInt16(val) : (short?) null);

            val = row.TryGetColumnValue(Table.CountryId.PropertyName);
            _CountryId = (val != DBNull.Value ? Convert.ToString(val) : (string) null);

            val = row.TryGetColumnValue(Table.Regionid.PropertyName);
            _Regionid = (val != DBNull.Value ? Convert.ToInt32(val) : (int?) null);
            
            // Synchronized is set only after all four fields are assigned, and only for an
            // Unchanged row.
            if (row.RowState == DataRowState.Unchanged)
                EntityState = EntityState.Synchronized;
        }
        
        /// <summary>
        /// Columns missing from fieldMetaData become DBNull and then null fields.
        /// </summary>
        public override void FromDataRow(DataRow row, IDbTable fieldMetaData)
        {
            IDbColumn dbColumn = fieldMetaData.Columns.GetByPropertyName(Table.Regiondescription.PropertyName);    
            object val = (dbColumn != null ? row.GetColumnValue(dbColumn) : DBNull.Value);
            _Regiondescription = (val != DBNull.Value ? Convert.ToString(val) : (string) null);

            dbColumn = fieldMetaData.Columns.GetByPropertyName(Table.Status.PropertyName);    
            val = (dbColumn != null ? row.GetColumnValue(dbColumn) : DBNull.Value);
            _Status = (val != DBNull.Value ? Convert.ToInt16(val) : (short?) null);

            dbColumn = fieldMetaData.Columns.GetByPropertyName(Table.CountryId.PropertyName);    
            val = (dbColumn != null ? row.GetColumnValue(dbColumn) : DBNull.Value);
            _CountryId = (val != DBNull.Value ? Convert.ToString(val) : (string) null);

            dbColumn = fieldMetaData.Columns.GetByPropertyName(Table.Regionid.PropertyName);    
            val = (dbColumn != null ? row.GetColumnValue(dbColumn) : DBNull.Value);
            _Regionid = (val != DBNull.Value ? Convert.ToInt32(val) : (int?) null);
            
            if (row.RowState == DataRowState.Unchanged)
                EntityState = EntityState.Synchronized;       

        }
        
        
        
        
        
        /// <summary>
        /// Explicit cast from DataRow always creates new RegionMeta metadata.
        /// </summary>
        public static explicit operator RegionEntity(DataRow row)
        {
            return new RegionEntity(row);
        }
        

        /// <summary>
        /// Positions 0 to 3 are Regiondescription, Status, CountryId, Regionid; FromObjectArray,
        /// NewEntity and NewPartialEntity rely on that order, so index 3 holds the key here.
        /// </summary>
        public override object[] ToObjectArray()
        {
            return new object[] {
                (_Regiondescription != null) ? (object)_Regiondescription : null,
                _Status,
                (_CountryId != null) ? (object)_CountryId : null,
                _Regionid
                };
        }

        /// <summary>
        /// Needs at least four elements; only a null element clears a field, while a DBNull element
        /// goes to Convert unmapped.
        /// </summary>
        public override void FromObjectArray(object[] entityValues)
        {
            _Regiondescription = entityValues[0] != null ? Convert.ToString(entityValues[0]) : (string) null;
            _Status = entityValues[1] != null ? Convert.ToInt16(entityValues[1]) : (short?) null;
            _CountryId = entityValues[2] != null ? Convert.ToString(entityValues[2]) : (string) null;
            _Regionid = entityValues[3] != null ? Convert.ToInt32(entityValues[3]) : (int?) null;
        }

        /*================ Foreign DataObject ===============*/

        public override IEntity GetParent(DbRelation foreignKey)
        {            
             // Region has no parent relation, so this always throws.
             throw new Exception("No foreign keys are defined in the RegionMeta class.");
        }
        
        public override void SetParent(DbRelation foreignKey, IEntity entity)
        {
             throw new Exception("No foreign keys are defined in the RegionMeta class.");
        }
        
        
        /*==============================================*/

        public new RegionMeta Table
        {
            // Typed view of the base metadata; the cast fails if the entity was built from a
            // non-RegionMeta table.
            get { return (RegionMeta) base._Table; }
        }


        public virtual System.String Regiondescription
        {
            get { return _Regiondescription; }
            set { _Regiondescription = value; }
        }
        
        public virtual System.Int16 Status
        {
            get
            {
                if (_Status == null)
                {
                    if (this.NullCheckEnabled) { throw new NoNullAllowedException("RegionEntity.get_Status: Status is not set yet."); }
                    else return default(short);
                }
                
                return _Status.Value;
            }
            set { _Status = (System.Int16) value; }
        }
        
        public virtual System.String CountryId
        {
            get { return _CountryId; }
            set { _CountryId = value; }
        }
        
        /// <summary>
        /// Unset key throws NoNullAllowedException with checks on, otherwise reads as 0.
        /// </summary>
        public virtual System.Int32 Regionid
        {
            get
            {
                if (_Regionid == null)
                {
                    if (this.NullCheckEnabled) { throw new NoNullAllowedException("RegionEntity.get_Regionid: Regionid is not set yet."); }
                    else return default(int);
                }
                
                return _Regionid.Value;
            }
            set { _Regionid = value; }
        }



        protected System.String _Regiondescription
        {
            get { return regiondescription; }
            set
            {
                if (this.EntityState == EntityState.Synchronized)
                    if (value != regiondescription) this.EntityState = EntityState.OutOfSync;
                regiondescription = value;
            }
        }
        
        protected System.Nullable<System.Int16> _Status
        {
            get { return status; }
            set
            {
                if (this.EntityState == EntityState.Synchronized)
                {
                    // Nullable comparison: null over 1 or 1 over 2 flips a Synchronized entity to
                    // OutOfSync, 1 over 1 does not.
                    if (((value != null) != (status != null)) ||
                        (value != null && status != null && value.Value != status.Value))
                    this.EntityState = EntityState.OutOfSync;
                }
                status = value;
            }
        }
        
        protected System.String _CountryId
        {
            get { return countryId; }
            set
            {
                // String content comparison, so "DE" over "DE" keeps the entity Synchronized.
                if (this.EntityState == EntityState.Synchronized)
                    if (value != countryId) this.EntityState = EntityState.OutOfSync;
                countryId = value;
            }
        }
        
        protected System.Nullable<System.Int32> _Regionid
        {
            get { return regionid; }
            set
            {
                if (this.EntityState == EntityState.Synchronized)
                {
                    // Same nullable rule as Status, applied to the key.
                    if (((value != null) != (regionid != null)) ||
                        (value != null && regionid != null && value.Value != regionid.Value))
                    this.EntityState = EntityState.OutOfSync;
                }
                regionid = value;
            }
        }
        
        


        /// <summary>
        /// values[1] and values[3] are unboxed directly and must be a boxed Int16 and Int32;
        /// values[0] is cast to string without ReplaceDbNull, so it must be a string or null.
        /// </summary>
        public static RegionEntity NewEntity(IDbTable table, EntityState entityState, object[] values)
        {
            return new RegionEntity(table, entityState,
                (System.String) values[0],
                (System.Int16) values[1],
                (System.String) values[2].ReplaceDbNull(),
                (System.Int32) values[3]
            );
        }
        
        /// <summary>
        /// Partial variant routes every position through ReplaceDbNull or TypeUtil.CastTo, in the
        /// same positional order as ToObjectArray.
        /// </summary>
        public static RegionEntity NewPartialEntity(IDbTable table, EntityState entityState, object[] values)
        {
            return new RegionEntity(table, entityState,
                (System.String)values[0].ReplaceDbNull(),
                TypeUtil.CastTo<System.Int16>(values[1]),
                (System.String)values[2].ReplaceDbNull(),
                TypeUtil.CastTo<System.Int32>(values[3])
            );
        }



        /// <summary>
        /// Backing storage for the underscore properties, written directly only by the private
        /// positional constructor.
        /// </summary>
        private System.String regiondescription;
        private System.Nullable<System.Int16> status;
        private System.String countryId;
        private System.Nullable<System.Int32> regionid;
    
        protected override RentaRel.BusinessLayer.TextSourceInitializer EnsureMessageSource
        {
            get
            {
                return Northwind.ORM.Catalog.GetTextSourceInitializer();
            }
        }

        public override RentaRel.BusinessLayer.IDataObjectDescriptor GetDataObjectDescriptor()
        {
            // Returns the shared descriptor instance built once in RegionEntityDescriptor's static
            // constructor.
            return RegionEntityDescriptor.Instance;
        }

        public override BusinessRuleCollection Validate(ValidationLevel level)
        {
            // Field constraints are checked with default flags and only broken rules are returned,
            // whatever the level argument.
            BusinessRuleCollection ruleCollection = OrmUtil.CheckFieldConstraints(this, OrmUtil.CheckFieldConstraintsFlags.Default);
            
            return ruleCollection.GetBrokenRules();
        }

        public override void SetModifiedBy(IActor actionInitiator)
        {
            base.SetModifiedBy(actionInitiator);
        }
    }
    
/*===============================================================================*/
#endregion RegionEntity
}
