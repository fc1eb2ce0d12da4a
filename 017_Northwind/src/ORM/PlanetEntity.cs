using System;
using System.Data;
using System.Globalization;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
using RentaRel.Core;
using Northwind.ORM;

namespace Northwind.ORM
{
    /// <summary>
    /// Middle tier data object representing a row in the PlanetMeta table. 
    /// This is the main type used for manipulation with row data in the Data Access Logic and 
    /// in the Presentation layer.
    /// </summary>
    [Serializable]
	public class PlanetEntity : DataObjectBase
	{
        #region Constructors

        /// <summary>
        /// Create a new empty strongly-typed entity object representing a table (and a view by default).
        /// </summary>
		public PlanetEntity() : base(new PlanetMeta())
		{
            // Null checks are turned off for entities built here and for the public culture
            // constructors that chain to this one. The protected constructors call the base
            // directly and do not pass through this line.
            this.NullCheckEnabled = false;
		}

        /// <summary>
        /// Creates a new empty entity and sets the culture of its message source.
        /// </summary>
		public PlanetEntity(CultureInfo messageSourceCulture) : this()
		{
    		// A null culture leaves the message source culture as it was.
    		if (messageSourceCulture != null)
        	    MessageSource.CurrentCulture = messageSourceCulture;
		}

        /// <summary>
        /// Creates a new typed middle tier entity object of the type supplied by the <paramref name="dbTable"/> object. 
        /// It can be used to create new entities of a special type.
        /// </summary>        
        protected internal PlanetEntity(PlanetMeta dbTable) : base(dbTable)
		{
		}

        /// <summary>
        /// Creates an entity and sets values of the fields Name.
        /// </summary>
        public PlanetEntity(CultureInfo messageSourceCulture, string name) : this()
		{
            // The value goes through the _Name setter, which marks the entity Modified only if its
            // state is already Unchanged.
            _Name = name;
    		if (messageSourceCulture != null)
        	    MessageSource.CurrentCulture = messageSourceCulture;
		}

        /// <summary>
        /// Creates a new typed middle tier entity object of the type supplied by the <paramref name="dbTable"/> object. 
        /// It can be used to create new entities of a special type.
        /// Sets values of the fields Name.
        /// </summary>
        protected internal PlanetEntity(PlanetMeta dbTable, string name) : base(dbTable)
		{
            _Name = name;
		}

        /// <summary>
        /// Creates an entity from DataRow.
        /// </summary>
        protected internal PlanetEntity(DataRow row) : base(new PlanetMeta())
        {
            FromDataRow(row);
        }

        /// <summary>
        /// Creates an entity from DataRow. 
        /// Can be used to create new entities of a special type.
        /// </summary>
        protected internal PlanetEntity(PlanetMeta dbTable, DataRow row) : base(dbTable)
        {
            FromDataRow(row);
        }

        /// <summary>
        /// Creates a copy of another entity.
        /// </summary>
        /// <param name="existing">The object to create new instance from.</param>
        protected internal PlanetEntity(PlanetEntity existing) : base(existing.Table)
        {
            FromExistingEntity(existing);
        }


        /// <summary>
        /// Creates a new entity bound to the provided table and entity state.
        /// </summary>
        private PlanetEntity(IDbTable table, EntityState entityState, string name) : base(table, DbTableClass, entityState)
        {
            // This writes the backing field directly and bypasses the _Name setter, so the
            // entityState passed to the base constructor is kept.
            this.name = name;
        }
        private static readonly Type DbTableClass = typeof (PlanetMeta);

        #endregion

        #region Members

        /// <summary>
        /// Returns an array containing values of the PK columns if all of them are not null. Otherwise returns null.
        /// </summary>
        public override object[] GetPrimaryKeyValue()
		{
            // Name is the only primary key column, so the key is null exactly when Name is null.
            if (_Name != null)
                return new object[] {_Name};
            return null;
		} 

