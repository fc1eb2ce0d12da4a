using System;
using System.Data;
using System.Xml.Serialization;

using System.Collections.Generic;
using RentaRel;
using RentaRel.BusinessLayer;
using RentaRel.Core;
using PostSharp.Laos;

namespace Northwind.BL
{
	#region EmployeeterritoriesDescriptor
	
	/// <summary>Provides an instance of BusinessObjectDescriptor class with appropriate values set for built-in/custom business logic features.</summary>
	public sealed class EmployeeterritoriesDescriptor : BusinessObjectDescriptorWrapper
	{
		static EmployeeterritoriesDescriptor()
		{
			BusinessObjectDescriptor info = new BusinessObjectDescriptor();
			
			// Start from the generic CRUD metadata, then layer the permission names and business
			// settings on top.
			info.CopyFrom(ORM.EmployeeterritoriesEntityDescriptor.Instance);
			
			// Permission names follow the pattern "Employeeterritories_" plus the action; they
			// must match the names granted to users exactly.
			info.ReadPermission = "Employeeterritories_Read";
			info.ReadUnitPermission = "Employeeterritories_ReadUnit";
			info.ReadChildUnitPermission = "Employeeterritories_ReadChildUnit";
			info.ReadAllPermission = "Employeeterritories_ReadAll";
			info.ReadUnassignedPermission = "Employeeterritories_ReadUnassigned";
			
			info.CreatePermission = "Employeeterritories_Create";
			info.UpdatePermission = "Employeeterritories_Update";
			// The delete action is checked against the Deactivate permission name.
			info.DeletePermission = "Employeeterritories_Deactivate";
			
			info.AssignOwnerPermission = "Employeeterritories_AssignOwner";
			info.AssignChildUnitPermission = "Employeeterritories_AssignChildUnit";
			info.AssignAnyUnitPermission = "Employeeterritories_AssignAnyUnit";
			info.AssignAnyTeamPermission = "Employeeterritories_AssignAnyTeam";
			
			info.ViewPkPermission = "Employeeterritories_UI_ViewPk";
			info.UserInterfacePermission = "Employeeterritories_UI";
			
			// Empty lists rather than null, so code that walks children or complex properties
			// finds nothing instead of failing.
			info.Children = new List<IChildrenAdapter>();
			info.ComplexProperties = new List<IComplexPropertyAdapter>();

			// No pessimistic locking for this record type.
			info.PessimisticLockMode = null;

			// Assigned last so the shared instance is published only after every setting is in
			// place.
			Instance = info;
		}

		/// <summary>
		/// Provides an instance of BusinessObjectDescriptor class with appropriate values set 
		/// for built-in/custom business logic features.
		/// </summary>
		public static readonly IBusinessObjectDescriptor Instance;
		
		/// <summary>
		/// Creates a new instance of EmployeeterritoriesDescriptor class.
		/// </summary>
		public EmployeeterritoriesDescriptor() : base(Instance) {}
	}

	#endregion
}

namespace Northwind.ORM
{
	#region EmployeeterritoriesEntity

	/// <summary>Provides strongly typed access to a business object.</summary>
	[Serializable]
	public class EmployeeterritoriesEntity : DataObjectBase
	{
		private static readonly Type DbTableClass = typeof(EmployeeterritoriesMeta);
		private System.Nullable<System.Int32> employeeid;
		private System.Nullable<System.Int16> status;
		private System.Nullable<System.Int32> id;
		private System.Nullable<System.Int32> territoriesid;

		private EmployeesEntity employeesParent;
		private TerritoriesEntity territoriesParent;
		

