/*
 * Maps the FULLTIMEEMPLOYEE table: two columns, EMPLOYEEID and FTEDATA, and one foreign key to the
 * employees table. The static constructor reads sequence overrides from app settings and column
 * names from Catalog, then builds one table configuration that every instance shares. Instances
 * differ only in alias and column-alias prefixing. The column and relation properties read fixed
 * positions that must match the order in MapColumns and MapForeignKeys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RentaRel.Core;
using System.Data;

namespace Northwind.ORM
{
    [global::System.Serializable]
	public sealed class FulltimeemployeeMeta : RentaRel.Core.SealedDbTable
	{
		public static readonly FulltimeemployeeMeta Instance;

		/// <summary>
		/// Gets and initializes SQL Sequence override from the application settings
		/// </summary>
		private static readonly string[] SequenceNameOverrides;

		/// <summary>
		/// Gets and initializes SQL Sequence AutoIncrement override from the application settings
		/// </summary>
		private static readonly bool?[] AutoIncrementOverrides;


		/// <summary>
		/// Initializes column names from External Configuration
		/// </summary>
		private static readonly string[] ColumnNames;


		/// <summary>
		/// All properties are set and remain unchanged
		/// </summary>
		private static readonly RentaRel.Core.DbTableConfiguration ImmutableTableProperties;

		/// <summary>
		/// The order is required: MapTable reads the arrays filled by the two Read methods, and
		/// Instance is created last because its constructor passes ImmutableTableProperties to the
		/// base, which would still be null any earlier.
		/// </summary>
		static FulltimeemployeeMeta()
		{
			SequenceNameOverrides = new string[2];
			AutoIncrementOverrides = new bool?[2];
			ColumnNames = new string[2];
			ReadSequenceOverrideFromConfig();
			ReadColumnNamesFromConfig();
			ImmutableTableProperties = MapTable();

			Instance = new FulltimeemployeeMeta();
		}


		private static void ReadSequenceOverrideFromConfig()
		{
			SequenceNameOverrides[0] = System.Configuration.ConfigurationManager.AppSettings["Northwind.FULLTIMEEMPLOYEE.EMPLOYEEID.SequenceName"];
			// A configured sequence name turns auto-increment on; without one the value stays
			// null, and MapColumns then turns that null into false. For example, if only the
			// EMPLOYEEID setting exists, index 0 becomes true and index 1 stays null.
			AutoIncrementOverrides[0] = SequenceNameOverrides[0] == null ? (bool?)null : true;
			SequenceNameOverrides[1] = System.Configuration.ConfigurationManager.AppSettings["Northwind.FULLTIMEEMPLOYEE.FTEDATA.SequenceName"];
			AutoIncrementOverrides[1] = SequenceNameOverrides[1] == null ? (bool?)null : true;
		}



		private static void ReadColumnNamesFromConfig()
		{
			// Each name falls back to the literal column name when Catalog returns no override.
			ColumnNames[0] = Catalog.GetColumnNameOverride("FULLTIMEEMPLOYEE", "EMPLOYEEID") ?? @"EMPLOYEEID";
			ColumnNames[1] = Catalog.GetColumnNameOverride("FULLTIMEEMPLOYEE", "FTEDATA") ?? @"FTEDATA";
		}


		private static RentaRel.Core.DbTableConfiguration MapTable()
		{
			var columns = MapColumns();
			var relations = MapForeignKeys();

			// The table name can be overridden the same way and falls back to FULLTIMEEMPLOYEE;
			// the array holding 0 marks Employeeid as the primary key column.
			string tableName = Catalog.GetTableNameOverride("FULLTIMEEMPLOYEE") ?? @"FULLTIMEEMPLOYEE";
			return new RentaRel.Core.DbTableConfiguration(
					tableName,
					new Northwind.ORM.Catalog(),
					columns,
			new[] { 0 /*only primary key columns are here*/},
			new[] { "EmployeesParent" },
			relations, false, null);
		}

		private static RentaRel.Core.DbColumnConfiguration[] MapColumns()
		{
			// Array position fixes the column indexes used by Employeeid (0) and Ftedata (1), and
			// the fifth argument repeats that index. Employeeid pairs DbType.Decimal with CLR int
			// and the bounds -999999999 and 999999999; Ftedata is a string column sized 2048.
			var columns = new RentaRel.Core.DbColumnConfiguration[2] {

				new DbColumnConfiguration(ColumnNames[0], 
						DbType.Decimal, typeof(int), false, 0, 
						AutoIncrementOverrides[0] ?? false, null, 0, true, true, false, @"Employeeid", -999999999, 999999999, false, SequenceNameOverrides[0]),

				new DbColumnConfiguration(ColumnNames[1], 
						DbType.String, typeof(string), false, 1, 
						AutoIncrementOverrides[1] ?? false, null, 2048, false, false, false, @"Ftedata", null, null, false, SequenceNameOverrides[1])};

			return columns;
		}


		private static RentaRel.Core.IDbRelationConfiguration[] MapForeignKeys()
		{
			var relations =
				new System.Collections.Generic.List<RentaRel.Core.IDbRelationConfiguration>();



			// Pairs EMPLOYEES.EMPLOYEEID on the parent side with FULLTIMEEMPLOYEE.EMPLOYEEID, and
			// each name can be overridden. Because this is the only relation, it sits at index 0,
			// which both FK_Employeeid and GetEmployeesParentProperty rely on.
			relations.Add(new RentaRel.Core.DbRelationConfiguration<EmployeesMeta, FulltimeemployeeMeta>(new[] { Catalog.GetColumnNameOverride("EMPLOYEES", "EMPLOYEEID") ?? @"EMPLOYEEID" }, new[] { Catalog.GetColumnNameOverride("FULLTIMEEMPLOYEE", "EMPLOYEEID") ?? @"EMPLOYEEID" }));


			return relations.ToArray();
		}


		/// <summary>
		/// Every constructor shares the static configuration; only the alias (null here) and the
		/// prefixing flag vary.
		/// </summary>
		public FulltimeemployeeMeta()
			:
			base(ImmutableTableProperties, null, false)
		{
		}

		public FulltimeemployeeMeta(string alias)
			:
			base(ImmutableTableProperties, alias, false)
		{
		}

		public FulltimeemployeeMeta(bool setPrefixedColumnAliases)
			:
			base(ImmutableTableProperties, null, setPrefixedColumnAliases)
		{
		}

		public FulltimeemployeeMeta(string alias, bool setPrefixedColumnAliases)
			:
			base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
		{
		}


        
		public override RentaRel.Core.IEntity NewEntity()
		{
			return new FulltimeemployeeEntity(this);
		}

		public override RentaRel.Core.IObjectReader NewEntityReader()
		{
			return new RentaRel.Core.EntityReader<FulltimeemployeeEntity>();
		}

		/// <summary>
		/// Cloning creates a new instance under the given alias.
		/// </summary>
		public override RentaRel.Core.IDbTable Clone(string cloneAlias)
		{
			return new FulltimeemployeeMeta(cloneAlias);
		}

		public override RentaRel.Core.IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
		{
			return new FulltimeemployeeMeta(cloneAlias, setPrefixedAliases);
		}

		//Column properties

		public RentaRel.Core.IDbColumn Employeeid {
			get {
				return this.Columns[0];
			}
		}

		public RentaRel.Core.IDbColumn Ftedata {
			get {
				return this.Columns[1];
			}
		}
        
        public RentaRel.Core.DbRelation FK_Employeeid {
			get {
				return this.ForeignKeys[0];
			}
		}


		/// <summary>
		/// Index 0 is the single foreign key to the employees table.
		/// </summary>
		public string GetEmployeesParentProperty(RentaRel.Core.IDbColumn parentColumn) {
			return base.GetParentProperty(0, parentColumn);
		}


		/// <summary>
		/// The table has no child tables or relations, so a new empty array is returned on each
		/// call.
		/// </summary>
		public override RentaRel.Core.IDbTable[] GetChildTables()
		{
			return new RentaRel.Core.IDbTable[] { };
		}

        public override RentaRel.Core.DbRelation[] GetChildRelations()
        {
            return new RentaRel.Core.DbRelation[] {  };
        }
    }
}
