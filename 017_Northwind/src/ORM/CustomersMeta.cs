using System;
using System.Collections.Generic;
using System.Data;
using System.Configuration;
using RentaRel.Core;

namespace Northwind.ORM
{
	[Serializable]
	public sealed class CustomersMeta: SealedDbTable
	{
		/// <summary>
		/// Order matters: MapColumns reads SequenceNameOverrides, AutoIncrementOverrides and
		/// ColumnNames, so both config readers must run before MapTable. Instance comes last
		/// because every constructor passes ImmutableTableProperties to the base, and it would
		/// still be null if Instance were created first.
		/// </summary>
		static CustomersMeta()
		{
			ReadSequenceOverrideFromConfig();
			ReadColumnNamesFromConfig();
			ImmutableTableProperties = MapTable();
			Instance = new CustomersMeta();
		}

		public static readonly CustomersMeta Instance;

		/// <summary>
		/// Index i in both override arrays belongs to the column at index i of MapColumns, so the
		/// order of keys here must match that column order.
		/// </summary>
		private static void ReadSequenceOverrideFromConfig()
		{
			SequenceNameOverrides[0] = ConfigurationManager.AppSettings["Northwind.CUSTOMERS.COMPANYNAME.SequenceName"];
			// Any configured value, even an empty string, makes the column auto-increment. A
			// missing key leaves null, and MapColumns then treats the column as not
			// auto-increment. The same rule holds for every index below.
			AutoIncrementOverrides[0] = SequenceNameOverrides[0] != null? true : (bool?)null;
			SequenceNameOverrides[1] = ConfigurationManager.AppSettings["Northwind.CUSTOMERS.CONTACTNAME.SequenceName"];
			AutoIncrementOverrides[1] = SequenceNameOverrides[1] != null? true : (bool?)null;
			SequenceNameOverrides[2] = ConfigurationManager.AppSettings["Northwind.CUSTOMERS.CONTACTTITLE.SequenceName"];
			AutoIncrementOverrides[2] = SequenceNameOverrides[2] != null? true : (bool?)null;
			SequenceNameOverrides[3] = ConfigurationManager.AppSettings["Northwind.CUSTOMERS.ADDRESS.SequenceName"];
			AutoIncrementOverrides[3] = SequenceNameOverrides[3] != null? true : (bool?)null;
			SequenceNameOverrides[4] = ConfigurationManager.AppSettings["Northwind.CUSTOMERS.CITY.SequenceName"];
			AutoIncrementOverrides[4] = SequenceNameOverrides[4] != null? true : (bool?)null;
			SequenceNameOverrides[5] = ConfigurationManager.AppSettings["Northwind.CUSTOMERS.REGION.SequenceName"];
			AutoIncrementOverrides[5] = SequenceNameOverrides[5] != null? true : (bool?)null;
			SequenceNameOverrides[6] = ConfigurationManager.AppSettings["Northwind.CUSTOMERS.POSTALCODE.SequenceName"];
			AutoIncrementOverrides[6] = SequenceNameOverrides[6] != null? true : (bool?)null;
			SequenceNameOverrides[7] = ConfigurationManager.AppSettings["Northwind.CUSTOMERS.COUNTRY.SequenceName"];
			AutoIncrementOverrides[7] = SequenceNameOverrides[7] != null? true : (bool?)null;
			SequenceNameOverrides[8] = ConfigurationManager.AppSettings["Northwind.CUSTOMERS.PHONE.SequenceName"];
			AutoIncrementOverrides[8] = SequenceNameOverrides[8] != null? true : (bool?)null;
			SequenceNameOverrides[9] = ConfigurationManager.AppSettings["Northwind.CUSTOMERS.FAX.SequenceName"];
			AutoIncrementOverrides[9] = SequenceNameOverrides[9] != null? true : (bool?)null;
			SequenceNameOverrides[10] = ConfigurationManager.AppSettings["Northwind.CUSTOMERS.STATUS.SequenceName"];
			AutoIncrementOverrides[10] = SequenceNameOverrides[10] != null? true : (bool?)null;
			SequenceNameOverrides[11] = ConfigurationManager.AppSettings["Northwind.CUSTOMERS.ID.SequenceName"];
			AutoIncrementOverrides[11] = SequenceNameOverrides[11] != null? true : (bool?)null;
		}
		