		protected System.Nullable<System.Int32> _Employeeid
		{
			get { return employeeid; }
			set
			{
				// An unchanged value returns early so the cached parent is kept and the state
				// stays Synchronized.
				if (value == _Employeeid)
					return;

				if (EntityState == EntityState.Synchronized)
					EntityState = EntityState.OutOfSync;

				employeeid = value;
				// Changing the foreign key drops the cached employee parent so it can't point at a
				// different record than the id.
				employeesParent = null;
			}
		}
		protected System.Nullable<System.Int16> _Status
		{
			get { return status; }
			set
			{
				// Only a real change moves a loaded entity to OutOfSync; other states are left
				// alone.
				if (EntityState == EntityState.Synchronized && value != _Status)
					EntityState = EntityState.OutOfSync;

				status = value;
			}
		}
		protected System.Nullable<System.Int32> _Id
		{
			get { return id; }
			set
			{
				if (EntityState == EntityState.Synchronized && value != _Id)
					EntityState = EntityState.OutOfSync;

				id = value;
			}
		}
		protected System.Nullable<System.Int32> _Territoriesid
		{
			get { return territoriesid; }
			set
			{
				// Same rule as Employeeid: skip identical values so the cached territory parent
				// survives.
				if (value == _Territoriesid)
					return;

				if (EntityState == EntityState.Synchronized)
					EntityState = EntityState.OutOfSync;

				territoriesid = value;
				// The cached territory parent is cleared whenever its key changes.
				territoriesParent = null;
			}
		}
		/// <summary>
		/// Creates a new object.
		/// </summary>
		public EmployeeterritoriesEntity()
			: base(new EmployeeterritoriesMeta())
		{
			// With null checks off, property getters return 0 for unset fields instead of
			// throwing.
			NullCheckEnabled = false;
		}

		/// <summary>
		/// Creates a new object.
		/// </summary>
		/// <param name="messageSourceCulture">Culture info for entity's metadata localization.</param>
		public EmployeeterritoriesEntity(System.Globalization.CultureInfo messageSourceCulture)
			: this()
		{
			// A null culture keeps the message source's current culture.
			if (messageSourceCulture != null)
				MessageSource.CurrentCulture = messageSourceCulture;
		}

		/// <summary>
		/// Protected constructor. Gets called from the FromDataRow method.
		/// </summary>
		protected internal EmployeeterritoriesEntity(EmployeeterritoriesMeta dbTable)
			: base(dbTable)
		{
	    }

		/// <summary>
		/// Creates a new object.
		/// </summary>
		/// <param name="messageSourceCulture">Culture info for entity's metadata localization.</param>
		/// <param name="id">The value of Id field.</param>
		public EmployeeterritoriesEntity(System.Globalization.CultureInfo messageSourceCulture, System.Int32 id)
			: this()
		{
			// The id is set through the tracking setter, so a freshly built entity is not
			// Synchronized and no change is lost.
			_Id = id;
			if (messageSourceCulture != null)
				MessageSource.CurrentCulture = messageSourceCulture;
		}

		/// <summary>
		/// Protected constructor. Gets called from the FromDataRow method.
		/// </summary>
		protected internal EmployeeterritoriesEntity(EmployeeterritoriesMeta dbTable, System.Int32 id)
			: base(dbTable)
		{
			_Id = id;
		}
	     /// <summary>
	     /// Protected constructor. Gets called from the FromDataRow method.
	     /// </summary>
	     protected internal EmployeeterritoriesEntity(DataRow row)
			: base(new EmployeeterritoriesMeta())
	     {
		    FromDataRow(row);
	     }

		/// <summary>
		/// Protected constructor. Gets called from the FromDataRow method.
		/// </summary>
		protected internal EmployeeterritoriesEntity(EmployeeterritoriesMeta dbTable, DataRow row)
			: base(dbTable)
		{
			FromDataRow(row);
		}

		/// <summary>
		/// Protected constructor. Gets called from the copy constructor.
		/// </summary>
		protected internal EmployeeterritoriesEntity(EmployeeterritoriesEntity existing)
			: base(existing.Table)
		{
	        this.FromExistingEntity(existing);
		}

	    /// <summary>
	    /// Writes the backing fields directly, bypassing state tracking and parent clearing,
	    /// because the state is supplied by the caller.
	    /// </summary>
	    private EmployeeterritoriesEntity(IDbTable table, EntityState entityState, System.Nullable<System.Int32> employeeid, System.Nullable<System.Int16> status, System.Nullable<System.Int32> id, System.Nullable<System.Int32> territoriesid)
			: base(table, DbTableClass, entityState)
	    {
			this.employeeid = employeeid;
			this.status = status;
			this.id = id;
			this.territoriesid = territoriesid;
	    }

		/// <summary>Returns an array of values of the Primary Key fields of this object.</summary>
		public override object[] GetPrimaryKeyValue()
		{
			// Null when Id is unset, for example on a record not yet inserted, so callers must
			// check before using the key.
			if (_Id.HasValue)
				return new object[]{_Id.Value};
			return null;	
		}

		#region FromDataRow

