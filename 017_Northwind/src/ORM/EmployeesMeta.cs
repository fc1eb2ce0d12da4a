/*
 * Describes the EMPLOYEES table to the RentaRel.Core mapping layer. A static constructor reads
 * per-column sequence names and column name overrides from configuration, then builds one table
 * configuration with 24 columns and five foreign keys that every instance shares. The order of
 * those steps matters: MapTable reads the arrays the two readers fill, and Instance is created
 * last so its base constructor gets a finished configuration. Instances differ only in alias and
 * prefix flag. Typed properties pick columns and relations by fixed index, and the child methods
 * list tables whose relations point back at this one.
 */
namespace Northwind.ORM
{
	using System;
	using System.Data;
	using System.Collections.Generic;
	using System.Configuration;
	using RentaRel.Core;
			

	[Serializable]
	public sealed class EmployeesMeta: SealedDbTable
	{
		#region Instance
		
		/// <summary>
		/// Created at the end of the static constructor with no alias and no prefixed aliases. It
		/// must stay after MapTable there, because its constructor hands ImmutableTableProperties
		/// to the base, and that field is null until MapTable returns.
		/// </summary>
		public static readonly EmployeesMeta Instance;
		
		#endregion
		
		#region Sequences
		
		/// <summary>
		/// Both arrays hold one slot per column, indexed the same way as ColumnNames, MapColumns
		/// and the column properties below, so slot 0 is EMPLOYEEID and slot 23 is TYPEID. A new
		/// column needs the size raised here and in every parallel array.
		/// </summary>
		private static readonly string[] SequenceNameOverrides = new string[24];
		/// <summary>
		/// Nullable so that a missing sequence setting stays null rather than false; MapColumns
		/// later folds null into false.
		/// </summary>
		private static readonly bool?[] AutoIncrementOverrides = new bool?[24];
		
		#endregion
		
		#region Column names

		/// <summary>
		/// Holds the catalog override for each column when one exists, and otherwise the literal
		/// upper-case name.
		/// </summary>
		private static readonly string[] ColumnNames = new string[24];		
				
		#endregion

		#region Table configuration
		
		/// <summary>
		/// Built once by MapTable and passed to the base by every constructor, so all instances,
		/// aliased or not, share the same column and relation configuration.
		/// </summary>
		private static readonly DbTableConfiguration ImmutableTableProperties;
		
		#endregion
		
		#region Table constructor
		
		/// <summary>
		/// Static field initializers run before this body, so the three arrays already exist when
		/// the readers fill them. MapTable must come after both readers because MapColumns copies
		/// their entries into the column configurations; running it first would map every column
		/// with null names and no sequences.
		/// </summary>
		static EmployeesMeta()
		{
			ReadSequenceOverrideFromConfig();
			ReadColumnNamesFromConfig();
			ImmutableTableProperties = MapTable();
			Instance = new EmployeesMeta();
		}
		
