using System;
using System.Data;
using System.Globalization;
using RentaRel.Core;
using RentaRel.BusinessLayer;

namespace Northwind.ORM
{
	/// <summary>
	/// Entity class for the Employeetype table. Implements default constructors, fields, serialization methods.
	/// </summary>
	[Serializable()]
	public class EmployeetypeEntity: RentaRel.BusinessLayer.DataObjectBase
	{
		static readonly Type DbTableClass = typeof(EmployeetypeMeta);

		private int? id;
		private string name;
		private short? status;

		/// <summary>
		/// A Retrieved entity becomes Updated only when the value really changes, and null against
		/// a value counts as a change. Setting the same value keeps Retrieved. The field is written
		/// in every case.
		/// </summary>
		protected int? _Id { get { return id; } set { if (EntityState == RentaRel.Core.EntityState.Retrieved && (value != id && (value == null || id == null || value.Value != id.Value))) EntityState = RentaRel.Core.EntityState.Updated; id = value; } }
		/// <summary>
		/// String != compares contents, so assigning an equal string does not mark the entity
		/// Updated.
		/// </summary>
		protected string _Name { get { return name; } set { if (EntityState == RentaRel.Core.EntityState.Retrieved && value != name) EntityState = RentaRel.Core.EntityState.Updated; name = value; } }
		protected short? _Status { get { return status; } set { if (EntityState == RentaRel.Core.EntityState.Retrieved && (value != status && (value == null || status == null || value.Value != status.Value))) EntityState = RentaRel.Core.EntityState.Updated; status = value; } }

		public EmployeetypeEntity(): base(new EmployeetypeMeta())
		{
			// With null checks off, the Id and Status getters return 0 for unset values instead of
			// throwing.
			NullCheckEnabled = false;
		}

		public EmployeetypeEntity(CultureInfo messageSourceCulture): this()
		{
			// A null culture leaves the message source culture unchanged.
			if (messageSourceCulture != null)
				MessageSource.CurrentCulture = messageSourceCulture;
		}

		protected internal EmployeetypeEntity(EmployeetypeMeta dbTable): base(dbTable)
		{
		}

		public EmployeetypeEntity(CultureInfo messageSourceCulture, int id): this()
		{
			_Id = id;
			if (messageSourceCulture != null)
				MessageSource.CurrentCulture = messageSourceCulture;

		}

		protected internal EmployeetypeEntity(EmployeetypeMeta dbTable, int id): base(dbTable)
		{
			_Id = id;

		}

		protected internal EmployeetypeEntity(DataRow row): this(new EmployeetypeMeta(), row) { }

		protected internal EmployeetypeEntity(EmployeetypeMeta dbTable, DataRow row) : base(dbTable)
		{
			FromDataRow(row);
		}

		protected internal EmployeetypeEntity(EmployeetypeEntity existing): base(existing.Table)
		{
			FromExistingEntity(existing);
		}

		/// <summary>
		/// Fields are written directly, bypassing change tracking, so the given entityState is kept
		/// exactly.
		/// </summary>
		private EmployeetypeEntity(IDbTable table, EntityState entityState, int? id, string name, short? status): 
			base(table, DbTableClass, entityState)
		{
			this.id = id;
			this.name = name;
			this.status = status;
		}
	
		/// <summary>
		/// Returns null while Id is unset, otherwise a one-element key array.
		/// </summary>
		public override object[] GetPrimaryKeyValue()
		{
			if (_Id == null)
				return null;
			else
				return new object[]{ _Id.Value };
		}

		/// <summary>
		/// Assigns entity values from the ADO.NET source row.
		/// </summary>
		/// <param name="row">ADO.NET DataRow (source).</param>
		public override void FromDataRow(DataRow row)
		{

			{ object _v = AdoNetUtil.TryGetColumnValue(row, Table.Id.PropertyName); _Id = _v == DBNull.Value? (int ?) null: Convert.ToInt32(_v); }
			{ object _v = AdoNetUtil.TryGetColumnValue(row, Table.Name.PropertyName); _Name = _v == DBNull.Value? (string) null: Convert.ToString(_v); }
			{ object _v = AdoNetUtil.TryGetColumnValue(row, Table.Status.PropertyName); _Status = _v == DBNull.Value? (short ?) null: Convert.ToInt16(_v); }

			// The state is set after all values are loaded, so loading never leaves the entity
			// marked Updated. Rows in other states keep whatever state the setters produced.
			if (row.RowState == DataRowState.Unchanged)
				EntityState = EntityState.Retrieved;

		}

		public override void FromDataRow(DataRow row, RentaRel.Core.IDbTable fieldMetaData)
		{
			IDbColumn _fm;
			object _v;
			_fm = fieldMetaData.Columns.GetByPropertyName(Table.Id.PropertyName);
			// A column missing from fieldMetaData is read as DBNull, so the property becomes null.
			_v = _fm != null ? AdoNetUtil.GetColumnValue(row, _fm) : DBNull.Value;
			_Id = _v == DBNull.Value? (int ?) null: Convert.ToInt32(_v);
			_fm = fieldMetaData.Columns.GetByPropertyName(Table.Name.PropertyName);
			_v = _fm != null ? AdoNetUtil.GetColumnValue(row, _fm) : DBNull.Value;
			_Name = _v == DBNull.Value? (string) null: Convert.ToString(_v);
			_fm = fieldMetaData.Columns.GetByPropertyName(Table.Status.PropertyName);
			_v = _fm != null ? AdoNetUtil.GetColumnValue(row, _fm) : DBNull.Value;
			// Convert.ToInt16 throws OverflowException for values outside -32768..32767.
			_Status = _v == DBNull.Value? (short ?) null: Convert.ToInt16(_v);

			if (row.RowState == DataRowState.Unchanged)
				EntityState = EntityState.Retrieved;

		}