		/// <summary>Initializes the value of this object's properties with values from a DataRow.</summary>
		public override void FromDataRow(DataRow row)
		{
			// Missing columns are read as DBNull via TryGetColumnValue, which leaves the matching
			// field null.
			object val = AdoNetUtil.TryGetColumnValue(row, Table.Employeeid.PropertyName);
			this._Employeeid = val == DBNull.Value ? (System.Nullable<System.Int32>)null : (System.Int32)System.Convert.ToInt32(val);
			val = AdoNetUtil.TryGetColumnValue(row, Table.Status.PropertyName);
			this._Status = val == DBNull.Value ? (System.Nullable<System.Int16>)null : (System.Int16)System.Convert.ToInt16(val);
			val = AdoNetUtil.TryGetColumnValue(row, Table.Id.PropertyName);
			this._Id = val == DBNull.Value ? (System.Nullable<System.Int32>)null : (System.Int32)System.Convert.ToInt32(val);
			val = AdoNetUtil.TryGetColumnValue(row, Table.Territoriesid.PropertyName);
			this._Territoriesid = val == DBNull.Value ? (System.Nullable<System.Int32>)null : (System.Int32)System.Convert.ToInt32(val);
			// Only an Unchanged row marks the entity Synchronized; added or modified rows keep the
			// state the setters produced.
			bool unchanged = row.RowState == DataRowState.Unchanged;
			if (unchanged) this.EntityState = EntityState.Synchronized;
		}

		/// <summary>Initializes the value of this object's properties with values from a DataRow, using fieldMetaData argument to know which fields are in the DataRow and in which order.</summary>
		public override void FromDataRow(DataRow row, RentaRel.Core.IDbTable fieldMetaData)
		{
			IDbColumn fieldMeta;
	
			// Columns absent from fieldMetaData are treated as DBNull, so a partial row sets those
			// fields to null.
			fieldMeta = fieldMetaData.Columns.GetByPropertyName(Table.Employeeid.PropertyName);
			object val = fieldMeta != null ? AdoNetUtil.GetColumnValue(row, fieldMeta) : DBNull.Value;
			this._Employeeid = (System.Nullable<System.Int32>)(val == DBNull.Value ? (System.Nullable<System.Int32>)null : (System.Int32)System.Convert.ToInt32(val));
	
			fieldMeta = fieldMetaData.Columns.GetByPropertyName(Table.Status.PropertyName);
			val = fieldMeta != null ? AdoNetUtil.GetColumnValue(row, fieldMeta) : DBNull.Value;
			this._Status = (System.Nullable<System.Int16>)(val == DBNull.Value ? (System.Nullable<System.Int16>)null : (System.Int16)System.Convert.ToInt16(val));
	
			fieldMeta = fieldMetaData.Columns.GetByPropertyName(Table.Id.PropertyName);
			val = fieldMeta != null ? AdoNetUtil.GetColumnValue(row, fieldMeta) : DBNull.Value;
			this._Id = (System.Nullable<System.Int32>)(val == DBNull.Value ? (System.Nullable<System.Int32>)null : (System.Int32)System.Convert.ToInt32(val));
	
			fieldMeta = fieldMetaData.Columns.GetByPropertyName(Table.Territoriesid.PropertyName);
			val = fieldMeta != null ? AdoNetUtil.GetColumnValue(row, fieldMeta) : DBNull.Value;
			this._Territoriesid = (System.Nullable<System.Int32>)(val == DBNull.Value ? (System.Nullable<System.Int32>)null : (System.Int32)System.Convert.ToInt32(val));
	
			bool unchanged = row.RowState == DataRowState.Unchanged;
			if (unchanged) this.EntityState = EntityState.Synchronized;
		}

		///<summary>Converts a DataRow into an instance of this class.</summary>
		public static explicit operator EmployeeterritoriesEntity(DataRow row)
		{
			return new EmployeeterritoriesEntity(row);
		}

		#endregion

		#region ToObjectArray
		
		/// <summary>Returns all properties of this object as an array of objects. Useful to provide parameter values for Insert/Update/Delete stored procedures.</summary>
		public override object[] ToObjectArray()
		{
			// Order is Employeeid, Status, Id, Territoriesid; FromObjectArray and NewEntity read
			// the same positions.
			return new object[]{_Employeeid == null ? null : (System.Object)_Employeeid.Value, _Status == null ? null : (System.Object)_Status.Value, _Id == null ? null : (System.Object)_Id.Value, _Territoriesid == null ? null : (System.Object)_Territoriesid.Value};
		}
	