		/// <summary>
		/// The fallback is the default column name, so a missing override keeps the stock schema.
		/// These indexes must line up with MapColumns, the property getters and primaryKeyIndexes.
		/// </summary>
		private static void ReadColumnNamesFromConfig()
		{
			ColumnNames[0] = (Northwind.ORM.Catalog.GetColumnNameOverride("CUSTOMERS", "COMPANYNAME") ?? "COMPANYNAME");
			ColumnNames[1] = (Northwind.ORM.Catalog.GetColumnNameOverride("CUSTOMERS", "CONTACTNAME") ?? "CONTACTNAME");
			ColumnNames[2] = (Northwind.ORM.Catalog.GetColumnNameOverride("CUSTOMERS", "CONTACTTITLE") ?? "CONTACTTITLE");
			ColumnNames[3] = (Northwind.ORM.Catalog.GetColumnNameOverride("CUSTOMERS", "ADDRESS") ?? "ADDRESS");
			ColumnNames[4] = (Northwind.ORM.Catalog.GetColumnNameOverride("CUSTOMERS", "CITY") ?? "CITY");
			ColumnNames[5] = (Northwind.ORM.Catalog.GetColumnNameOverride("CUSTOMERS", "REGION") ?? "REGION");
			ColumnNames[6] = (Northwind.ORM.Catalog.GetColumnNameOverride("CUSTOMERS", "POSTALCODE") ?? "POSTALCODE");
			ColumnNames[7] = (Northwind.ORM.Catalog.GetColumnNameOverride("CUSTOMERS", "COUNTRY") ?? "COUNTRY");
			ColumnNames[8] = (Northwind.ORM.Catalog.GetColumnNameOverride("CUSTOMERS", "PHONE") ?? "PHONE");
			ColumnNames[9] = (Northwind.ORM.Catalog.GetColumnNameOverride("CUSTOMERS", "FAX") ?? "FAX");
			ColumnNames[10] = (Northwind.ORM.Catalog.GetColumnNameOverride("CUSTOMERS", "STATUS") ?? "STATUS");
			ColumnNames[11] = (Northwind.ORM.Catalog.GetColumnNameOverride("CUSTOMERS", "ID") ?? "ID");
		}
		
		/// <summary>
		/// Columns and relations are built first, because the table configuration takes them as
		/// finished arrays.
		/// </summary>
		private static DbTableConfiguration MapTable()
		{
			var columns = MapColumns();
			var relations = MapForeignKeys();
			return new DbTableConfiguration(
				name: Northwind.ORM.Catalog.GetTableNameOverride("CUSTOMERS") ?? "CUSTOMERS",
				catalog: new Catalog(),
				columns: columns,
				primaryKeyIndexes: new []{11},
				uniqueConstraintColumns: new string[0],
				relations: relations,
				isReadOnly: false,
				extendedProperties: null
			);
		}