		/// <summary>
		/// Reads one appSettings key per column, of the form
		/// Northwind.EMPLOYEES.&lt;COLUMN&gt;.SequenceName, for every column including text and
		/// date ones. A column is flagged auto-increment exactly when its key is present. For
		/// example, setting the key for EMPLOYEEID stores that sequence name in slot 0 and true in
		/// AutoIncrementOverrides[0], while a missing key leaves null in both.
		/// </summary>
		private static void ReadSequenceOverrideFromConfig()
		{
			SequenceNameOverrides[0] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.EMPLOYEEID.SequenceName"];
			AutoIncrementOverrides[0] = SequenceNameOverrides[0] != null? true: default(bool?);
			SequenceNameOverrides[1] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.LASTNAME.SequenceName"];
			AutoIncrementOverrides[1] = SequenceNameOverrides[1] != null? true: default(bool?);
			SequenceNameOverrides[2] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.FIRSTNAME.SequenceName"];
			AutoIncrementOverrides[2] = SequenceNameOverrides[2] != null? true: default(bool?);
			SequenceNameOverrides[3] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.TITLE.SequenceName"];
			AutoIncrementOverrides[3] = SequenceNameOverrides[3] != null? true: default(bool?);
			SequenceNameOverrides[4] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.TITLEOFCOURTESY.SequenceName"];
			AutoIncrementOverrides[4] = SequenceNameOverrides[4] != null? true: default(bool?);
			SequenceNameOverrides[5] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.BIRTHDATE.SequenceName"];
			AutoIncrementOverrides[5] = SequenceNameOverrides[5] != null? true: default(bool?);
			SequenceNameOverrides[6] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.HIREDATE.SequenceName"];
			AutoIncrementOverrides[6] = SequenceNameOverrides[6] != null? true: default(bool?);
			SequenceNameOverrides[7] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.ADDRESS.SequenceName"];
			AutoIncrementOverrides[7] = SequenceNameOverrides[7] != null? true: default(bool?);
			SequenceNameOverrides[8] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.CITY.SequenceName"];
			AutoIncrementOverrides[8] = SequenceNameOverrides[8] != null? true: default(bool?);
			SequenceNameOverrides[9] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.REGION.SequenceName"];
			AutoIncrementOverrides[9] = SequenceNameOverrides[9] != null? true: default(bool?);
			SequenceNameOverrides[10] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.POSTALCODE.SequenceName"];
			AutoIncrementOverrides[10] = SequenceNameOverrides[10] != null? true: default(bool?);
			SequenceNameOverrides[11] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.COUNTRY.SequenceName"];
			AutoIncrementOverrides[11] = SequenceNameOverrides[11] != null? true: default(bool?);
			SequenceNameOverrides[12] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.HOMEPHONE.SequenceName"];
			AutoIncrementOverrides[12] = SequenceNameOverrides[12] != null? true: default(bool?);
			SequenceNameOverrides[13] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.EXTENSION.SequenceName"];
			AutoIncrementOverrides[13] = SequenceNameOverrides[13] != null? true: default(bool?);
			SequenceNameOverrides[14] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.PHOTO.SequenceName"];
			AutoIncrementOverrides[14] = SequenceNameOverrides[14] != null? true: default(bool?);
			SequenceNameOverrides[15] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.NOTES.SequenceName"];
			AutoIncrementOverrides[15] = SequenceNameOverrides[15] != null? true: default(bool?);
			SequenceNameOverrides[16] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.REPORTSTO.SequenceName"];
			AutoIncrementOverrides[16] = SequenceNameOverrides[16] != null? true: default(bool?);
			SequenceNameOverrides[17] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.PHOTOPATH.SequenceName"];
			AutoIncrementOverrides[17] = SequenceNameOverrides[17] != null? true: default(bool?);
			SequenceNameOverrides[18] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.STATUS.SequenceName"];
			AutoIncrementOverrides[18] = SequenceNameOverrides[18] != null? true: default(bool?);
			SequenceNameOverrides[19] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.USERID.SequenceName"];
			AutoIncrementOverrides[19] = SequenceNameOverrides[19] != null? true: default(bool?);
			SequenceNameOverrides[20] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.BORNINCOUNTRYID.SequenceName"];
			AutoIncrementOverrides[20] = SequenceNameOverrides[20] != null? true: default(bool?);
			SequenceNameOverrides[21] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.CITIZENOFCOUNTRYID.SequenceName"];
			AutoIncrementOverrides[21] = SequenceNameOverrides[21] != null? true: default(bool?);
			SequenceNameOverrides[22] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.LIVESINCOUNTRYID.SequenceName"];
			AutoIncrementOverrides[22] = SequenceNameOverrides[22] != null? true: default(bool?);
			SequenceNameOverrides[23] = ConfigurationManager.AppSettings["Northwind.EMPLOYEES.TYPEID.SequenceName"];
			AutoIncrementOverrides[23] = SequenceNameOverrides[23] != null? true: default(bool?);
		}

