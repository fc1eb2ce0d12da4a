/*
 * Describes the CUSTOMERS table to the RentaRel.Core mapper. The static constructor first reads
 * per-column sequence names and column-name overrides from the app settings. It then builds one
 * shared DbTableConfiguration with twelve columns and no foreign keys, and finally creates the
 * default Instance. Every instance, whether aliased, prefixed or cloned, wraps that same
 * configuration and exposes each column through a property that indexes Columns by position. The
 * child-table and child-relation methods link CUSTOMERS to CustomercustomerdemoMeta and
 * OrdersMeta.
 */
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
		/// The order matters: MapTable reads all three override arrays, so both Read methods must
		/// run first. Instance must be created last, because every constructor passes
		/// ImmutableTableProperties to the base, and that field is still null until MapTable's
		/// result is assigned. The arrays below already exist here because static field
		/// initializers run before the static constructor body.
		/// </summary>
		static CustomersMeta()
		{
			ReadSequenceOverrideFromConfig();
			ReadColumnNamesFromConfig();
			ImmutableTableProperties = MapTable();
			Instance = new CustomersMeta();
		}

		/// <summary>
		/// Shared default meta with no alias and no prefixed column aliases.
		/// </summary>
		public static readonly CustomersMeta Instance;

		/// <summary>
		/// For each of the twelve columns, reads an optional
		/// "Northwind.CUSTOMERS.&lt;COLUMN&gt;.SequenceName" setting. A present value also sets
		/// that column's auto-increment override to true; a missing one leaves null, which
		/// MapColumns turns into false. For example, setting the ID key makes column 11
		/// auto-increment with that sequence, while all other columns stay non-incrementing.
		/// </summary>
		private static void ReadSequenceOverrideFromConfig()
		{
			SequenceNameOverrides[0] = ConfigurationManager.AppSettings["Northwind.CUSTOMERS.COMPANYNAME.SequenceName"];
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
		/// A null result from GetColumnNameOverride falls back to the literal column name. Array
		/// indexes here must match the positions used in MapColumns and in the column properties.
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
		/// The table name falls back to "CUSTOMERS" when no override exists. The single-element
		/// array {11} refers to the ID column's position, so it must change if the column order
		/// changes. An empty string array and the empty relations array complete the shape.
		/// </summary>
		private static DbTableConfiguration MapTable()
		{
			var columns = MapColumns();
			var relations = MapForeignKeys();
			return new DbTableConfiguration(
				Northwind.ORM.Catalog.GetTableNameOverride("CUSTOMERS") ?? "CUSTOMERS",
				new Catalog(),
				columns,
				new []{11},
				new string[0],
				relations,
				false,
				null
			);
		}

		/// <summary>
		/// Builds the columns in fixed positions 0 to 11, and each one passes its own position as
		/// the fifth argument. The ten string columns use DbType.String with lengths between 20 and
		/// 120. The sequence name and the resolved auto-increment flag come from the arrays filled
		/// by ReadSequenceOverrideFromConfig.
		/// </summary>
		private static DbColumnConfiguration[] MapColumns()
		{
			var columns = new DbColumnConfiguration[12];
			
			columns[0] = new DbColumnConfiguration(
				ColumnNames[0],
				DbType.String,
				typeof(string),
				false,
				0,
				AutoIncrementOverrides[0] ?? false,
				null,
				80,
				false,
				false,
				false,
				"Companyname",
				null,
				null,
				false,
				SequenceNameOverrides[0]
			);
			columns[1] = new DbColumnConfiguration(
				ColumnNames[1],
				DbType.String,
				typeof(string),
				true,
				1,
				AutoIncrementOverrides[1] ?? false,
				null,
				60,
				false,
				false,
				false,
				"Contactname",
				null,
				null,
				false,
				SequenceNameOverrides[1]
			);
			columns[2] = new DbColumnConfiguration(
				ColumnNames[2],
				DbType.String,
				typeof(string),
				true,
				2,
				AutoIncrementOverrides[2] ?? false,
				null,
				60,
				false,
				false,
				false,
				"Contacttitle",
				null,
				null,
				false,
				SequenceNameOverrides[2]
			);
			columns[3] = new DbColumnConfiguration(
				ColumnNames[3],
				DbType.String,
				typeof(string),
				true,
				3,
				AutoIncrementOverrides[3] ?? false,
				null,
				120,
				false,
				false,
				false,
				"Address",
				null,
				null,
				false,
				SequenceNameOverrides[3]
			);
			columns[4] = new DbColumnConfiguration(
				ColumnNames[4],
				DbType.String,
				typeof(string),
				true,
				4,
				AutoIncrementOverrides[4] ?? false,
				null,
				30,
				false,
				false,
				false,
				"City",
				null,
				null,
				false,
				SequenceNameOverrides[4]
			);
			columns[5] = new DbColumnConfiguration(
				ColumnNames[5],
				DbType.String,
				typeof(string),
				true,
				5,
				AutoIncrementOverrides[5] ?? false,
				null,
				30,
				false,
				false,
				false,
				"Region",
				null,
				null,
				false,
				SequenceNameOverrides[5]
			);
			columns[6] = new DbColumnConfiguration(
				ColumnNames[6],
				DbType.String,
				typeof(string),
				true,
				6,
				AutoIncrementOverrides[6] ?? false,
				null,
				20,
				false,
				false,
				false,
				"Postalcode",
				null,
				null,
				false,
				SequenceNameOverrides[6]
			);
			columns[7] = new DbColumnConfiguration(
				ColumnNames[7],
				DbType.String,
				typeof(string),
				true,
				7,
				AutoIncrementOverrides[7] ?? false,
				null,
				30,
				false,
				false,
				false,
				"Country",
				null,
				null,
				false,
				SequenceNameOverrides[7]
			);
			columns[8] = new DbColumnConfiguration(
				ColumnNames[8],
				DbType.String,
				typeof(string),
				true,
				8,
				AutoIncrementOverrides[8] ?? false,
				null,
				48,
				false,
				false,
				false,
				"Phone",
				null,
				null,
				false,
				SequenceNameOverrides[8]
			);
			columns[9] = new DbColumnConfiguration(
				ColumnNames[9],
				DbType.String,
				typeof(string),
				true,
				9,
				AutoIncrementOverrides[9] ?? false,
				null,
				48,
				false,
				false,
				false,
				"Fax",
				null,
				null,
				false,
				SequenceNameOverrides[9]
			);
			// Status is mapped as DbType.Decimal but carried as a short, with no length and a
			// value range of -999 to 999.
			columns[10] = new DbColumnConfiguration(
				ColumnNames[10],
				DbType.Decimal,
				typeof(short),
				false,
				10,
				AutoIncrementOverrides[10] ?? false,
				null,
				0,
				false,
				false,
				false,
				"Status",
				-999,
				999,
				false,
				SequenceNameOverrides[10]
			);
			// Id is DbType.Decimal carried as an int with a range of ±999999999. It is the only
			// column passing true as the ninth argument, and its position 11 matches the array
			// passed in MapTable.
			columns[11] = new DbColumnConfiguration(
				ColumnNames[11],
				DbType.Decimal,
				typeof(int),
				false,
				11,
				AutoIncrementOverrides[11] ?? false,
				null,
				0,
				true,
				false,
				false,
				"Id",
				(int)-999999999,
				(int)999999999,
				false,
				SequenceNameOverrides[11]
			);
			return columns;
		}
		
		/// <summary>
		/// No foreign keys originate from CUSTOMERS, so this returns an empty array. The links to
		/// this table are read from the child metas in GetChildRelations instead.
		/// </summary>
		private static IDbRelationConfiguration[] MapForeignKeys()
		{
			var relations = new List<IDbRelationConfiguration>();
			return relations.ToArray();
		}	
		
		/// <summary>
		/// All four constructors share ImmutableTableProperties. A null alias means no alias, and
		/// false means unprefixed column aliases.
		/// </summary>
		public CustomersMeta()
			: base(ImmutableTableProperties, null, false)
		{
		}

		public CustomersMeta(string alias)
			: base(ImmutableTableProperties, alias, false)
		{
		}

        public CustomersMeta(bool setPrefixedColumnAliases)
			: base(ImmutableTableProperties, null, setPrefixedColumnAliases)
		{
		}

        public CustomersMeta(string alias, bool setPrefixedColumnAliases)
			: base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
		{
		}

		/// <summary>
		/// The new entity receives this meta instance, so it is tied to this instance's alias
		/// settings rather than to the shared Instance.
		/// </summary>
		public override IEntity NewEntity()
		{
			return new CustomersEntity(this);
		}

		/// <summary>
		/// Creates a reader typed to CustomersEntity; nothing about this instance is passed to it.
		/// </summary>
		public override IObjectReader NewEntityReader()
		{
			return new EntityReader<CustomersEntity>();
		}

		/// <summary>
		/// Goes through the one-argument constructor, so the clone always gets false for prefixed
		/// aliases, even when this instance uses them.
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
		/// These three arrays are sized for the twelve columns and are filled by the static
		/// constructor before MapTable reads them. Adding a column means resizing them and
		/// extending every indexed block.
		/// </summary>
		private static readonly string[] SequenceNameOverrides = new string[12];
		private static readonly bool?[] AutoIncrementOverrides = new bool?[12];
		private static readonly string[] ColumnNames = new string[12];
		private static readonly DbTableConfiguration ImmutableTableProperties;
		/// <summary>
		/// Each property returns Columns at the position given in MapColumns. Reordering MapColumns
		/// without updating these indexes would return the wrong column.
		/// </summary>
		public IDbColumn Companyname		{
			get
			{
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
		/// Creates fresh, unaliased child metas on every call instead of reusing shared instances.
		/// </summary>
		public override IDbTable[] GetChildTables()
		{
			return new IDbTable[] {new CustomercustomerdemoMeta(), new OrdersMeta()
			};
		}
		
		/// <summary>
		/// Each relation comes from a fresh child meta's FK_Customersid, listed in the same order
		/// as GetChildTables.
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