		/// <summary>
		/// Loads the entity with data from a DataRow.
		/// </summary>
		public override void FromDataRow(DataRow row)
		{
        	object temp;
            temp = AdoNetUtil.TryGetColumnValue(row, Table.Name.PropertyName);
            _Name = (temp != DBNull.Value) ? Convert.ToString(temp) : null;
            // Only a row in the Unchanged state resets the entity to Unchanged. For any other row
            // state, the entity keeps whatever state the assignment above left, which may be
            // Modified.
            bool rowIsUnchanged = row.RowState == DataRowState.Unchanged;
            if (rowIsUnchanged) EntityState = EntityState.Unchanged;
        }

        /// <summary>
        /// Loads the entity with data from a DataRow.
        /// The fieldMetaData argument applies column aliases, 
        /// so that values from the row argument are mapped to proper properties of the data object.
        /// </summary>
        public override void FromDataRow(DataRow row, IDbTable fieldMetaData)
        {
            IDbColumn column;
            object temp;
            column = fieldMetaData.Columns.GetByPropertyName(Table.Name.PropertyName);
            // A column missing from fieldMetaData is read as DBNull, so Name becomes null rather
            // than the call failing.
            temp = column != null ? AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
            _Name = (temp != DBNull.Value) ? Convert.ToString(temp) : null;
            bool rowIsUnchanged = row.RowState == DataRowState.Unchanged;
            if (rowIsUnchanged) EntityState = EntityState.Unchanged;
        }

        /// <summary>
        /// Converts a DataRow to an instance of the PlanetEntity type.
        /// </summary>
        public static explicit operator PlanetEntity(DataRow row)
        {
            return new PlanetEntity(row);
        }

        /// <summary>
        /// Returns a new instance array of the PlanetEntity type, populated with column values from this data object row.
        /// </summary>
        public override object[] ToObjectArray()
		{
			// The array follows PlanetMeta column order, with Name at index 0. FromObjectArray and
			// NewEntity read that same index.
			object[] values = new object[1];
			values[0] = (_Name != null) ? _Name : null;
            return values;
        }

        /// <summary>
        /// Loads the entity with data from the array.
        /// </summary>
        public override void FromObjectArray(object[] entityValues)
        {
        	// entityValues must hold at least one element, or indexing throws. A null value stays
        	// null and anything else is converted to a string.
        	_Name = (entityValues[0] != null) ? Convert.ToString(entityValues[0]) : null;
        }

        #endregion

        #region Foreign Keys

        /// <summary>
        /// Returns the parent entity for this entity in case the relation does not have a corresponding foreign key defined. 
        /// For example, when the pair of tables are not in a one-to-many direct relation.
        /// </summary>
        public override IEntity GetParent(DbRelation foreignKey)
        {
            // PlanetMeta defines no relations, so every foreign key argument throws.
            throw new Exception("No foreign keys are defined in the PlanetMeta class.");
        }

        /// <summary>
        /// Not supported, because the PlanetMeta table has no foreign keys.
        /// </summary>
        public override void SetParent(DbRelation foreignKey, IEntity entity)
        {
            throw new Exception("No foreign keys are defined in the PlanetMeta class.");
        }

        #endregion

        #region Properties

        public PlanetMeta Table
        {
            get { return (PlanetMeta) _Table; }
        }

        private string name;
        
        public virtual string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }
        protected string _Name 
        { 
            get { return name; }
            set 
            {
                // Only a change away from Unchanged is tracked. Assigning an equal string keeps
                // the entity Unchanged, and any other state is left as it is.
                if (EntityState == EntityState.Unchanged)
                {
                    if (value != name) EntityState = EntityState.Modified;
                }
                name = value;
            }
        }

        #endregion

        #region Extensibility