		/// <summary>
		/// Each name falls back to the literal when Catalog.GetColumnNameOverride returns null, so
		/// with no overrides configured ColumnNames holds the 24 default names in column order.
		/// </summary>
		private static void ReadColumnNamesFromConfig()
		{
			ColumnNames[0] = Catalog.GetColumnNameOverride("EMPLOYEES", "EMPLOYEEID") ?? "EMPLOYEEID";
			ColumnNames[1] = Catalog.GetColumnNameOverride("EMPLOYEES", "LASTNAME") ?? "LASTNAME";
			ColumnNames[2] = Catalog.GetColumnNameOverride("EMPLOYEES", "FIRSTNAME") ?? "FIRSTNAME";
			ColumnNames[3] = Catalog.GetColumnNameOverride("EMPLOYEES", "TITLE") ?? "TITLE";
			ColumnNames[4] = Catalog.GetColumnNameOverride("EMPLOYEES", "TITLEOFCOURTESY") ?? "TITLEOFCOURTESY";
			ColumnNames[5] = Catalog.GetColumnNameOverride("EMPLOYEES", "BIRTHDATE") ?? "BIRTHDATE";
			ColumnNames[6] = Catalog.GetColumnNameOverride("EMPLOYEES", "HIREDATE") ?? "HIREDATE";
			ColumnNames[7] = Catalog.GetColumnNameOverride("EMPLOYEES", "ADDRESS") ?? "ADDRESS";
			ColumnNames[8] = Catalog.GetColumnNameOverride("EMPLOYEES", "CITY") ?? "CITY";
			ColumnNames[9] = Catalog.GetColumnNameOverride("EMPLOYEES", "REGION") ?? "REGION";
			ColumnNames[10] = Catalog.GetColumnNameOverride("EMPLOYEES", "POSTALCODE") ?? "POSTALCODE";
			ColumnNames[11] = Catalog.GetColumnNameOverride("EMPLOYEES", "COUNTRY") ?? "COUNTRY";
			ColumnNames[12] = Catalog.GetColumnNameOverride("EMPLOYEES", "HOMEPHONE") ?? "HOMEPHONE";
			ColumnNames[13] = Catalog.GetColumnNameOverride("EMPLOYEES", "EXTENSION") ?? "EXTENSION";
			ColumnNames[14] = Catalog.GetColumnNameOverride("EMPLOYEES", "PHOTO") ?? "PHOTO";
			ColumnNames[15] = Catalog.GetColumnNameOverride("EMPLOYEES", "NOTES") ?? "NOTES";
			ColumnNames[16] = Catalog.GetColumnNameOverride("EMPLOYEES", "REPORTSTO") ?? "REPORTSTO";
			ColumnNames[17] = Catalog.GetColumnNameOverride("EMPLOYEES", "PHOTOPATH") ?? "PHOTOPATH";
			ColumnNames[18] = Catalog.GetColumnNameOverride("EMPLOYEES", "STATUS") ?? "STATUS";
			ColumnNames[19] = Catalog.GetColumnNameOverride("EMPLOYEES", "USERID") ?? "USERID";
			ColumnNames[20] = Catalog.GetColumnNameOverride("EMPLOYEES", "BORNINCOUNTRYID") ?? "BORNINCOUNTRYID";
			ColumnNames[21] = Catalog.GetColumnNameOverride("EMPLOYEES", "CITIZENOFCOUNTRYID") ?? "CITIZENOFCOUNTRYID";
			ColumnNames[22] = Catalog.GetColumnNameOverride("EMPLOYEES", "LIVESINCOUNTRYID") ?? "LIVESINCOUNTRYID";
			ColumnNames[23] = Catalog.GetColumnNameOverride("EMPLOYEES", "TYPEID") ?? "TYPEID";
		}

		/// <summary>
		/// The table name follows the same override-then-literal rule as the columns: a null from
		/// GetTableNameOverride means the literal EMPLOYEES.
		/// </summary>
		private static DbTableConfiguration MapTable()
		{
			IDbColumnConfiguration[] columns = MapColumns();
			IDbRelationConfiguration[] foreignKeys = MapForeignKeys();
			string tableName = Catalog.GetTableNameOverride("EMPLOYEES");
			if(tableName == null)
			{
				tableName = "EMPLOYEES";
			}

			// The {0} array refers to position 0 of the columns array, EMPLOYEEID. The five names
			// are in the same order as the relations from MapForeignKeys and the Get...Property
			// methods below, so Country_Bornincountryid pairs with relation 0 and
			// EmployeetypeParent with relation 4.
			return new DbTableConfiguration(
				tableName, 
				new Catalog(), 
				columns, 
				new []{0},
				new []{"Country_Bornincountryid", "Country_Citizenofcountryid", "Country_Livesincountryid", "EmployeesPrior", "EmployeetypeParent"}, 
				foreignKeys, false, null);
		}
		