		private static DbColumnConfiguration[] MapColumns()
		{
			// The array holds exactly 12 entries, the same length as the three static per-column
			// arrays. Adding a column means growing all four arrays and the getters together.
			var columns = new DbColumnConfiguration[12];
			
			columns[0] = new DbColumnConfiguration(
				columnName: ColumnNames[0],
				dbType: DbType.String,
				fieldType: typeof(string),
				isNullable: false,
				ordinalPosition: 0,
				isAutoIncrement: AutoIncrementOverrides[0] ?? false,
				defaultValue: null,
				size: 80,
				isPrimaryKey: false,
				isUnique: false,
				isReadOnly: false,
				name: "Companyname",
				minLimit: null,
				maxLimit: null,
				isCalculated: false,
				sequenceName: SequenceNameOverrides[0]
			);
			columns[1] = new DbColumnConfiguration(
				columnName: ColumnNames[1],
				dbType: DbType.String,
				fieldType: typeof(string),
				isNullable: true,
				ordinalPosition: 1,
				isAutoIncrement: AutoIncrementOverrides[1] ?? false,
				defaultValue: null,
				size: 60,
				isPrimaryKey: false,
				isUnique: false,
				isReadOnly: false,
				name: "Contactname",
				minLimit: null,
				maxLimit: null,
				isCalculated: false,
				sequenceName: SequenceNameOverrides[1]
			);
			columns[2] = new DbColumnConfiguration(
				columnName: ColumnNames[2],
				dbType: DbType.String,
				fieldType: typeof(string),
				isNullable: true,
				ordinalPosition: 2,
				isAutoIncrement: AutoIncrementOverrides[2] ?? false,
				defaultValue: null,
				size: 60,
				isPrimaryKey: false,
				isUnique: false,
				isReadOnly: false,
				name: "Contacttitle",
				minLimit: null,
				maxLimit: null,
				isCalculated: false,
				sequenceName: SequenceNameOverrides[2]
			);
			columns[3] = new DbColumnConfiguration(
				columnName: ColumnNames[3],
				dbType: DbType.String,
				fieldType: typeof(string),
				isNullable: true,
				ordinalPosition: 3,
				isAutoIncrement: AutoIncrementOverrides[3] ?? false,
				defaultValue: null,
				size: 120,
				isPrimaryKey: false,
				isUnique: false,
				isReadOnly: false,
				name: "Address",
				minLimit: null,
				maxLimit: null,
				isCalculated: false,
				sequenceName: SequenceNameOverrides[3]
			);
			columns[4] = new DbColumnConfiguration(
				columnName: ColumnNames[4],
				dbType: DbType.String,
				fieldType: typeof(string),
				isNullable: true,
				ordinalPosition: 4,
				isAutoIncrement: AutoIncrementOverrides[4] ?? false,
				defaultValue: null,
				size: 30,
				isPrimaryKey: false,
				isUnique: false,
				isReadOnly: false,
				name: "City",
				minLimit: null,
				maxLimit: null,
				isCalculated: false,
				sequenceName: SequenceNameOverrides[4]
			);
			columns[5] = new DbColumnConfiguration(
				columnName: ColumnNames[5],
				dbType: DbType.String,
				fieldType: typeof(string),
				isNullable: true,
				ordinalPosition: 5,
				isAutoIncrement: AutoIncrementOverrides[5] ?? false,
				defaultValue: null,
				size: 30,
				isPrimaryKey: false,
				isUnique: false,
				isReadOnly: false,
				name: "Region",
				minLimit: null,
				maxLimit: null,
				isCalculated: false,
				sequenceName: SequenceNameOverrides[5]
			);
			columns[6] = new DbColumnConfiguration(
				columnName: ColumnNames[6],
				dbType: DbType.String,
				fieldType: typeof(string),
				isNullable: true,
				ordinalPosition: 6,
				isAutoIncrement: AutoIncrementOverrides[6] ?? false,
				defaultValue: null,
				size: 20,
				isPrimaryKey: false,
				isUnique: false,
				isReadOnly: false,
				name: "Postalcode",
				minLimit: null,
				maxLimit: null,
				isCalculated: false,
				sequenceName: SequenceNameOverrides[6]
			);
			columns[7] = new DbColumnConfiguration(
				columnName: ColumnNames[7],
				dbType: DbType.String,
				fieldType: typeof(string),
				isNullable: true,
				ordinalPosition: 7,
				isAutoIncrement: AutoIncrementOverrides[7] ?? false,
				defaultValue: null,
				size: 30,
				isPrimaryKey: false,
				isUnique: false,
				isReadOnly: false,
				name: "Country",
				minLimit: null,
				maxLimit: null,
				isCalculated: false,
				sequenceName: SequenceNameOverrides[7]
			);
			columns[8] = new DbColumnConfiguration(
				columnName: ColumnNames[8],
				dbType: DbType.String,
				fieldType: typeof(string),
				isNullable: true,
				ordinalPosition: 8,
				isAutoIncrement: AutoIncrementOverrides[8] ?? false,
				defaultValue: null,
				size: 48,
				isPrimaryKey: false,
				isUnique: false,
				isReadOnly: false,
				name: "Phone",
				minLimit: null,
				maxLimit: null,
				isCalculated: false,
				sequenceName: SequenceNameOverrides[8]
			);
			columns[9] = new DbColumnConfiguration(
				columnName: ColumnNames[9],
				dbType: DbType.String,
				fieldType: typeof(string),
				isNullable: true,
				ordinalPosition: 9,
				isAutoIncrement: AutoIncrementOverrides[9] ?? false,
				defaultValue: null,
				size: 48,
				isPrimaryKey: false,
				isUnique: false,
				isReadOnly: false,
				name: "Fax",
				minLimit: null,
				maxLimit: null,
				isCalculated: false,
				sequenceName: SequenceNameOverrides[9]
			);
			// Status is Int16, but its allowed range is narrowed to -999..999, well inside short's
			// -32768..32767. A size of 0 is used for the numeric columns, while the string columns
			// carry their own sizes.
			columns[10] = new DbColumnConfiguration(
				columnName: ColumnNames[10],
				dbType: DbType.Int16,
				fieldType: typeof(short),
				isNullable: false,
				ordinalPosition: 10,
				isAutoIncrement: AutoIncrementOverrides[10] ?? false,
				defaultValue: null,
				size: 0,
				isPrimaryKey: false,
				isUnique: false,
				isReadOnly: false,
				name: "Status",
				minLimit: -999,
				maxLimit: 999,
				isCalculated: false,
				sequenceName: SequenceNameOverrides[10]
			);
			// Id is the only primary key column and cannot be null. Its range of ±999999999 stays
			// inside Int32, and it only auto-increments when a sequence name is configured.
			columns[11] = new DbColumnConfiguration(
				columnName: ColumnNames[11],
				dbType: DbType.Int32,
				fieldType: typeof(int),
				isNullable: false,
				ordinalPosition: 11,
				isAutoIncrement: AutoIncrementOverrides[11] ?? false,
				defaultValue: null,
				size: 0,
				isPrimaryKey: true,
				isUnique: false,
				isReadOnly: false,
				name: "Id",
				minLimit: (int)-999999999,
				maxLimit: (int)999999999,
				isCalculated: false,
				sequenceName: SequenceNameOverrides[11]
			);
			return columns;
		}
		
