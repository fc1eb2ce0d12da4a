/*
 * Maps rows of the TextSource table to entity objects and describes that table's columns to the
 * data layer. TextSourceEntity keeps nine nullable fields. They are filled from a DataRow, an
 * object array or a reader callback, and the setters flip the inherited EntityState from
 * Synchronized to OutOfSync whenever a value really changes. TextSourceMeta builds the column and
 * table settings once per process in its static constructor, using application config overrides.
 * Every meta instance shares those settings and carries only its own alias. The meta creates new
 * entities and an EntityReader wired to TextSourceEntity.NewEntity, and the entity reaches column
 * and property names back through its Table.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using RentaRel.Core;
using Microsoft.Practices.EnterpriseLibrary.Caching;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using RentaRel.BusinessLayer;


namespace RentaRel.BusinessLayer {
	/// <summary>
	/// Entity for one TextSource row. The public constructors load values through the tracked
	/// setters. Only FromDataRow on an unchanged row and the private constructor set a state
	/// outright.
	/// </summary>
	[Serializable]
	internal class TextSourceEntity : EntityModelBase {
		/// <summary>
		/// Raw column values, where null means unset or database null. The private constructor
		/// writes these directly and so skips change tracking.
		/// </summary>
		private int? id;
		private string application;
		private string module;
		private string name;
		private string languageCode;
		private string cultureCode;
		private string value;
		private string description;
		private byte? status;

		/// <summary>
		/// Marks the entity OutOfSync only when it is Synchronized and the value really changes.
		/// For example, null to 5, 5 to null and 5 to 6 all count, but 5 to 5 does not. Any other
		/// state is left as it is.
		/// </summary>
		protected int? _Id {
			get { return id; }
			set {
				if (EntityState == EntityState.Synchronized) {
					if (value.HasValue != id.HasValue || (value.HasValue && value.Value != id.Value))
						EntityState = EntityState.OutOfSync;
				}
				id = value;
			}
		}

		/// <summary>
		/// Strings compare by value, so assigning an equal but distinct string keeps a Synchronized
		/// entity in sync. Every string column below repeats this pattern.
		/// </summary>
		protected string _Application {
			get { return application; }
			set {
				if (EntityState == EntityState.Synchronized && value != application)
					EntityState = EntityState.OutOfSync;
				application = value;
			}
		}

		protected string _Module {
			get { return module; }
			set {
				if (EntityState == EntityState.Synchronized && value != module)
					EntityState = EntityState.OutOfSync;
				module = value;
			}
		}

		protected string _Name {
			get { return name; }
			set {
				if (EntityState == EntityState.Synchronized && value != name)
					EntityState = EntityState.OutOfSync;
				name = value;
			}
		}

		protected string _LanguageCode {
			get { return languageCode; }
			set {
				if (EntityState == EntityState.Synchronized && value != languageCode)
					EntityState = EntityState.OutOfSync;
				languageCode = value;
			}
		}

		protected string _CultureCode {
			get { return cultureCode; }
			set {
				if (EntityState == EntityState.Synchronized && value != cultureCode)
					EntityState = EntityState.OutOfSync;
				cultureCode = value;
			}
		}

		/// <summary>
		/// The setter parameter named value shadows the field, so the field is reached through
		/// this.value.
		/// </summary>
		protected string _Value {
			get { return value; }
			set {
				if (EntityState == EntityState.Synchronized && value != this.value)
					EntityState = EntityState.OutOfSync;
				this.value = value;
			}
		}

		protected string _Description {
			get { return description; }
			set {
				if (EntityState == EntityState.Synchronized && value != description)
					EntityState = EntityState.OutOfSync;
				description = value;
			}
		}

		/// <summary>
		/// Same nullable comparison as _Id, applied to the byte status.
		/// </summary>
		protected byte? _Status {
			get { return status; }
			set {
				if (EntityState == EntityState.Synchronized) {
					if (value.HasValue != status.HasValue || (value.HasValue && value.Value != status.Value))
						EntityState = EntityState.OutOfSync;
				}
				status = value;
			}
		}



		/// <summary>
		/// The public constructors either create a fresh TextSourceMeta or reuse the one given,
		/// together with that instance's alias.
		/// </summary>
		public TextSourceEntity() : base(new TextSourceMeta()) {}

		public TextSourceEntity(TextSourceMeta dbTable) : base(dbTable) {}

		/// <summary>
		/// Sets only the key, through the tracked setter. The other columns stay null until they
		/// are loaded.
		/// </summary>
		public TextSourceEntity(Int32 id) : base(new TextSourceMeta()) {
			_Id = id;
		}

		public TextSourceEntity(TextSourceMeta dbTable, Int32 id) : base(dbTable) {
			_Id = id;
		}

		public TextSourceEntity(DataRow row) : base(new TextSourceMeta()) {
			FromDataRow(row);
		}

		public TextSourceEntity(TextSourceMeta dbTable, DataRow row) : base(dbTable) {
			FromDataRow(row);
		}

		/// <summary>
		/// Shares the existing entity's table instance, then calls the inherited
		/// FromExistingEntity.
		/// </summary>
		public TextSourceEntity(TextSourceEntity existing) : base(existing.Table) {
			FromExistingEntity(existing);
		}

		/// <summary>
		/// Used by the reader factories. It writes the fields directly and hands entityState to the
		/// base, so the supplied state is kept even though values were just set.
		/// </summary>
		private TextSourceEntity(IDbTable table, EntityState entityState, int? id, string application, string module, string name, string languageCode, string cultureCode, string value, string description, byte? status) : base(table, DbTableClass, entityState) {
			this.id = id;
			this.application = application;
			this.module = module;
			this.name = name;
			this.languageCode = languageCode;
			this.cultureCode = cultureCode;
			this.value = value;
			this.description = description;
			this.status = status;
		}

		/// <summary>
		/// Unlike the private constructor, Init goes through the setters, so calling it on a
		/// Synchronized entity with any differing value marks it OutOfSync.
		/// </summary>
		protected void Init(int? id, string application, string module, string name, string languageCode, string cultureCode, string value, string description, byte? status) {
			_Id = id;
			_Application = application;
			_Module = module;
			_Name = name;
			_LanguageCode = languageCode;
			_CultureCode = cultureCode;
			_Value = value;
			_Description = description;
			_Status = status;
		}


		/// <summary>
		/// The key is the Id column alone. An entity with no Id returns null rather than an array.
		/// </summary>
		public override object[] GetPrimaryKeyValue() {
			if (_Id.HasValue)
				return new object[] {_Id.Value};
			return null;
		}

		// Get values from data row
		public override void FromDataRow(DataRow row) {
			// Columns are looked up by fixed names here, so a column renamed through configuration
			// reads as null. The overload taking IDbTable resolves names through metadata instead.
			object value = TryGetColumnValue(row, "Id");
			// DBNull becomes a null Id. Convert.ToInt32 accepts other numeric types, so a boxed
			// long 42 becomes 42.
			_Id = value == DBNull.Value ? (int?)null : Convert.ToInt32(value);
			value = TryGetColumnValue(row, "Application");
			_Application = value != DBNull.Value ? Convert.ToString(value) : null;
			value = TryGetColumnValue(row, "Module");
			_Module = value != DBNull.Value ? Convert.ToString(value) : null;
			value = TryGetColumnValue(row, "Name");
			_Name = value != DBNull.Value ? Convert.ToString(value) : null;
			value = TryGetColumnValue(row, "LanguageCode");
			_LanguageCode = value != DBNull.Value ? Convert.ToString(value) : null;
			value = TryGetColumnValue(row, "CultureCode");
			_CultureCode = value != DBNull.Value ? Convert.ToString(value) : null;
			value = TryGetColumnValue(row, "Value");
			_Value = value != DBNull.Value ? Convert.ToString(value) : null;
			value = TryGetColumnValue(row, "Description");
			_Description = value != DBNull.Value ? Convert.ToString(value) : null;
			value = TryGetColumnValue(row, "Status");
			_Status = value == DBNull.Value ? (byte?)null : Convert.ToByte(value);

			// The setters above may have marked the entity OutOfSync. An Unchanged row resets it
			// to Synchronized, while an Added or Modified row leaves the state as the setters left
			// it.
			bool isUnchanged = row.RowState == DataRowState.Unchanged;
			if (isUnchanged)
				EntityState = EntityState.Synchronized;
		}

		/// <summary>
		/// A missing column returns DBNull, so the DBNull checks in the caller treat it as a
		/// database null.
		/// </summary>
		private static object TryGetColumnValue(DataRow row, string columnName) {
			// IndexOf returns -1 when no column has that name.
			int ordinal = row.Table.Columns.IndexOf(columnName);
			if (ordinal < 0)
				return DBNull.Value;
			return row[ordinal];
		}

		/// <summary>
		/// Tries the column alias first, then the plain column name, so rows from aliased and
		/// unaliased reads both resolve. Unlike TryGetColumnValue, it throws when neither name is
		/// present.
		/// </summary>
		private static object GetColumnValue(DataRow row, IDbColumn column) {
			int ordinal = row.Table.Columns.IndexOf(column.Alias);
			if (ordinal < 0)
				ordinal = row.Table.Columns.IndexOf(column.ColumnName);
			if (ordinal < 0)
				throw new ArgumentException("DataTable doesn't contain the specified column (" + column.ColumnName + ").");

			return row[ordinal];
		}

		// Get values from data row
		public override void FromDataRow(DataRow row, IDbTable fieldMetaData) {
			// Each property is found in fieldMetaData by this table's property name. A property
			// absent from the metadata reads as null, but one present in the metadata and missing
			// from the row throws ArgumentException from GetColumnValue.
			IDbColumn column = fieldMetaData.Columns.GetByPropertyName(Table.Id.PropertyName);
			object value = column != null ? GetColumnValue(row, column) : DBNull.Value;
			_Id = value == DBNull.Value ? (int?)null : Convert.ToInt32(value);
			column = fieldMetaData.Columns.GetByPropertyName(Table.Application.PropertyName);
			value = column != null ? GetColumnValue(row, column) : DBNull.Value;
			_Application = value != DBNull.Value ? Convert.ToString(value) : null;
			column = fieldMetaData.Columns.GetByPropertyName(Table.Module.PropertyName);
			value = column != null ? GetColumnValue(row, column) : DBNull.Value;
			_Module = value != DBNull.Value ? Convert.ToString(value) : null;
			column = fieldMetaData.Columns.GetByPropertyName(Table.Name.PropertyName);
			value = column != null ? GetColumnValue(row, column) : DBNull.Value;
			_Name = value != DBNull.Value ? Convert.ToString(value) : null;
			column = fieldMetaData.Columns.GetByPropertyName(Table.LanguageCode.PropertyName);
			value = column != null ? GetColumnValue(row, column) : DBNull.Value;
			_LanguageCode = value != DBNull.Value ? Convert.ToString(value) : null;
			column = fieldMetaData.Columns.GetByPropertyName(Table.CultureCode.PropertyName);
			value = column != null ? GetColumnValue(row, column) : DBNull.Value;
			_CultureCode = value != DBNull.Value ? Convert.ToString(value) : null;
			column = fieldMetaData.Columns.GetByPropertyName(Table.Value.PropertyName);
			value = column != null ? GetColumnValue(row, column) : DBNull.Value;
			_Value = value != DBNull.Value ? Convert.ToString(value) : null;
			column = fieldMetaData.Columns.GetByPropertyName(Table.Description.PropertyName);
			value = column != null ? GetColumnValue(row, column) : DBNull.Value;
			_Description = value != DBNull.Value ? Convert.ToString(value) : null;
			column = fieldMetaData.Columns.GetByPropertyName(Table.Status.PropertyName);
			value = column != null ? GetColumnValue(row, column) : DBNull.Value;
			_Status = value == DBNull.Value ? (byte?)null : Convert.ToByte(value);

			// Same state rule as the other overload: only an Unchanged row makes the entity
			// Synchronized.
			bool isUnchanged = row.RowState == DataRowState.Unchanged;
			if (isUnchanged)
				EntityState = EntityState.Synchronized;
		}

		/// <summary>
		/// Cast syntax for the DataRow constructor, so the read uses fixed names and a new
		/// TextSourceMeta.
		/// </summary>
		public static explicit operator TextSourceEntity(DataRow row) {
			return new TextSourceEntity(row);
		}

		/// <summary>
		/// Positions 0 to 8 follow the column order of TextSourceMeta and FromObjectArray. Unset
		/// values come out as null, never as DBNull.
		/// </summary>
		public override object[] ToObjectArray() {
			return new object[] {
				_Id.HasValue ? (object)_Id.Value : (object)null,
				_Application != null ? (object)_Application : (object)null,
				_Module != null ? (object)_Module : (object)null,
				_Name != null ? (object)_Name : (object)null,
				_LanguageCode != null ? (object)_LanguageCode : (object)null,
				_CultureCode != null ? (object)_CultureCode : (object)null,
				_Value != null ? (object)_Value : (object)null,
				_Description != null ? (object)_Description : (object)null,
				_Status.HasValue ? (object)_Status.Value : (object)null};
		}

		/// <summary>
		/// Expects at least nine entries in ToObjectArray order, and only a C# null counts as
		/// missing. Values go through the tracked setters, so differing values mark a Synchronized
		/// entity OutOfSync.
		/// </summary>
		public override void FromObjectArray(object[] entityValues) {
			_Id = entityValues[0] == null ? (int?)null : Convert.ToInt32(entityValues[0]);
			_Application = entityValues[1] != null ? Convert.ToString(entityValues[1]) : null;
			_Module = entityValues[2] != null ? Convert.ToString(entityValues[2]) : null;
			_Name = entityValues[3] != null ? Convert.ToString(entityValues[3]) : null;
			_LanguageCode = entityValues[4] != null ? Convert.ToString(entityValues[4]) : null;
			_CultureCode = entityValues[5] != null ? Convert.ToString(entityValues[5]) : null;
			_Value = entityValues[6] != null ? Convert.ToString(entityValues[6]) : null;
			_Description = entityValues[7] != null ? Convert.ToString(entityValues[7]) : null;
			_Status = entityValues[8] == null ? (byte?)null : Convert.ToByte(entityValues[8]);
		}

		// Parent
		public override IEntity GetParent(DbRelation foreignKey) {
			// No foreign keys are defined in the TextSourceMeta class.
			throw new Exception("No foreign keys are defined in the TextSourceMeta class.");
		}

		/// <summary>
		/// Like GetParent, this throws for every relation, since TextSourceMeta.CreateForeignKeys
		/// returns none.
		/// </summary>
		public override void SetParent(DbRelation foreignKey, IEntity entity) {
			// No foreign keys are defined in the TextSourceMeta class.
			throw new Exception("No foreign keys are defined in the TextSourceMeta class.");
		}

		/// <summary>
		/// Casts the base table back to TextSourceMeta to expose the typed column accessors, such
		/// as Table.Id, that FromDataRow(row, fieldMetaData) relies on.
		/// </summary>
		public TextSourceMeta Table {
			get { return (TextSourceMeta)base._Table; }
		}

		
		/// <summary>
		/// Non-nullable view of _Id. When unset, it throws NoNullAllowedException if the inherited
		/// NullCheckEnabled is on and otherwise returns 0, so 0 can mean either id 0 or no id.
		/// </summary>
		public virtual int Id {
			get {
				if (!_Id.HasValue) {
					if (NullCheckEnabled)
						throw new NoNullAllowedException("TextSourceEntity.get_Id: Id is not set yet.");
					return 0;
				}
				return _Id.Value;
			}
			set {
				_Id = value;
			}
		}
		
		/// <summary>
		/// The string properties pass straight through to the tracked setters, so null may be
		/// stored and is read back as null.
		/// </summary>
		public virtual string Application {
			get { return _Application; }
			set {
				_Application = value;
			}
		}
		
		public virtual string Module {
			get { return _Module; }
			set {
				_Module = value;
			}
		}
		
		public virtual string Name {
			get { return _Name; }
			set {
				_Name = value;
			}
		}
		
		public virtual string LanguageCode {
			get { return _LanguageCode; }
			set {
				_LanguageCode = value;
			}
		}
		
		public virtual string CultureCode {
			get { return _CultureCode; }
			set {
				_CultureCode = value;
			}
		}
		
		public virtual string Value {
			get { return _Value; }
			set {
				_Value = value;
			}
		}
		
		public virtual string Description {
			get { return _Description; }
			set {
				_Description = value;
			}
		}
		
		/// <summary>
		/// Same rule as Id: an unset status throws under NullCheckEnabled and otherwise reads as 0.
		/// The cast to int? keeps HasValue unchanged.
		/// </summary>
		public virtual byte Status {
			get {
				if (!((int?)_Status).HasValue) {
					if (NullCheckEnabled)
						throw new NoNullAllowedException("TextSourceEntity.get_Status: Status is not set yet.");
					return 0;
				}
				return _Status.Value;
			}
			set {
				_Status = value;
			}
		}

		/// <summary>
		/// The private constructor passes this to the base together with the table instance.
		/// </summary>
		private static readonly Type DbTableClass = typeof(TextSourceMeta);

		// Deserialize entity state
		public static TextSourceEntity NewEntity(IDbTable table, EntityState entityState, object[] values) {
			// Strict reader factory. values[0] must box an int and values[8] a byte, and null or
			// DBNull in either slot throws. Slots 1 to 5 must be strings or null, since DBNull
			// there fails the cast. Only Value and Description turn DBNull into null.
			return new TextSourceEntity(table, entityState, (int)values[0], (string)values[1], (string)values[2], (string)values[3], (string)values[4], (string)values[5], (string)ReplaceDbNull(values[6]), (string)ReplaceDbNull(values[7]), (byte)values[8]);
		}

		/// <summary>
		/// Lenient factory for partial column sets: every slot accepts null or DBNull and yields a
		/// null field. Unboxing is still exact, so a boxed long in slot 0 throws
		/// InvalidCastException.
		/// </summary>
		public static TextSourceEntity NewPartialEntity(IDbTable table, EntityState entityState, object[] values) {
			return new TextSourceEntity(table, entityState, CastTo<int>(values[0]), (string)ReplaceDbNull(values[1]), (string)ReplaceDbNull(values[2]), (string)ReplaceDbNull(values[3]), (string)ReplaceDbNull(values[4]), (string)ReplaceDbNull(values[5]), (string)ReplaceDbNull(values[6]), (string)ReplaceDbNull(values[7]), CastTo<byte>(values[8]));
		}

		//Type T - struct
		private static T? CastTo<T>(object val) where T : struct {
			// Both null and DBNull give a null result; otherwise val must box exactly T.
			if (IsNull(val))
				return null;
			return (T)val;
		}

		private static bool IsNull(object val) {
			return (val == DBNull.Value) || (val == null);
		}

		private static object ReplaceDbNull(object dbValue) {
			return (dbValue == DBNull.Value ? null : dbValue);
		}
	}



	/// <summary>
	/// Table metadata for TextSource. Column and table settings are built once by the static
	/// constructor and shared by every instance, so instances differ only in alias and in whether
	/// column aliases are prefixed.
	/// </summary>
	[Serializable]
	internal sealed class TextSourceMeta : SealedDbTable {

		// Sequence overrides.
		private static readonly string[] SequenceNameOverrides = new string[9];
		/// <summary>
		/// Indexed 0 to 8 in the same column order as the entity's object array, and filled by the
		/// static constructor.
		/// </summary>
		private static readonly bool?[] AutoIncrementOverrides = new bool?[9];
		private static readonly string[] ColumnNames = new string[9];

		/// <summary>
		/// Order matters here. The column settings read the override arrays and column names, and
		/// the table settings read ImmutableColumnProperties, so each step needs the previous one.
		/// An exception here fails type initialisation, and every later use of TextSourceMeta
		/// throws.
		/// </summary>
		static TextSourceMeta() {
			ReadSequenceOverrideFromConfig();
			ReadColumnNamesFromConfig();
			ImmutableColumnProperties = CreateImmutableColumnProperties();
			ImmutableTableProperties = CreateImmutableTableProperties();
		}

		/// <summary>
		/// A configured sequence name also sets that column's auto-increment override to true;
		/// without a setting, the override stays null. For example, setting
		/// TextSource.Status.SequenceName gives Status an override of true plus that sequence name.
		/// </summary>
		private static void ReadSequenceOverrideFromConfig() {
			SequenceNameOverrides[0] = ConfigurationManager.AppSettings["TextSource.Id.SequenceName"];
			AutoIncrementOverrides[0] =
				SequenceNameOverrides[0] == null ? (bool?)null : true;
			SequenceNameOverrides[1] = ConfigurationManager.AppSettings["TextSource.Application.SequenceName"];
			AutoIncrementOverrides[1] =
				SequenceNameOverrides[1] == null ? (bool?)null : true;
			SequenceNameOverrides[2] = ConfigurationManager.AppSettings["TextSource.Module.SequenceName"];
			AutoIncrementOverrides[2] =
				SequenceNameOverrides[2] == null ? (bool?)null : true;
			SequenceNameOverrides[3] = ConfigurationManager.AppSettings["TextSource.Name.SequenceName"];
			AutoIncrementOverrides[3] =
				SequenceNameOverrides[3] == null ? (bool?)null : true;
			SequenceNameOverrides[4] = ConfigurationManager.AppSettings["TextSource.LanguageCode.SequenceName"];
			AutoIncrementOverrides[4] =
				SequenceNameOverrides[4] == null ? (bool?)null : true;
			SequenceNameOverrides[5] = ConfigurationManager.AppSettings["TextSource.CultureCode.SequenceName"];
			AutoIncrementOverrides[5] =
				SequenceNameOverrides[5] == null ? (bool?)null : true;
			SequenceNameOverrides[6] = ConfigurationManager.AppSettings["TextSource.Value.SequenceName"];
			AutoIncrementOverrides[6] =
				SequenceNameOverrides[6] == null ? (bool?)null : true;
			SequenceNameOverrides[7] = ConfigurationManager.AppSettings["TextSource.Description.SequenceName"];
			AutoIncrementOverrides[7] =
				SequenceNameOverrides[7] == null ? (bool?)null : true;
			SequenceNameOverrides[8] = ConfigurationManager.AppSettings["TextSource.Status.SequenceName"];
			AutoIncrementOverrides[8] =
				SequenceNameOverrides[8] == null ? (bool?)null : true;
		}

		/// <summary>
		/// Each column name is the catalog's override when one exists, and otherwise equals the
		/// property name.
		/// </summary>
		private static void ReadColumnNamesFromConfig() {
			ColumnNames[0] = TextSourceCatalog.GetColumnNameOverride("TextSource", "Id") ?? "Id";
			ColumnNames[1] = TextSourceCatalog.GetColumnNameOverride("TextSource", "Application") ?? "Application";
			ColumnNames[2] = TextSourceCatalog.GetColumnNameOverride("TextSource", "Module") ?? "Module";
			ColumnNames[3] = TextSourceCatalog.GetColumnNameOverride("TextSource", "Name") ?? "Name";
			ColumnNames[4] = TextSourceCatalog.GetColumnNameOverride("TextSource", "LanguageCode") ?? "LanguageCode";
			ColumnNames[5] = TextSourceCatalog.GetColumnNameOverride("TextSource", "CultureCode") ?? "CultureCode";
			ColumnNames[6] = TextSourceCatalog.GetColumnNameOverride("TextSource", "Value") ?? "Value";
			ColumnNames[7] = TextSourceCatalog.GetColumnNameOverride("TextSource", "Description") ?? "Description";
			ColumnNames[8] = TextSourceCatalog.GetColumnNameOverride("TextSource", "Status") ?? "Status";
		}

		#region Column properties

		private static readonly DbColumnConfiguration[] ImmutableColumnProperties;

		/// <summary>
		/// Entries run in ordinal order 0 to 8, matching the Columns indexers below. In the slot
		/// where the other entries pass AutoIncrementOverrides[i] ?? false, the Id entry passes
		/// true outright, ignoring AutoIncrementOverrides[0]. It still takes its sequence name
		/// override.
		/// </summary>
		private static DbColumnConfiguration[] CreateImmutableColumnProperties() {
			return new[] {new DbColumnConfiguration(ColumnNames[0], DbType.Int32, typeof(System.Int32), false, 0, true, null, 0, true, false, false, "Id", Int32.MinValue, Int32.MaxValue, false, SequenceNameOverrides[0]), new DbColumnConfiguration(ColumnNames[1], DbType.AnsiString, typeof(System.String), false, 1, AutoIncrementOverrides[1] ?? false, null, 255, false, false, false, "Application", null, null, false, SequenceNameOverrides[1]), new DbColumnConfiguration(ColumnNames[2], DbType.AnsiString, typeof(System.String), false, 2, AutoIncrementOverrides[2] ?? false, null, 255, false, false, false, "Module", null, null, false, SequenceNameOverrides[2]), new DbColumnConfiguration(ColumnNames[3], DbType.AnsiString, typeof(System.String), false, 3, AutoIncrementOverrides[3] ?? false, null, 255, false, false, false, "Name", null, null, false, SequenceNameOverrides[3]), new DbColumnConfiguration(ColumnNames[4], DbType.AnsiStringFixedLength, typeof(System.String), false, 4, AutoIncrementOverrides[4] ?? false, null, 2, false, false, false, "LanguageCode", null, null, false, SequenceNameOverrides[4]), new DbColumnConfiguration(ColumnNames[5], DbType.AnsiString, typeof(System.String), false, 5, AutoIncrementOverrides[5] ?? false, null, 255, false, false, false, "CultureCode", null, null, false, SequenceNameOverrides[5]), new DbColumnConfiguration(ColumnNames[6], DbType.String, typeof(System.String), true, 6, AutoIncrementOverrides[6] ?? false, null, 2000, false, false, false, "Value", null, null, false, SequenceNameOverrides[6]), new DbColumnConfiguration(ColumnNames[7], DbType.String, typeof(System.String), true, 7, AutoIncrementOverrides[7] ?? false, null, 2000, false, false, false, "Description", null, null, false, SequenceNameOverrides[7]), new DbColumnConfiguration(ColumnNames[8], DbType.Byte, typeof(System.Byte), false, 8, AutoIncrementOverrides[8] ?? false, null, 0, false, false, false, "Status", (byte)0, (byte)255, false, SequenceNameOverrides[8])};
		}

		#endregion


		#region Table properties

		private static readonly DbTableConfiguration ImmutableTableProperties;

		/// <summary>
		/// The table name is the catalog override or defaults to TextSource. The int array {0}
		/// refers to column index 0, Id, which is the one column GetPrimaryKeyValue reports.
		/// </summary>
		private static DbTableConfiguration CreateImmutableTableProperties() {
			string tableNameOverride = TextSourceCatalog.GetTableNameOverride("TextSource");
			string tableName = tableNameOverride ?? "TextSource";
			var catalog = new TextSourceCatalog();
			return new DbTableConfiguration(tableName, catalog, ImmutableColumnProperties, new int[] {0}, new string[0],  false);
		}

		#endregion


		/// <summary>
		/// All constructors share the static settings and differ only in the alias and the
		/// prefixed-alias flag passed to the base.
		/// </summary>
		public TextSourceMeta() : base(ImmutableTableProperties, null, false) {
		}

		public TextSourceMeta(System.String alias) : base(ImmutableTableProperties, alias, false) {
		}

		public TextSourceMeta(System.Boolean setPrefixedColumnAliases) : base(ImmutableTableProperties, null, setPrefixedColumnAliases) {
		}

		public TextSourceMeta(System.String alias, System.Boolean setPrefixedColumnAliases) : base(ImmutableTableProperties, alias, setPrefixedColumnAliases) {
		}


		#region Foreign keys

		/// <summary>
		/// There are no foreign keys, which is why the entity's parent methods throw.
		/// </summary>
		protected override DbRelation[] CreateForeignKeys() {
			var result = new DbRelation[0];
			return result;
		}

		#endregion



		/// <summary>
		/// New entities use this instance, alias included, as their Table.
		/// </summary>
		public override IEntity NewEntity() {
			return new TextSourceEntity(this);
		}

		/// <summary>
		/// Readers build entities through the strict NewEntity factory, so a read must supply all
		/// nine values with exact types.
		/// </summary>
		public override IObjectReader NewEntityReader() {
			return new EntityReader<TextSourceEntity>(TextSourceEntity.NewEntity);
		}

		/// <summary>
		/// Clones share the static column settings and get only a new alias.
		/// </summary>
		public override IDbTable Clone(System.String cloneAlias) {
			return new TextSourceMeta(cloneAlias);
		}

		public override IDbTable Clone(System.String cloneAlias, System.Boolean setPrefixedAliases) {
			return new TextSourceMeta(cloneAlias, setPrefixedAliases);
		}
		
		/// <summary>
		/// These indexes match the ordinals in CreateImmutableColumnProperties. Changing one
		/// without the other would make FromDataRow(row, fieldMetaData) read values into the wrong
		/// properties.
		/// </summary>
		public IDbColumn Id {
			get { return Columns[0]; }
		}
		
		public IDbColumn Application {
			get { return Columns[1]; }
		}
		
		public IDbColumn Module {
			get { return Columns[2]; }
		}
		
		public IDbColumn Name {
			get { return Columns[3]; }
		}
		
		public IDbColumn LanguageCode {
			get { return Columns[4]; }
		}
		
		public IDbColumn CultureCode {
			get { return Columns[5]; }
		}
		
		public IDbColumn Value {
			get { return Columns[6]; }
		}
		
		public IDbColumn Description {
			get { return Columns[7]; }
		}
		
		public IDbColumn Status {
			get { return Columns[8]; }
		}


		/// <summary>
		/// There are no child tables or relations, so this method and GetChildRelations both return
		/// new empty arrays.
		/// </summary>
		public override IDbTable[] GetChildTables() {
			var result = new IDbTable[0];
			return result;
		}

		public override DbRelation[] GetChildRelations() {
			var result = new DbRelation[0];
			return result;
		}
	}
}