		/// <summary>
		/// Builds the 24 column configurations from the arrays filled earlier. Each array position
		/// equals the index number passed to its configuration and the index used by the matching
		/// property. The expression AutoIncrementOverrides[i] == true ? true : false turns the
		/// nullable flag into a plain bool, so a null slot (no sequence configured) becomes false.
		/// </summary>
		private static DbColumnConfiguration[] MapColumns()
		{
			DbColumnConfiguration[] columns = new DbColumnConfiguration[24];
			// EMPLOYEEID is stored as DbType.Decimal but read as Int32, with the nine-digit pair
			// -999999999 and 999999999. The other Int32 columns use the same pair, Status (Int16)
			// uses -999 and 999, and the three Int64 country columns use the full long range.
			columns[0] = new DbColumnConfiguration(ColumnNames[0], DbType.Decimal, typeof(System.Int32), false, 0, AutoIncrementOverrides[0] == true? true: false, null, 0, true, false, false, "Employeeid", -999999999, 999999999, false, SequenceNameOverrides[0]);
			columns[1] = new DbColumnConfiguration(ColumnNames[1], DbType.String, typeof(System.String), false, 1, AutoIncrementOverrides[1] == true? true: false, null, 40, false, false, false, "Lastname", null, null, false, SequenceNameOverrides[1]);
			columns[2] = new DbColumnConfiguration(ColumnNames[2], DbType.String, typeof(System.String), false, 2, AutoIncrementOverrides[2] == true? true: false, null, 20, false, false, false, "Firstname", null, null, false, SequenceNameOverrides[2]);
			columns[3] = new DbColumnConfiguration(ColumnNames[3], DbType.String, typeof(System.String), true, 3, AutoIncrementOverrides[3] == true? true: false, null, 60, false, false, false, "Title", null, null, false, SequenceNameOverrides[3]);
			columns[4] = new DbColumnConfiguration(ColumnNames[4], DbType.String, typeof(System.String), true, 4, AutoIncrementOverrides[4] == true? true: false, null, 50, false, false, false, "Titleofcourtesy", null, null, false, SequenceNameOverrides[4]);
			// The date columns pass DateTime.MinValue and DateTime.MaxValue where the string
			// columns pass null.
			columns[5] = new DbColumnConfiguration(ColumnNames[5], DbType.DateTime, typeof(System.DateTime), true, 5, AutoIncrementOverrides[5] == true? true: false, null, 0, false, false, false, "Birthdate", System.DateTime.MinValue, System.DateTime.MaxValue, false, SequenceNameOverrides[5]);
			columns[6] = new DbColumnConfiguration(ColumnNames[6], DbType.DateTime, typeof(System.DateTime), true, 6, AutoIncrementOverrides[6] == true? true: false, null, 0, false, false, false, "Hiredate", System.DateTime.MinValue, System.DateTime.MaxValue, false, SequenceNameOverrides[6]);
			columns[7] = new DbColumnConfiguration(ColumnNames[7], DbType.String, typeof(System.String), true, 7, AutoIncrementOverrides[7] == true? true: false, null, 120, false, false, false, "Address", null, null, false, SequenceNameOverrides[7]);
			columns[8] = new DbColumnConfiguration(ColumnNames[8], DbType.String, typeof(System.String), true, 8, AutoIncrementOverrides[8] == true? true: false, null, 30, false, false, false, "City", null, null, false, SequenceNameOverrides[8]);
			columns[9] = new DbColumnConfiguration(ColumnNames[9], DbType.String, typeof(System.String), true, 9, AutoIncrementOverrides[9] == true? true: false, null, 30, false, false, false, "Region", null, null, false, SequenceNameOverrides[9]);
			columns[10] = new DbColumnConfiguration(ColumnNames[10], DbType.String, typeof(System.String), true, 10, AutoIncrementOverrides[10] == true? true: false, null, 20, false, false, false, "Postalcode", null, null, false, SequenceNameOverrides[10]);
			columns[11] = new DbColumnConfiguration(ColumnNames[11], DbType.String, typeof(System.String), true, 11, AutoIncrementOverrides[11] == true? true: false, null, 30, false, false, false, "Country", null, null, false, SequenceNameOverrides[11]);
			columns[12] = new DbColumnConfiguration(ColumnNames[12], DbType.String, typeof(System.String), true, 12, AutoIncrementOverrides[12] == true? true: false, null, 48, false, false, false, "Homephone", null, null, false, SequenceNameOverrides[12]);
			columns[13] = new DbColumnConfiguration(ColumnNames[13], DbType.String, typeof(System.String), true, 13, AutoIncrementOverrides[13] == true? true: false, null, 8, false, false, false, "Extension", null, null, false, SequenceNameOverrides[13]);
			columns[14] = new DbColumnConfiguration(ColumnNames[14], DbType.Binary, typeof(System.Byte[]), true, 14, AutoIncrementOverrides[14] == true? true: false, null, 4000, false, false, false, "Photo", null, null, false, SequenceNameOverrides[14]);
			columns[15] = new DbColumnConfiguration(ColumnNames[15], DbType.String, typeof(System.String), true, 15, AutoIncrementOverrides[15] == true? true: false, null, 4000, false, false, false, "Notes", null, null, false, SequenceNameOverrides[15]);
			// The tenth argument is true for exactly the five columns that MapForeignKeys names on
			// this table's side: REPORTSTO, the three country columns and TYPEID. Keep the two
			// methods in step when adding a relation.
			columns[16] = new DbColumnConfiguration(ColumnNames[16], DbType.Decimal, typeof(System.Int32), true, 16, AutoIncrementOverrides[16] == true? true: false, null, 0, false, true, false, "Reportsto", -999999999, 999999999, false, SequenceNameOverrides[16]);
			columns[17] = new DbColumnConfiguration(ColumnNames[17], DbType.String, typeof(System.String), true, 17, AutoIncrementOverrides[17] == true? true: false, null, 510, false, false, false, "Photopath", null, null, false, SequenceNameOverrides[17]);
			columns[18] = new DbColumnConfiguration(ColumnNames[18], DbType.Decimal, typeof(System.Int16), false, 18, AutoIncrementOverrides[18] == true? true: false, null, 0, false, false, false, "Status", -999, 999, false, SequenceNameOverrides[18]);
			columns[19] = new DbColumnConfiguration(ColumnNames[19], DbType.Decimal, typeof(System.Int32), true, 19, AutoIncrementOverrides[19] == true? true: false, null, 0, false, false, false, "Userid", -999999999, 999999999, false, SequenceNameOverrides[19]);
			columns[20] = new DbColumnConfiguration(ColumnNames[20], DbType.Decimal, typeof(System.Int64), true, 20, AutoIncrementOverrides[20] == true? true: false, null, 0, false, true, false, "Bornincountryid", long.MinValue, long.MaxValue, false, SequenceNameOverrides[20]);
			columns[21] = new DbColumnConfiguration(ColumnNames[21], DbType.Decimal, typeof(System.Int64), true, 21, AutoIncrementOverrides[21] == true? true: false, null, 0, false, true, false, "Citizenofcountryid", long.MinValue, long.MaxValue, false, SequenceNameOverrides[21]);
			columns[22] = new DbColumnConfiguration(ColumnNames[22], DbType.Decimal, typeof(System.Int64), true, 22, AutoIncrementOverrides[22] == true? true: false, null, 0, false, true, false, "Livesincountryid", long.MinValue, long.MaxValue, false, SequenceNameOverrides[22]);
			columns[23] = new DbColumnConfiguration(ColumnNames[23], DbType.Decimal, typeof(System.Int32), false, 23, AutoIncrementOverrides[23] == true? true: false, null, 0, false, true, false, "Typeid", -999999999, 999999999, false, SequenceNameOverrides[23]);
			return columns;
		}
		
