using System;
using System.Configuration;
using System.Collections.Generic;
using System.Data;
using RentaRel.BusinessLayer;
using RentaRel.BusinessLayer.Aspects;
using RentaRel.Core;

namespace Northwind.ORM
{
    /// <summary>
    /// Provides meta-data for managing data from the SUBCONTRACTOR table with data access logic components.
    /// This metadata is used by the O/R mapper to transfer data between this table and middle tier objects.
    /// </summary>
	[Serializable]
	public sealed class SubcontractorMeta : SealedDbTable
	{
    	
        /// <summary>
        /// Shared instance of the table metadata.
        /// </summary>
        public static readonly SubcontractorMeta Instance;

        /// <summary>
        /// Each array has one slot per column, indexed by column order: 0 is EMPLOYEEID and 1 is
        /// EXTERNALCONSULTANTDATA. Adding a column means resizing all three arrays and extending
        /// MapColumns.
        /// </summary>
        private static readonly string[] SequenceNameOverrides = new string[2];
        private static readonly bool?[] AutoIncrementOverrides = new bool?[2];
        private static readonly string[] ColumnNames = new string[2];
        private static readonly DbTableConfiguration ImmutableTableProperties;

		#region Shaping
        
        /// <summary>
        /// Reads sequence name overrides from the config file.
        /// </summary>
        private static void ReadSequenceOverrideFromConfig()
        {
            SequenceNameOverrides[0] = ConfigurationManager.AppSettings[
                "Northwind.SUBCONTRACTOR.EMPLOYEEID.SequenceName"];
            // A missing app setting leaves the override null, and MapColumns then falls back to
            // false. Any configured sequence name forces auto-increment to true.
            AutoIncrementOverrides[0] = (SequenceNameOverrides[0] == null) ? (bool?) null : true;
            SequenceNameOverrides[1] = ConfigurationManager.AppSettings[
                "Northwind.SUBCONTRACTOR.EXTERNALCONSULTANTDATA.SequenceName"];
            AutoIncrementOverrides[1] = (SequenceNameOverrides[1] == null) ? (bool?) null : true;
        }

        /// <summary>
        /// Reads column name overrides from the config file.
        /// </summary>
        private static void ReadColumnNamesFromConfig()
        {
            // A catalog override replaces the physical column name, and the unmodified name is the
            // default.
            ColumnNames[0] = Catalog.GetColumnNameOverride("SUBCONTRACTOR", "EMPLOYEEID") ?? "EMPLOYEEID";
            ColumnNames[1] = Catalog.GetColumnNameOverride("SUBCONTRACTOR", "EXTERNALCONSULTANTDATA") ?? "EXTERNALCONSULTANTDATA";
        }

        private static DbTableConfiguration MapTable()
        {
            DbColumnConfiguration[] columns = MapColumns();
            IDbRelationConfiguration[] relations = MapForeignKeys();

            // The physical table name can be overridden the same way, with SUBCONTRACTOR as the
            // default.
            string tableName = Catalog.GetTableNameOverride("SUBCONTRACTOR") ?? "SUBCONTRACTOR";
            // The key index array marks column 0, EMPLOYEEID, as the primary key. The name array
            // holds one parent property name per relation, in the order MapForeignKeys returns
            // them.
            var table = new DbTableConfiguration(
                tableName, 
                new Catalog(),
                columns, 
                new[] { 0 }, 
                new[] { "EmployeesParent" }, 
                relations);
            return table;
        }
		
        /// <summary>
        /// Creates definition objects of table columns.
        /// </summary>
		private static DbColumnConfiguration[] MapColumns()
		{
		    var columns = new DbColumnConfiguration[2];
			// Employeeid is stored as Decimal but mapped to int, with a range of -999999999 to
			// 999999999. Externalconsultantdata is a string of up to 2048 characters.
			columns[0] = new DbColumnConfiguration(ColumnNames[0], DbType.Decimal, typeof(int), false, 0, AutoIncrementOverrides[0] ?? false, null, (int) 0, true, true, false, "Employeeid", (int) -999999999, (int) 999999999, false, SequenceNameOverrides[0]);
			columns[1] = new DbColumnConfiguration(ColumnNames[1], DbType.String, typeof(string), false, 1, AutoIncrementOverrides[1] ?? false, null, (int) 2048, false, false, false, "Externalconsultantdata", null, null, false, SequenceNameOverrides[1]);

			return columns;
		}
		
        /// <summary>
        /// Creates definition objects of table relations.
        /// </summary>
		private static IDbRelationConfiguration[] MapForeignKeys()
		{
            var relations = new List<IDbRelationConfiguration>();

			// Both sides go through the same column-name overrides as the columns themselves.
			// Renaming EMPLOYEEID therefore needs matching overrides for EMPLOYEES and
			// SUBCONTRACTOR.
			relations.Add(new DbRelationConfiguration<EmployeesMeta, SubcontractorMeta>(
				new[] { Catalog.GetColumnNameOverride("EMPLOYEES", "EMPLOYEEID") ?? "EMPLOYEEID" }, 
				new[] { Catalog.GetColumnNameOverride("SUBCONTRACTOR", "EMPLOYEEID") ?? "EMPLOYEEID" }));

            return relations.ToArray();
		}
		