		public static explicit operator EmployeetypeEntity(DataRow row)
		{
			return new EmployeetypeEntity(row);
		}

		public override object[] ToObjectArray()
		{
			// Slot order is Id, Name, Status. FromObjectArray and NewEntity depend on that order.
			object[] values = new object[3];
			values[0] = _Id == null ? (int ?) null : _Id.Value;
			values[1] = _Name == null ? (string) null : _Name;
			values[2] = _Status == null ? (short ?) null : _Status.Value;

			return values;
		}

		public override void FromObjectArray(object[] entityValues)
		{
			// The array needs at least three elements. Only a null slot maps to null; a DBNull
			// slot makes Convert throw InvalidCastException.
			this._Id = entityValues[0]== null? (int ?) null: Convert.ToInt32(entityValues[0]);
			this._Name = entityValues[1]== null? (string) null: Convert.ToString(entityValues[1]);
			this._Status = entityValues[2]== null? (short ?) null: Convert.ToInt16(entityValues[2]);
		}
	
		/// <exclude />
		/// <summary>
		/// Gets related parent entity defined by the specified relation.
		/// </summary>
		public override IEntity GetParent(RentaRel.Core.DbRelation foreignKey)
		{
			// Employeetype has no parent relations, so this always throws.
			throw new Exception("No foreign keys are defined in the EmployeetypeMeta class.");
		}

		/// <exclude />
		/// <summary>
		/// Assigns a related parent entity defined by the specified relation.
		/// </summary>
		public override void SetParent(RentaRel.Core.DbRelation foreignKey, IEntity entity)
		{
			throw new Exception("No foreign keys are defined in the EmployeetypeMeta class.");
		}

		new public EmployeetypeMeta Table { get { return (EmployeetypeMeta) _Table; } }

		/// <summary>
		/// Gets or sets value of Id column in the source database table.
		/// <para>
		/// NULL values are not allowed for this property.
		/// </para>
		/// </summary>
		public virtual int Id
		{
			get
			{ 
				if (_Id == null) {
					if (NullCheckEnabled)
						throw new NoNullAllowedException("EmployeetypeEntity.get_Id: Id is not set yet.");
					// With null checks off, an unset Id reads as 0, the same as a stored 0.
					return 0;
				} else
					return _Id.Value;
			}
			set { _Id = value; }
		}

		/// <summary>
		/// Gets or sets value of Name column in the source database table.
		/// </summary>
		public virtual string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}

		/// <summary>
		/// Gets or sets value of Status column in the source database table.
		/// <para>
		/// NULL values are not allowed for this property.
		/// </para>
		/// </summary>
		public virtual Int16 Status
		{
			get
			{ 
				if (_Status == null) {
					if (NullCheckEnabled)
						throw new NoNullAllowedException("EmployeetypeEntity.get_Status: Status is not set yet.");
					return 0;
				} else
					return _Status.Value;
			}
			set { _Status = value; }
		}

		/// <summary>
		/// Creates new entity object, initializing it with given data.
		/// Entity state is explicitly set to given value.
		/// </summary>
		/// <remarks>This method does not copy any container members.</remarks>
		public static EmployeetypeEntity NewEntity(IDbTable table, EntityState entityState, object[] values)
		{
			// These unboxing casts need exact types. A null slot throws NullReferenceException,
			// and DBNull or a boxed int for Status throws InvalidCastException. Use
			// NewPartialEntity for data that may contain nulls.
			return new EmployeetypeEntity(table, entityState,	(int)values[0],
				(string)values[1],	(short)values[2]);
		}

		/// <summary>
		/// Creates new entity object, initializing it with given data.
		/// Entity state is explicitly set to given value.
		/// DBNull field values will be replaced with null references.
		/// </summary>
		/// <remarks>This method does not copy any container members.</remarks>
		public static EmployeetypeEntity NewPartialEntity(IDbTable table, EntityState entityState, object[] values)
		{
			return new EmployeetypeEntity(table, entityState,	
				TypeUtil.CastTo<int>(values[0]),
				(string)TypeUtil.ReplaceDbNull(values[1]),
				TypeUtil.CastTo<short>(values[2]));
		}


		protected override RentaRel.BusinessLayer.TextSourceInitializer EnsureMessageSource { get { return Catalog.GetTextSourceInitializer(); } }
		public override RentaRel.BusinessLayer.IDataObjectDescriptor GetDataObjectDescriptor()
		{
			return EmployeetypeEntityDescriptor.Instance;
		}

		#region Validation

		override public BusinessRuleCollection Validate(ValidationLevel level)
		{
			// The Meta's field constraints (required, length, range) are checked here.
			BusinessRuleCollection result = OrmUtil.CheckFieldConstraints(this, OrmUtil.CheckFieldConstraintsFlags.Default);
			return result.GetBrokenRules();
		}

		#endregion

		public override void SetModifiedBy(IActor actionInitiator)
		{
			base.SetModifiedBy(actionInitiator);
		}
	}

}