		/// <summary>
		/// The order of the Add calls fixes the indexes used by FK_Bornincountryid through
		/// FK_Typeid and by GetParentProperty, so inserting a relation in the middle shifts every
		/// later one. Each relation pairs a column of the first type's table, in the first array,
		/// with a column of this table, in the second. Both names are resolved through the catalog
		/// with literal fallbacks, so the EMPLOYEES names match those in ColumnNames.
		/// </summary>
		private static IDbRelationConfiguration[] MapForeignKeys()
		{
			List<IDbRelationConfiguration> foreignKeys = new List<IDbRelationConfiguration>();
			foreignKeys.Add(new DbRelationConfiguration<CountryMeta, EmployeesMeta>(new[] {Catalog.GetColumnNameOverride("COUNTRY", "ID") ?? "ID"}, new []{Catalog.GetColumnNameOverride("EMPLOYEES", "BORNINCOUNTRYID") ?? "BORNINCOUNTRYID"}));
			foreignKeys.Add(new DbRelationConfiguration<CountryMeta, EmployeesMeta>(new[] {Catalog.GetColumnNameOverride("COUNTRY", "ID") ?? "ID"}, new []{Catalog.GetColumnNameOverride("EMPLOYEES", "CITIZENOFCOUNTRYID") ?? "CITIZENOFCOUNTRYID"}));
			foreignKeys.Add(new DbRelationConfiguration<CountryMeta, EmployeesMeta>(new[] {Catalog.GetColumnNameOverride("COUNTRY", "ID") ?? "ID"}, new []{Catalog.GetColumnNameOverride("EMPLOYEES", "LIVESINCOUNTRYID") ?? "LIVESINCOUNTRYID"}));
			// REPORTSTO on this table points at EMPLOYEEID on the same table, which is why
			// EmployeesMeta appears as both type arguments.
			foreignKeys.Add(new DbRelationConfiguration<EmployeesMeta, EmployeesMeta>(new[] {Catalog.GetColumnNameOverride("EMPLOYEES", "EMPLOYEEID") ?? "EMPLOYEEID"}, new []{Catalog.GetColumnNameOverride("EMPLOYEES", "REPORTSTO") ?? "REPORTSTO"}));
			foreignKeys.Add(new DbRelationConfiguration<EmployeetypeMeta, EmployeesMeta>(new[] {Catalog.GetColumnNameOverride("EMPLOYEETYPE", "ID") ?? "ID"}, new []{Catalog.GetColumnNameOverride("EMPLOYEES", "TYPEID") ?? "TYPEID"}));
			return foreignKeys.ToArray();
		}
		#endregion

