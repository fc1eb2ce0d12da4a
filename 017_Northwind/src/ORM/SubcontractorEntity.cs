#pragma warning disable 1591

using System;
using System.Data;

namespace Northwind.ORM
{
	/// <summary>
	/// Data object for the subcontractor table, providing access to its fields and to its parent employee.
	/// </summary>
	[System.SerializableAttribute()]
	public class SubcontractorEntity : RentaRel.BusinessLayer.DataObjectBase
	{
	#region Constructors
		/// <summary>
		/// Default constructor. Initializes a new instance.
		/// </summary>
		public SubcontractorEntity() : base(new SubcontractorMeta())
		{
			// With null checks off, reading an unset Employeeid returns 0 instead of throwing.
			NullCheckEnabled = false;
		}

		/// <summary>
		/// Initializes a new instance with given messageSourceCulture.
		/// </summary>
		/// <param name="messageSourceCulture">Culture that will be used on this business object for calculations and message resources.</param>
		public SubcontractorEntity(System.Globalization.CultureInfo messageSourceCulture) : this()
		{
			// A null culture keeps the message source's current culture.
			if (messageSourceCulture != null)
				this.MessageSource.CurrentCulture = messageSourceCulture;
		}

		/// <summary>
		/// Initializes a new instance with the given table metadata.
		/// </summary>
		protected internal SubcontractorEntity(SubcontractorMeta dbTable) : base(dbTable)
		{
		}

		/// <summary>
		/// Initializes a new instance with given Employeeid.
		/// </summary>
		/// <param name="messageSourceCulture">Culture that will be used on this business object for calculations and message resources.</param>
		/// <param name="employeeid">Value for Employeeid in the new instance of SubcontractorEntity class. </param>
		public SubcontractorEntity(System.Globalization.CultureInfo messageSourceCulture, System.Int32 employeeid) : this()
		{
			_Employeeid = employeeid;
			if (messageSourceCulture != null)
				this.MessageSource.CurrentCulture = messageSourceCulture;
		}

		/// <summary>
		/// Initializes a new instance with the given table metadata and Employeeid.
		/// </summary>
		protected internal SubcontractorEntity(SubcontractorMeta dbTable, System.Int32 employeeid) : base(dbTable)
		{
			_Employeeid = employeeid;
		}

		/// <summary>
		/// Constructor for materializing from the data source.
		/// </summary>
		/// <param name="row">
		/// Data row to initialize the object from.
		/// </param>
		protected internal SubcontractorEntity(System.Data.DataRow row) : base(new SubcontractorMeta())
		{
			FromDataRow(row);
		}

		/// <summary>
		/// Initializes a new instance with the given table metadata from a data row.
		/// </summary>
		protected internal SubcontractorEntity(SubcontractorMeta dbTable, System.Data.DataRow row) : base(dbTable)
		{
			FromDataRow(row);
		}
		
		/// <summary>
		/// Constructs a new instance whose properties are copied from the existing instance.
		/// </summary>
		/// <param name="existing">An existing instance of SubcontractorEntity class to be used as a base for creating a new instance.</param>
		protected internal SubcontractorEntity(SubcontractorEntity existing) : base(existing.Table)
		{
			FromExistingEntity(existing);
		}

		/// <summary>
		/// Used by NewEntity and NewPartialEntity: writes the fields directly, so setting them does
		/// not change the given entity state.
		/// </summary>
		private SubcontractorEntity(RentaRel.Core.IDbTable table, RentaRel.Core.EntityState entityState, System.Nullable<System.Int32> employeeid, System.String externalconsultantdata) : base(table, DbTableClass, entityState)
		{
			this.employeeid = employeeid;
			this.externalconsultantdata = externalconsultantdata;
		}
	#endregion	
	
	#region Private fields
		private System.Nullable<System.Int32> employeeid; //Associated with Employeeid property
		private System.String externalconsultantdata; //Associated with Externalconsultantdata property
	
	private static readonly System.Type DbTableClass = typeof(SubcontractorMeta);
	#endregion
	
	#region Nested classes (master-detail relations)
		private EmployeesEntity employeesParent = null;
	#endregion
		
	#region Access to properties
		public SubcontractorMeta Table
		{
			get { return (SubcontractorMeta)_Table; }
		}

		/// <summary>
		/// Gets or sets Employeeid.
		/// </summary>
		public virtual System.Int32 Employeeid
		{
			get
			{
				// Unset id: throws only when null checking is enabled, otherwise reports 0, which
				// a caller cannot tell from a real id of 0.
				if(_Employeeid == null)
				{
					if(base.NullCheckEnabled)
						throw new System.Data.NoNullAllowedException("SubcontractorEntity.get_Employeeid: Employeeid is not set yet.");
					return 0;
				}
				else
					return _Employeeid.Value;
			}
			set { _Employeeid = value; }
		}