		/// <summary>
		/// The list is empty because this table has no parent relations. Relations that point at
		/// customers come from the child tables instead.
		/// </summary>
		private static IDbRelationConfiguration[] MapForeignKeys()
		{
			var relations = new List<IDbRelationConfiguration>();
			return relations.ToArray();
		}	
		
		/// <summary>
		/// All instances share one immutable table configuration. Only the alias and the
		/// column-prefix flag differ from one instance to another.
		/// </summary>
		public CustomersMeta()
			: base(ImmutableTableProperties, null, false)
		{
		}

		public CustomersMeta(string alias)
			: base(ImmutableTableProperties, alias, false)
		{
		}

        /// <summary>
        /// With setPrefixedColumnAliases set to true, the base class is asked to give columns
        /// prefixed aliases. The table alias stays null.
        /// </summary>
        public CustomersMeta(bool setPrefixedColumnAliases)
			: base(ImmutableTableProperties, null, setPrefixedColumnAliases)
		{
		}

        public CustomersMeta(string alias, bool setPrefixedColumnAliases)
			: base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
		{
		}

		public override IEntity NewEntity()
		{
			return new CustomersEntity(this);
		}

		public override IObjectReader NewEntityReader()
		{
			return new EntityReader<CustomersEntity>();
		}

		/// <summary>
		/// Clone builds a fresh meta object that carries the new alias and shares the same static
		/// configuration.
		/// </summary>
		public override IDbTable Clone(string cloneAlias)
		{
			return new CustomersMeta(cloneAlias);
		}

		public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
		{
			return new CustomersMeta(cloneAlias, setPrefixedAliases);
		}

		/// <summary>
		/// These arrays are filled once by the static constructor and never written again. Field
		/// initializers run before the static constructor body, so the arrays already exist when
		/// the config readers run.
		/// </summary>
		private static readonly string[] SequenceNameOverrides = new string[12];
		private static readonly bool?[] AutoIncrementOverrides = new bool?[12];
		private static readonly string[] ColumnNames = new string[12];
		private static readonly DbTableConfiguration ImmutableTableProperties;
		public IDbColumn Companyname		{
			get
			{
				// The column index has to match the position used in MapColumns. The same applies
				// to every getter below.
				return this.Columns[0];
			}
		}

		public IDbColumn Contactname		{
			get
			{
				return this.Columns[1];
			}
		}

		public IDbColumn Contacttitle		{
			get
			{
				return this.Columns[2];
			}
		}

		public IDbColumn Address		{
			get
			{
				return this.Columns[3];
			}
		}

		public IDbColumn City		{
			get
			{
				return this.Columns[4];
			}
		}

		public IDbColumn Region		{
			get
			{
				return this.Columns[5];
			}
		}

		public IDbColumn Postalcode		{
			get
			{
				return this.Columns[6];
			}
		}

		public IDbColumn Country		{
			get
			{
				return this.Columns[7];
			}
		}

		public IDbColumn Phone		{
			get
			{
				return this.Columns[8];
			}
		}

		public IDbColumn Fax		{
			get
			{
				return this.Columns[9];
			}
		}

		public IDbColumn Status		{
			get
			{
				return this.Columns[10];
			}
		}

		public IDbColumn Id		{
			get
			{
				return this.Columns[11];
			}
		}

		/// <summary>
		/// Each call creates new child meta instances with no alias, so callers get no shared
		/// instance.
		/// </summary>
		public override IDbTable[] GetChildTables()
		{
			return new IDbTable[] {new CustomercustomerdemoMeta(), new OrdersMeta()
			};
		}
		
		/// <summary>
		/// Each entry is a relation that points at customers. Its position matches the child table
		/// at the same index in GetChildTables, so keep the two arrays in the same order.
		/// </summary>
		public override DbRelation[] GetChildRelations()
		{
			return new DbRelation[] {
				new CustomercustomerdemoMeta().FK_Customersid,
				new OrdersMeta().FK_Customersid
			};
		}
	}
}