		#region Constructors
		
		/// <summary>
		/// Every constructor passes the same static configuration; they differ only in alias and
		/// the prefixed-aliases flag, which default to null and false.
		/// </summary>
		public EmployeesMeta(): base(ImmutableTableProperties, null, false)
		{
		}
		
		public EmployeesMeta(string alias): base(ImmutableTableProperties, alias, false)
		{
		}
		
		public EmployeesMeta(bool setPrefixedColumnAliases): base(ImmutableTableProperties, null, setPrefixedColumnAliases)
		{
		}
		
		public EmployeesMeta(string alias, bool setPrefixedColumnAliases): base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
		{
		}
		#endregion

		#region Overriden methods
		
		/// <summary>
		/// The entity receives this instance, so an entity made from an aliased clone is tied to
		/// that clone rather than to Instance.
		/// </summary>
		public override IEntity NewEntity()
		{
			return new EmployeesEntity(this);
		}
		
		/// <summary>
		/// The reader is generic over EmployeesEntity and, unlike NewEntity, is given no table
		/// instance.
		/// </summary>
		public override IObjectReader NewEntityReader()
		{
			return new EntityReader<EmployeesEntity>();
		}

		/// <summary>
		/// Returns a fresh instance rather than copying this one, so the clone keeps only the alias
		/// passed in. This overload passes false for the prefix flag through the alias-only
		/// constructor.
		/// </summary>
		public override IDbTable Clone(string cloneAlias)
		{
			return new EmployeesMeta(cloneAlias);
		}

		public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
		{
			return new EmployeesMeta(cloneAlias, setPrefixedAliases);
		}		
		#endregion

		#region Indexers
		
		/// <summary>
		/// Each column property returns Columns at the slot MapColumns used, so these indexes must
		/// stay in step with that method. Employeeid is slot 0, the one index in the {0} array
		/// passed by MapTable.
		/// </summary>
		public IDbColumn Employeeid
		{ 
			get { return Columns[0]; } 
		}
		
		public IDbColumn Lastname
		{ 
			get { return Columns[1]; } 
		}
		
		public IDbColumn Firstname
		{ 
			get { return Columns[2]; } 
		}
		
		public IDbColumn Title
		{ 
			get { return Columns[3]; } 
		}
		
		public IDbColumn Titleofcourtesy
		{ 
			get { return Columns[4]; } 
		}
		
		public IDbColumn Birthdate
		{ 
			get { return Columns[5]; } 
		}
		
		public IDbColumn Hiredate
		{ 
			get { return Columns[6]; } 
		}
		
		public IDbColumn Address
		{ 
			get { return Columns[7]; } 
		}
		
		public IDbColumn City
		{ 
			get { return Columns[8]; } 
		}
		
		public IDbColumn Region
		{ 
			get { return Columns[9]; } 
		}
		
		public IDbColumn Postalcode
		{ 
			get { return Columns[10]; } 
		}
		
		public IDbColumn Country
		{ 
			get { return Columns[11]; } 
		}
		