		/// <summary>
		/// Gets or sets Externalconsultantdata.
		/// </summary>
		public virtual System.String Externalconsultantdata
		{
			get{ return _Externalconsultantdata; }
			set { _Externalconsultantdata = value; }
		}

		/// <summary>
		/// This property references the master entity, which has entered into
		/// a foreign key relationship with this detail. 
		/// If the master entity is not yet set, this method returns null.
		/// </summary>
		public virtual EmployeesEntity EmployeesParent
		{
			get	{ 
				return employeesParent; 
			}
			set
			{
				// Assigning a parent copies its id, and clearing the parent clears the id. The id
				// is set first because that setter drops the cached parent; the parent is stored
				// afterwards so it survives.
				if(value != null)
				{
					_Employeeid = value.Employeeid;
				}
				else
				{
					_Employeeid = null;
				}
				employeesParent = value;
			}
		}

		#region Backing methods
		protected string _Externalconsultantdata
		{
			get
			{
				return externalconsultantdata; 
			}
			set
			{
				// Only Unchanged becomes Modified; Created or other states stay as they are.
				if(this.EntityState == RentaRel.Core.EntityState.Unchanged)
					if(value != externalconsultantdata)
						this.EntityState = RentaRel.Core.EntityState.Modified;
				externalconsultantdata = value;
			}
		}

		protected System.Nullable<System.Int32> _Employeeid
		{
			get
			{
				return employeeid; 
			}
			set
			{
				// Treats two nulls as equal and a null against a value as different. An equal
				// value returns early, so the cached parent is kept and the state does not change.
				if( (value != _Employeeid && (value == null || _Employeeid == null || value.Value != _Employeeid.Value)) )
				{
					if(this.EntityState == RentaRel.Core.EntityState.Unchanged)
						this.EntityState = RentaRel.Core.EntityState.Modified;
					employeeid = value;
					// A new id no longer matches the cached parent, so the parent is dropped and
					// EmployeesParent returns null until it is set again.
					employeesParent = null;
				}
			}
		}
		#endregion
		
		/// <summary>
		/// A typesafe cast from database row.
		/// </summary>
		/// <param name="row">
		/// The database row to cast to. 
		/// The cast is expected to provide all database columns - no restriction placed.
		/// </param>
		public static explicit operator SubcontractorEntity(System.Data.DataRow row)
		{
			return new SubcontractorEntity(row);
		}
		
	#endregion
	
	#region Methods
		/// <summary>
		/// Returns primary key value of this entity in an ordered array.
		/// </summary>
		public override object[] GetPrimaryKeyValue()
		{
			// Employeeid is the whole primary key; an unset id gives null, not an empty array.
			if(_Employeeid != null) return new object[] {_Employeeid.Value};
			else return null;
		}