        /// <summary>
        /// Creates a new entity that uses the provided dynamic PlanetMeta instead of the static one.
        /// It is used for ensuring security of and selecting different fields from the underlying table.
        /// </summary>
        public static PlanetEntity NewEntity(IDbTable table, EntityState entityState, 
                object[] values)
        {
            // This is a direct cast, so values[0] must be a string or null. A DBNull value throws
            // InvalidCastException.
            return new PlanetEntity(table, entityState,
                (string) values[0]);
        }

        /// <summary>
        /// Creates a new entity that uses the provided dynamic PlanetMeta instead of the static one.
        /// Contains values selected from only a subset of fields of the underlying table.
        /// </summary>
        public static PlanetEntity NewPartialEntity(IDbTable table, EntityState entityState,
                   object[] values)
        {
            // Unlike NewEntity, the value first passes through TypeUtil.ReplaceDbNull, for rows
            // built from a subset of the table's fields.
            return new PlanetEntity(table, entityState,
              (string) TypeUtil.ReplaceDbNull(values[0]));
        }


        protected override RentaRel.BusinessLayer.TextSourceInitializer EnsureMessageSource
        {
            get { return Catalog.GetTextSourceInitializer(); }
        }

        /// <summary>
        /// Returns the runtime data object descriptor.
        /// </summary>
        public override IDataObjectDescriptor GetDataObjectDescriptor()
        {
            return PlanetEntityDescriptor.Instance;
        }

        /// <summary>
        /// Checks constraints defined for the entity's fields.
        /// </summary>
        public override BusinessRuleCollection Validate(ValidationLevel level)
        {
            // Only field constraints are checked, and just the broken rules are returned.
            BusinessRuleCollection violationCollection =
                OrmUtil.CheckFieldConstraints(this as PlanetEntity, OrmUtil.CheckFieldConstraintsFlags.Default);
            return violationCollection.GetBrokenRules();
        }

        /// <summary>
        /// Passes the actor who modified the entity to the base implementation.
        /// </summary>
        public override void SetModifiedBy(IActor actionInitiator)
        {
	        base.SetModifiedBy(actionInitiator);
        }

        #endregion
    }

    #region Entity Descriptor

    /// <summary>
    /// A descriptor class that holds meta-information for a PlanetEntity.
    /// </summary>
    public sealed class PlanetEntityDescriptor : DataObjectDescriptorWrapper
    {
        /// <summary>
        /// The instance of the PlanetEntity's DataObjectDescriptor instance.
        /// </summary>
        public static readonly IDataObjectDescriptor Instance;

        /// <summary>
        /// This runs once, before Instance is first read. Every PlanetEntityDescriptor wraps this
        /// one shared descriptor.
        /// </summary>
        static PlanetEntityDescriptor()
        {
            DataObjectDescriptor descriptor = new DataObjectDescriptor();

            // set default, ordering and status fields
            descriptor.DefaultPropertyName = "Name";
            // Name serves as both the default and the ordering property, and lookups pick their
            // display column by the default property.
            descriptor.OrderByPropertyName = "Name";
            descriptor.StatusPropertyName = null;

            // set special fields
            descriptor.CreatedByPropertyName = null;
            descriptor.CreatedOnPropertyName = null;
            descriptor.UpdatedByPropertyName = null;
            descriptor.UpdatedOnPropertyName = null;
            descriptor.ChangeTrackingPropertyNames = new string[] {  };
            descriptor.OwnerIdPropertyName = null;
            descriptor.UnitIdPropertyName = null;
            descriptor.TeamIdPropertyName = null;
            descriptor.OrganizationIdPropertyName = null;
            descriptor.SubtypeIdPropertyName = null;

            // set permissions
            descriptor.FieldPermissions = new FieldPermissionSet[] {
            };

            Instance = descriptor;
        }

        /// <summary>
        /// Creates a wrapper around the shared PlanetEntity descriptor instance.
        /// </summary>
        public PlanetEntityDescriptor() : base(Instance)
        {
        }
    } 
    #endregion
}