		public IDbColumn Homephone
		{ 
			get { return Columns[12]; } 
		}
		
		public IDbColumn Extension
		{ 
			get { return Columns[13]; } 
		}
		
		public IDbColumn Photo
		{ 
			get { return Columns[14]; } 
		}
		
		public IDbColumn Notes
		{ 
			get { return Columns[15]; } 
		}
		
		public IDbColumn Reportsto
		{ 
			get { return Columns[16]; } 
		}
		
		public IDbColumn Photopath
		{ 
			get { return Columns[17]; } 
		}
		
		public IDbColumn Status
		{ 
			get { return Columns[18]; } 
		}
		
		public IDbColumn Userid
		{ 
			get { return Columns[19]; } 
		}
		
		public IDbColumn Bornincountryid
		{ 
			get { return Columns[20]; } 
		}
		
		public IDbColumn Citizenofcountryid
		{ 
			get { return Columns[21]; } 
		}
		
		public IDbColumn Livesincountryid
		{ 
			get { return Columns[22]; } 
		}
		
		/// <summary>
		/// Typeid, slot 23, is the last of the 24 entries. A new column would take slot 24 in
		/// ColumnNames, both override arrays, MapColumns and here.
		/// </summary>
		public IDbColumn Typeid
		{ 
			get { return Columns[23]; } 
		}
		#endregion		
		
		#region Parent relation indexers
		
		/// <summary>
		/// Relation properties index ForeignKeys in the order MapForeignKeys added them: 0 to 2 are
		/// the three country columns, 3 is the REPORTSTO self-reference and 4 is the employee type.
		/// </summary>
		public DbRelation FK_Bornincountryid
		{ 
			get { return ForeignKeys[0]; } 
		}
		
		public DbRelation FK_Citizenofcountryid
		{ 
			get { return ForeignKeys[1]; } 
		}
		
		public DbRelation FK_Livesincountryid
		{ 
			get { return ForeignKeys[2]; } 
		}
		
		public DbRelation FK_Reportsto
		{ 
			get { return ForeignKeys[3]; } 
		}
		
		public DbRelation FK_Typeid
		{ 
			get { return ForeignKeys[4]; } 
		}
		#endregion		
		
		#region Parent property names
		
		/// <summary>
		/// Each method passes its relation's position to GetParentProperty, the same position as
		/// the matching name in MapTable's list and the matching FK_ property. For example,
		/// GetEmployeesPriorProperty uses 3, the REPORTSTO relation.
		/// </summary>
		public string GetCountry_BornincountryidProperty(IDbColumn parentColumn)
		{
			return GetParentProperty(0, parentColumn);
		}
		
		public string GetCountry_CitizenofcountryidProperty(IDbColumn parentColumn)
		{
			return GetParentProperty(1, parentColumn);
		}
		
		public string GetCountry_LivesincountryidProperty(IDbColumn parentColumn)
		{
			return GetParentProperty(2, parentColumn);
		}
		
		public string GetEmployeesPriorProperty(IDbColumn parentColumn)
		{
			return GetParentProperty(3, parentColumn);
		}
		
		public string GetEmployeetypeParentProperty(IDbColumn parentColumn)
		{
			return GetParentProperty(4, parentColumn);
		}
		#endregion		
		
		#region Reflected properties

		/// <summary>
		/// Builds new instances on every call. The order lines up with GetChildRelations, and the
		/// first entry is this table itself because of the REPORTSTO self-reference.
		/// </summary>
		public override IDbTable[] GetChildTables()
		{
			return new IDbTable[] {new EmployeesMeta(), new EmployeesadditionaldataMeta(), new EmployeeterritoriesMeta(), new FulltimeemployeeMeta(), new OrdersMeta(), new SubcontractorMeta()};
		}
		
		public override DbRelation[] GetChildRelations()
		{
			// Each entry is the foreign key of the table at the same position in GetChildTables,
			// taken from a fresh instance. The first is this table's own FK_Reportsto, and the
			// rest are each child's FK_Employeeid.
			return new DbRelation[] {new EmployeesMeta().FK_Reportsto, new EmployeesadditionaldataMeta().FK_Employeeid, new EmployeeterritoriesMeta().FK_Employeeid, new FulltimeemployeeMeta().FK_Employeeid, new OrdersMeta().FK_Employeeid, new SubcontractorMeta().FK_Employeeid};
		}
		#endregion
	}	
}