	#region Conversion methods
		/// <summary>
		/// This method navigates a DataRow, extracts necessary values and initializes its own fields. 
		/// </summary>
		/// <param name="row">DataRow to convert into this object.</param>
		public override void FromDataRow(System.Data.DataRow row)
		{
			object o;
			o = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Employeeid.PropertyName);
			// DBNull becomes null; any other value goes through Convert.ToInt32, so a value
			// outside the Int32 range throws.
			_Employeeid = o == DBNull.Value ? null : (System.Nullable<System.Int32>)Convert.ToInt32(o);
			o = RentaRel.Core.AdoNetUtil.TryGetColumnValue(row, Table.Externalconsultantdata.PropertyName);
			_Externalconsultantdata = o == DBNull.Value ? null : (System.String)Convert.ToString(o);
			// Setting the fields above may have marked the entity Modified; an unchanged source
			// row puts it back to Unchanged.
			bool setUnchangedAfterInit = row.RowState == DataRowState.Unchanged;
			if(setUnchangedAfterInit) 
				this.EntityState = RentaRel.Core.EntityState.Unchanged;
		}
		/// <summary>
		/// This method navigates a DataRow, extracts necessary values and initializes its own fields. 
		/// </summary>
		/// <param name="row">DataRow to convert into this object.</param>
		/// <param name="fieldMetaData">DbTable metadata used for selecting partial fields to be initialized from the DataRow.</param>
		public override void FromDataRow(System.Data.DataRow row, RentaRel.Core.IDbTable fieldMetaData)
		{
			object o;
			RentaRel.Core.IDbColumn column;
			column = fieldMetaData.Columns.GetByPropertyName(Table.Employeeid.PropertyName);
			// A column missing from fieldMetaData is treated as DBNull, so that field is set to
			// null rather than left as it was.
			o = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Employeeid = o == DBNull.Value ? null : (System.Nullable<System.Int32>)Convert.ToInt32(o);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Externalconsultantdata.PropertyName);
			o = column != null ? RentaRel.Core.AdoNetUtil.GetColumnValue(row, column) : DBNull.Value;
			_Externalconsultantdata = o == DBNull.Value ? null : (System.String)Convert.ToString(o);
			bool setUnchangedAfterInit = row.RowState == DataRowState.Unchanged;
			if(setUnchangedAfterInit) 
				this.EntityState = RentaRel.Core.EntityState.Unchanged;
		}
		/// <summary>
		/// Returns object values in array.
		/// </summary>
		public override object[] ToObjectArray()
		{
			return new object[] { _Employeeid == null ? (object)null : (object)_Employeeid.Value, _Externalconsultantdata == null ? (object)null : (object)_Externalconsultantdata };
		}

		/// <summary>
		/// Initializes object from an array.
		/// </summary>
		/// <param name="entityValues">array of values to initialize from.</param>
		public override void FromObjectArray(object[] entityValues)
		{
			// Expects the order produced by ToObjectArray: index 0 is Employeeid, index 1 is
			// Externalconsultantdata. Entity state is not reset here.
			_Employeeid = entityValues[0] == null ? null : (System.Nullable<System.Int32>)Convert.ToInt32(entityValues[0]);
			_Externalconsultantdata = entityValues[1] == null ? null : (System.String)Convert.ToString(entityValues[1]);
		}
	#endregion
	
		/// <summary>
		/// Returns the parent entity referenced by the specified foreign key.
		/// </summary>
		public override RentaRel.Core.IEntity GetParent(RentaRel.Core.DbRelation foreignKey)
		{
			// Employeeid is the only foreign key; any other relation throws.
			if(foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Employeeid)) return this.EmployeesParent;
			else throw new System.Exception("Provided FK doesn't match any FK defined in the " + typeof(SubcontractorMeta).Name + " class.");
		}

		/// <summary>
		/// Sets the parent entity referenced by the specified foreign key.
		/// This is a counter method to the GetParent method. 
		/// </summary>
		public override void SetParent(RentaRel.Core.DbRelation foreignKey, RentaRel.Core.IEntity entity)
		{
			if(foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Employeeid)) this.EmployeesParent = (EmployeesEntity)entity;
			else throw new System.Exception("Provided FK doesn't match any FK defined in the " + typeof(SubcontractorMeta).Name + " class.");
		}

		/// <summary>
		/// Instantiates a new instance of this class with initialized values from array.
		/// </summary>
		public static SubcontractorEntity NewEntity(RentaRel.Core.IDbTable table, RentaRel.Core.EntityState entityState, object[] values)
		{
			return new SubcontractorEntity
			(
				table,
				entityState,
				(System.Int32)values[0],
				(System.String)values[1]				
		);
		}
		
		/// <summary>
		/// Instantiates a new instance of this class with initialized values from array of partial field values.
		/// </summary>
		public static SubcontractorEntity NewPartialEntity(RentaRel.Core.IDbTable table, RentaRel.Core.EntityState entityState, object[] values)
		{
			return new SubcontractorEntity
			(
				table,
				entityState,
				RentaRel.BusinessLayer.TypeUtil.CastTo<System.Int32>(values[0]),(System.String)RentaRel.BusinessLayer.TypeUtil.ReplaceDbNull(values[1])
		);
		}


		/// <summary>
		/// Returns the initializer of the text source used for messages.
		/// </summary>
		protected override RentaRel.BusinessLayer.TextSourceInitializer EnsureMessageSource
		{
			get { return Northwind.ORM.Catalog.GetTextSourceInitializer(); }
		}

		/// <summary>
		/// This method is required by the base class - RentaRel.BusinessLayer.DataObjectBase. It returns the DataObject nature of this DataObject.
		/// </summary>
		public override RentaRel.BusinessLayer.IDataObjectDescriptor GetDataObjectDescriptor()
		{
			return Northwind.ORM.SubcontractorEntityDescriptor.Instance;
		}
		
		/// <summary>
		/// Performs database-independent validation on this business object.
		/// Checks the not-null constraints of the fields and returns the broken rules.
		/// </summary>
		public override RentaRel.BusinessLayer.BusinessRuleCollection Validate(RentaRel.BusinessLayer.ValidationLevel level)
		{
			// The Meta's field constraints (required, length, range) are checked; the level argument is not used.
			var ruleCollection = RentaRel.BusinessLayer.OrmUtil.CheckFieldConstraints<Northwind.ORM.SubcontractorEntity>(this,RentaRel.BusinessLayer.OrmUtil.CheckFieldConstraintsFlags.Default);
			return ruleCollection.GetBrokenRules();
		}

		/// <summary>
		/// Sets the appropriate meta fields such as ModifiedDate, ModifiedBy, etc.
		/// This implementation only calls the base implementation since no meta fields have been setup.
		/// </summary>
		public override void SetModifiedBy(RentaRel.BusinessLayer.IActor actionInitiator)
		{
			base.SetModifiedBy(actionInitiator);
		}
	#endregion

	}	// Northwind.ORM.SubcontractorEntity
}	// Northwind.ORM

#pragma warning restore 1591