		/// <summary>
		/// Initializes static members of the class.
		/// </summary>
		static SubcontractorMeta()
		{
		    // The order matters. MapColumns reads the override arrays, so they are filled first.
		    // Instance is created last because its constructor uses ImmutableTableProperties.
		    ReadSequenceOverrideFromConfig();
            ReadColumnNamesFromConfig();
		    ImmutableTableProperties = MapTable();
            Instance = new SubcontractorMeta();
		}

		#endregion

		
        
		#region Construction


		/// <summary>
		/// Constructs a new instance of the SubcontractorMeta type as a sealed table.
		/// </summary>
		public SubcontractorMeta() : base(ImmutableTableProperties, null, false)
		{
		}
		
		/// <summary>
		/// Constructs a new instance of the SubcontractorMeta type as a sealed table and assigns it an alias name.
		/// </summary>
		/// <param name="alias">Alias name used in the SELECT queries.</param>
		public SubcontractorMeta(string alias) : base(ImmutableTableProperties, alias, false)
		{
		}


		/// <summary>
		/// Constructs a new instance of the SubcontractorMeta type as a sealed table.
		/// </summary>
		/// <param name="setPrefixedColumnAliases">Specifies whether column aliases should be used in SELECT queries.</param>
		public SubcontractorMeta(bool setPrefixedColumnAliases) : base(ImmutableTableProperties, null, setPrefixedColumnAliases)
		{
		}
		
		/// <summary>
		/// Constructs a new instance of the SubcontractorMeta type as a sealed table and assigns it an alias name.
		/// </summary>
		/// <param name="alias">Alias name used in the SELECT queries.</param>
		/// <param name="setPrefixedColumnAliases">Specifies whether column aliases should be used in SELECT queries.</param>
		public SubcontractorMeta(string alias, bool setPrefixedColumnAliases) : base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
		{
		}
		#endregion

		#region Members
		/// <summary>
		/// Returns a new instance of the middle tier entity mapped to the SubcontractorMeta table.
		/// </summary>
		public override IEntity NewEntity()
		{
			return new SubcontractorEntity(this);
		}

		/// <summary>
		/// Returns a new instance of the middle tier entity reader.
		/// </summary>
		public override IObjectReader NewEntityReader()
		{
			return new EntityReader<SubcontractorEntity>();
		}
		
		/// <summary>
		/// Return a new instance of this class that will be part of a select 
		/// statement with a definition-time senteced alias attached to the current definition-time alias.
		/// </summary>
		/// <param name="cloneAlias">Alias string to be attached to the new class copy.</param>
		public override IDbTable Clone(string cloneAlias)
		{
			return new SubcontractorMeta(cloneAlias);
		}

		/// <summary>
		/// Return a new instance of this class that be part of a select 
		/// statement with a definition-time senteced alias attached to the current definition-time alias.
		/// </summary>
		/// <param name="cloneAlias">Alias string to be attached to the new class copy.</param>
		/// <param name="setPrefixedAliases">Indicates whether column names should use prefixed aliases.</param>
		public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
		{
			return new SubcontractorMeta(cloneAlias, setPrefixedAliases);
		}
		#endregion
		
		#region Columns
		/// <summary>
		/// The metadata column object for the SubcontractorMeta.Employeeid column.
		/// </summary>
		public IDbColumn Employeeid { get { return Columns[0]; } }
		/// <summary>
		/// The metadata column object for the SubcontractorMeta.Externalconsultantdata column.
		/// </summary>
		public IDbColumn Externalconsultantdata { get { return Columns[1]; } }
		#endregion

		#region Foreign Keys
		/// <summary>
		/// Represents the foreign key relation to the EmployeesMeta table.
		/// </summary>
		public DbRelation FK_Employeeid { get { return ForeignKeys[0]; } }

		/// <summary>
		/// Gets the name of the EmployeesMeta navigation property that corresponds to the FK column of this table.
		/// </summary>
		/// <param name="parentColumn">Column in the EmployeesMeta table.</param>
		/// <returns>Navigation property name.</returns>
		public string GetEmployeesParentProperty(IDbColumn parentColumn)
		{
			// Index 0 is the only relation, created in MapForeignKeys.
			return GetParentProperty(0, parentColumn);
		}
        #endregion

		#region Child Tables & Relations

        /// <summary>
        /// This table has no child tables. A new empty array is returned on each call.
        /// </summary>
        public override IDbTable[] GetChildTables()
		{
			return new IDbTable[0];
		}

        public override DbRelation[] GetChildRelations()
		{
			return new DbRelation[0];
		}
		#endregion
	}
}