		/// <summary>Populates object's properties with values from the provided array.</summary>
		public override void FromObjectArray(object[] entityValues)
		{
			// The array must hold at least four items in the same order ToObjectArray writes them;
			// null maps to an unset field.
			this._Employeeid = entityValues[0] == null ? (System.Nullable<System.Int32>)null : (System.Int32)System.Convert.ToInt32(entityValues[0]);
			this._Status = entityValues[1] == null ? (System.Nullable<System.Int16>)null : (System.Int16)System.Convert.ToInt16(entityValues[1]);
			this._Id = entityValues[2] == null ? (System.Nullable<System.Int32>)null : (System.Int32)System.Convert.ToInt32(entityValues[2]);
			this._Territoriesid = entityValues[3] == null ? (System.Nullable<System.Int32>)null : (System.Int32)System.Convert.ToInt32(entityValues[3]);
		}
	
		#endregion

		#region GetParent / SetParent

		/// <summary>Returns a parent object of this object, given a foreign key.</summary>
		public override IEntity GetParent(DbRelation foreignKey)
		{
			if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Employeeid)) return EmployeesParent;
			if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Territoriesid)) return TerritoriesParent;
			// Only the two relations defined on the metadata class are accepted; any other key
			// throws.
			throw new Exception("Provided FK doesn't match any FK defined in the EmployeeterritoriesMeta class.");
		}

		/// <summary>Sets a parent object of this object, given a foreign key.</summary>
		public override void SetParent(DbRelation foreignKey, IEntity entity)
		{
			if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Employeeid)) EmployeesParent = (EmployeesEntity)entity;
			else
			if (foreignKey.HasEqualForeignKeyFieldsAs(Table.FK_Territoriesid)) TerritoriesParent = (TerritoriesEntity)entity;
			else throw new Exception("Provided FK doesn't match any FK defined in the EmployeeterritoriesMeta class.");
		}

		#endregion

		/// <summary>Returns an instance of the table's metadata.</summary>
		public EmployeeterritoriesMeta Table
		{
			get { return (EmployeeterritoriesMeta)base._Table; }
		}

		#region Properties

		/// <summary> The value of the EMPLOYEEID field.</summary>
		public virtual System.Int32 Employeeid
		{
			get
			{
				if (_Employeeid == null)
				{
					if (NullCheckEnabled)
						throw new NoNullAllowedException("EmployeeterritoriesEntity.get_Employeeid: Employeeid is not set yet.");
					return 0;
				}
				return _Employeeid.Value;
			}
			set
			{
				_Employeeid = value;
			}
		}

		/// <summary> The value of the STATUS field.</summary>
		public virtual System.Int16 Status
		{
			get
			{
				// Reads the backing field directly, unlike the other getters, which read through
				// the tracking property; both give the same value.
				if (status == null)
				{
					if (NullCheckEnabled)
						throw new NoNullAllowedException("EmployeeterritoriesEntity.get_Status: Status is not set yet.");
					return 0;
				}
				return _Status.Value;
			}
			set
			{
				_Status = value;
			}
		}

		/// <summary> The value of the ID field.</summary>
		public virtual System.Int32 Id
		{
			get
			{
				if (_Id == null)
				{
					if (NullCheckEnabled)
						throw new NoNullAllowedException("EmployeeterritoriesEntity.get_Id: Id is not set yet.");
					return 0;
				}
				return _Id.Value;
			}
			set
			{
				_Id = value;
			}
		}

		/// <summary> The value of the TERRITORIESID field.</summary>
		public virtual System.Int32 Territoriesid
		{
			get
			{
				if (_Territoriesid == null)
				{
					if (NullCheckEnabled)
						throw new NoNullAllowedException("EmployeeterritoriesEntity.get_Territoriesid: Territoriesid is not set yet.");
					return 0;
				}
				return _Territoriesid.Value;
			}
			set
			{
				_Territoriesid = value;
			}
		}

		/// <summary>References the EmployeesEntity object that this object is related to.</summary>
		public virtual EmployeesEntity EmployeesParent
		{
			get { return employeesParent; }
			set
			{
				// Clearing the parent also clears the foreign key; setting it copies the parent's
				// key, for example Employeeid 5 sets this record's Employeeid to 5.
				if (value == null)
				{
					_Employeeid = null;
				}
				else
				{
					// The key is copied at assignment time; later changes to the parent's
					// Employeeid are not followed.
					_Employeeid = value.Employeeid;
				}
				// Stored after the key is set, because the key setter clears the cached parent.
				employeesParent = value;
			}
		}

		/// <summary>References the TerritoriesEntity object that this object is related to.</summary>
		public virtual TerritoriesEntity TerritoriesParent
		{
			get { return territoriesParent; }
			set
			{
				if (value == null)
				{
					_Territoriesid = null;
				}
				else
				{
					_Territoriesid = value.Id;
				}
				// Same order as EmployeesParent: the key setter clears the cache first, then the
				// new parent is stored.
				territoriesParent = value;
			}
		}

		#endregion
		#region NewEntity static methods

		/// <summary>Used internally by the RentaRel library.</summary>
		public static EmployeeterritoriesEntity NewEntity(IDbTable table, EntityState entityState, object[] values)
		{
			// Direct casts assume every value is present and of the exact type; a null or
			// differently typed value throws.
			return new EmployeeterritoriesEntity(table, entityState, (System.Int32)values[0], (System.Int16)values[1], (System.Int32)values[2], (System.Int32)values[3]);
		}
		
		/// <summary>Used internally by the RentaRel library.</summary>
		public static EmployeeterritoriesEntity NewPartialEntity(IDbTable table, EntityState entityState, object[] values)
		{
			// Used for rows that may lack some columns; TypeUtil.CastTo converts each value into
			// the nullable field type.
			return new EmployeeterritoriesEntity(table, entityState, TypeUtil.CastTo<System.Int32>((object)values[0]), TypeUtil.CastTo<System.Int16>((object)values[1]), TypeUtil.CastTo<System.Int32>((object)values[2]), TypeUtil.CastTo<System.Int32>((object)values[3]));
		}
		#endregion
		
		/// <summary>Provides access to localized error messages.</summary>
		protected override RentaRel.BusinessLayer.TextSourceInitializer EnsureMessageSource
		{
			get { return Northwind.ORM.Catalog.GetTextSourceInitializer(); }
		}
		#region Business Logic

		/// <summary>Provides access to a static class that describes metadata and behavior of this business object.</summary>
		/// <returns>An instance of the BusinessObjectDescriptor or BusinessObjectDescriptorWrapper class.</returns>
		public override IDataObjectDescriptor GetDataObjectDescriptor()
		{
			return EmployeeterritoriesEntityDescriptor.Instance;
		}

		/// <summary>Validates all the properties of this object. Returns a collection of broken business rules or null if there were no broken rules.</summary>
		public override BusinessRuleCollection Validate(ValidationLevel level)
		{
			// Only field constraints from metadata are checked; validation attributes are skipped.
			BusinessRuleCollection result = OrmUtil.CheckFieldConstraints<EmployeeterritoriesEntity>(this, OrmUtil.CheckFieldConstraintsFlags.Default);
			// Returns only the rules that failed.
			return result.GetBrokenRules();
		}

		/// <summary>Marks entity's ModifiedBy and CreatedBy properties with the specified actionInitiator information.</summary>
		public override void SetModifiedBy(IActor actionInitiator)
		{
			base.SetModifiedBy(actionInitiator);
		}
		#endregion
	}
	#endregion
}
namespace Northwind.ORM
{
	#region EmployeeterritoriesEntityDescriptor

	/// <summary>Provides an instance of DataObjectDescriptor class with metadata about EmployeeterritoriesEntity.</summary>
	public sealed class EmployeeterritoriesEntityDescriptor : DataObjectDescriptorWrapper
	{
		static EmployeeterritoriesEntityDescriptor()
		{
			// Default ordering is by Id; no ownership, audit, status or field permission
			// properties are defined for this record.
			Instance = new DataObjectDescriptor
			{
				DefaultPropertyName = null,
				OrderByPropertyName = "Id",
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

				FieldPermissions = new FieldPermissionSet[] {
},
			};
		}

		/// <summary>
		/// Creates a new instance of EmployeeterritoriesEntityDescriptor class.
		/// </summary>
		public EmployeeterritoriesEntityDescriptor() : base(Instance) {}

		/// <summary>
		/// Provides an instance of DataObjectDescriptor class with appropriate values set 
		/// for generic CRUD features.
		/// </summary>
		public static readonly IDataObjectDescriptor Instance;
	}

	#endregion
}
