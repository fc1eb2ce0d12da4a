#pragma warning disable 0618 // Disable "Obsolete" warning
using System;
using System.Configuration;
using System.Collections.Generic;
using System.Data;
using RentaRel.Core;
using Northwind.ORM;

namespace Northwind.ORM
{
	// This object describes the table in DBMS and all its relationships with other tables. It is very 
	// useful for generation of new entity objects, destribed with AlphabeticalListOfProductsEntity class. The instances of
	// new entity object can be created with the NewEntity method.
	[Serializable]
	public sealed class AlphabeticalListOfProductsMeta : SealedDbTable
	{
        #region Properties that represent Columns in this table
		/// <summary>
		/// Positions 0 to 11 in Columns follow the order of the array built in MapColumns;
		/// reordering that array silently remaps every accessor below.
		/// </summary>
		public IDbColumn Productid
		{
			get { return Columns[0]; }
		}

		public IDbColumn Productname
		{
			get { return Columns[1]; }
		}

		public IDbColumn Supplierid
		{
			get { return Columns[2]; }
		}

		public IDbColumn Categoryid
		{
			get { return Columns[3]; }
		}

		public IDbColumn Quantityperunit
		{
			get { return Columns[4]; }
		}

		public IDbColumn Unitprice
		{
			get { return Columns[5]; }
		}

		public IDbColumn Unitsinstock
		{
			get { return Columns[6]; }
		}

		public IDbColumn Unitsonorder
		{
			get { return Columns[7]; }
		}

		public IDbColumn Reorderlevel
		{
			get { return Columns[8]; }
		}

		public IDbColumn Discontinued
		{
			get { return Columns[9]; }
		}

		public IDbColumn Status
		{
			get { return Columns[10]; }
		}

		public IDbColumn Categoryname
		{
			get { return Columns[11]; }
		}
		#endregion

		#region Static mapping data
		/// <summary>
		/// All four arrays are indexed by column position and must stay sized to the 12 columns
		/// mapped in MapColumns.
		/// </summary>
		private static readonly String[] SequenceNameOverrides;
		private static readonly bool?[] AutoIncrementOverrides;
		private static readonly String[] ColumnNames;
		private static readonly DbTableConfiguration ImmutableTableProperties;
		#endregion

		/// <summary>
		/// Static constructor. Reads the config file and initializes SequenceNameOverrides
		/// and column names for all table columns.
		/// </summary>
		static AlphabeticalListOfProductsMeta()
		{
			// Arrays must exist before the config readers fill them, and MapTable reads them, so
			// these steps cannot be reordered.
			SequenceNameOverrides = new String[12];
			AutoIncrementOverrides = new bool?[12];
			ColumnNames = new String[12];
			ReadSequenceOverrideFromConfig();
			ReadColumnNamesFromConfig();
			// Instance is created last because its base constructor needs ImmutableTableProperties
			// already mapped; a null there would break every column lookup.
			ImmutableTableProperties = MapTable();
            Instance = new AlphabeticalListOfProductsMeta();
		}

		/// <summary>
		/// Read the config file.
		/// </summary>
		private static void ReadSequenceOverrideFromConfig()
		{
			SequenceNameOverrides[0] = ConfigurationManager.AppSettings[@"Northwind.ALPHABETICAL_LIST_OF_PRODUCTS.PRODUCTID.SequenceName"];
			// A configured sequence name forces the column to auto-increment; without one the
			// override stays null and MapColumns falls back to false.
			AutoIncrementOverrides[0] = (SequenceNameOverrides[0] != null) ? true : (bool?)null;
			SequenceNameOverrides[1] = ConfigurationManager.AppSettings[@"Northwind.ALPHABETICAL_LIST_OF_PRODUCTS.PRODUCTNAME.SequenceName"];
			AutoIncrementOverrides[1] = (SequenceNameOverrides[1] != null) ? true : (bool?)null;
			SequenceNameOverrides[2] = ConfigurationManager.AppSettings[@"Northwind.ALPHABETICAL_LIST_OF_PRODUCTS.SUPPLIERID.SequenceName"];
			AutoIncrementOverrides[2] = (SequenceNameOverrides[2] != null) ? true : (bool?)null;
			SequenceNameOverrides[3] = ConfigurationManager.AppSettings[@"Northwind.ALPHABETICAL_LIST_OF_PRODUCTS.CATEGORYID.SequenceName"];
			AutoIncrementOverrides[3] = (SequenceNameOverrides[3] != null) ? true : (bool?)null;
			SequenceNameOverrides[4] = ConfigurationManager.AppSettings[@"Northwind.ALPHABETICAL_LIST_OF_PRODUCTS.QUANTITYPERUNIT.SequenceName"];
			AutoIncrementOverrides[4] = (SequenceNameOverrides[4] != null) ? true : (bool?)null;
			SequenceNameOverrides[5] = ConfigurationManager.AppSettings[@"Northwind.ALPHABETICAL_LIST_OF_PRODUCTS.UNITPRICE.SequenceName"];
			AutoIncrementOverrides[5] = (SequenceNameOverrides[5] != null) ? true : (bool?)null;
			SequenceNameOverrides[6] = ConfigurationManager.AppSettings[@"Northwind.ALPHABETICAL_LIST_OF_PRODUCTS.UNITSINSTOCK.SequenceName"];
			AutoIncrementOverrides[6] = (SequenceNameOverrides[6] != null) ? true : (bool?)null;
			SequenceNameOverrides[7] = ConfigurationManager.AppSettings[@"Northwind.ALPHABETICAL_LIST_OF_PRODUCTS.UNITSONORDER.SequenceName"];
			AutoIncrementOverrides[7] = (SequenceNameOverrides[7] != null) ? true : (bool?)null;
			SequenceNameOverrides[8] = ConfigurationManager.AppSettings[@"Northwind.ALPHABETICAL_LIST_OF_PRODUCTS.REORDERLEVEL.SequenceName"];
			AutoIncrementOverrides[8] = (SequenceNameOverrides[8] != null) ? true : (bool?)null;
			SequenceNameOverrides[9] = ConfigurationManager.AppSettings[@"Northwind.ALPHABETICAL_LIST_OF_PRODUCTS.DISCONTINUED.SequenceName"];
			AutoIncrementOverrides[9] = (SequenceNameOverrides[9] != null) ? true : (bool?)null;
			SequenceNameOverrides[10] = ConfigurationManager.AppSettings[@"Northwind.ALPHABETICAL_LIST_OF_PRODUCTS.STATUS.SequenceName"];
			AutoIncrementOverrides[10] = (SequenceNameOverrides[10] != null) ? true : (bool?)null;
			SequenceNameOverrides[11] = ConfigurationManager.AppSettings[@"Northwind.ALPHABETICAL_LIST_OF_PRODUCTS.CATEGORYNAME.SequenceName"];
			AutoIncrementOverrides[11] = (SequenceNameOverrides[11] != null) ? true : (bool?)null;
		}

		private static void ReadColumnNamesFromConfig()
		{
			// A configured override replaces the physical column name; otherwise the default
			// upper-case name is used.
			ColumnNames[0] = Northwind.ORM.Catalog.GetColumnNameOverride("ALPHABETICAL_LIST_OF_PRODUCTS", "PRODUCTID") ?? "PRODUCTID";
			ColumnNames[1] = Northwind.ORM.Catalog.GetColumnNameOverride("ALPHABETICAL_LIST_OF_PRODUCTS", "PRODUCTNAME") ?? "PRODUCTNAME";
			ColumnNames[2] = Northwind.ORM.Catalog.GetColumnNameOverride("ALPHABETICAL_LIST_OF_PRODUCTS", "SUPPLIERID") ?? "SUPPLIERID";
			ColumnNames[3] = Northwind.ORM.Catalog.GetColumnNameOverride("ALPHABETICAL_LIST_OF_PRODUCTS", "CATEGORYID") ?? "CATEGORYID";
			ColumnNames[4] = Northwind.ORM.Catalog.GetColumnNameOverride("ALPHABETICAL_LIST_OF_PRODUCTS", "QUANTITYPERUNIT") ?? "QUANTITYPERUNIT";
			ColumnNames[5] = Northwind.ORM.Catalog.GetColumnNameOverride("ALPHABETICAL_LIST_OF_PRODUCTS", "UNITPRICE") ?? "UNITPRICE";
			ColumnNames[6] = Northwind.ORM.Catalog.GetColumnNameOverride("ALPHABETICAL_LIST_OF_PRODUCTS", "UNITSINSTOCK") ?? "UNITSINSTOCK";
			ColumnNames[7] = Northwind.ORM.Catalog.GetColumnNameOverride("ALPHABETICAL_LIST_OF_PRODUCTS", "UNITSONORDER") ?? "UNITSONORDER";
			ColumnNames[8] = Northwind.ORM.Catalog.GetColumnNameOverride("ALPHABETICAL_LIST_OF_PRODUCTS", "REORDERLEVEL") ?? "REORDERLEVEL";
			ColumnNames[9] = Northwind.ORM.Catalog.GetColumnNameOverride("ALPHABETICAL_LIST_OF_PRODUCTS", "DISCONTINUED") ?? "DISCONTINUED";
			ColumnNames[10] = Northwind.ORM.Catalog.GetColumnNameOverride("ALPHABETICAL_LIST_OF_PRODUCTS", "STATUS") ?? "STATUS";
			ColumnNames[11] = Northwind.ORM.Catalog.GetColumnNameOverride("ALPHABETICAL_LIST_OF_PRODUCTS", "CATEGORYNAME") ?? "CATEGORYNAME";

		}

        #region Code to support table mapping
		/// <summary>
		/// Create stucture, that holds mapping information for the table.
		/// </summary>
		/// <returns>DbTableConfiguration object with full info for the table.</returns>
		private static DbTableConfiguration MapTable()
		{
			// Create table 
			return new DbTableConfiguration(Northwind.ORM.Catalog.GetTableNameOverride("ALPHABETICAL_LIST_OF_PRODUCTS") ?? @"ALPHABETICAL_LIST_OF_PRODUCTS",
				new Catalog(),
				MapColumns(),
				new Int32[0],
				new String[0],
				MapForeignKeys(),
				true,
				null);
		}

		/// <summary>
		/// Create DbColumn objects holding information on columns proper
		/// </summary>
		/// <returns>Array of DbColumnConfiguration objects that can be used to create DbColumns </returns>
		private static DbColumnConfiguration[] MapColumns()
		{
			// Each entry passes nullability, ordinal, auto-increment, length, property name,
			// min/max range and sequence name. String columns carry a length (80, 40, 30) and no
			// range; Int32 columns use ±999999999, which fits in Int32.
			DbColumnConfiguration[] columns = new DbColumnConfiguration[]{
 				new DbColumnConfiguration(ColumnNames[0], DbType.Decimal, typeof (Int32),false,0,AutoIncrementOverrides[0] ?? false,null, 0,false,false,false,@"Productid",-999999999,999999999,false,SequenceNameOverrides[0]),
				new DbColumnConfiguration(ColumnNames[1], DbType.String, typeof (String),false,1,AutoIncrementOverrides[1] ?? false,null,80,false,false,false,@"Productname",null,null,false,SequenceNameOverrides[1]),
				new DbColumnConfiguration(ColumnNames[2], DbType.Decimal, typeof (Int32),true,2,AutoIncrementOverrides[2] ?? false,null, 0,false,false,false,@"Supplierid",-999999999,999999999,false,SequenceNameOverrides[2]),
				new DbColumnConfiguration(ColumnNames[3], DbType.Decimal, typeof (Int32),true,3,AutoIncrementOverrides[3] ?? false,null, 0,false,false,false,@"Categoryid",-999999999,999999999,false,SequenceNameOverrides[3]),
				new DbColumnConfiguration(ColumnNames[4], DbType.String, typeof (String),true,4,AutoIncrementOverrides[4] ?? false,null,40,false,false,false,@"Quantityperunit",null,null,false,SequenceNameOverrides[4]),
				new DbColumnConfiguration(ColumnNames[5], DbType.Decimal, typeof (Decimal),true,5,AutoIncrementOverrides[5] ?? false,null, 0,false,false,false,@"Unitprice",-1000000000000000d,1000000000000000d,false,SequenceNameOverrides[5]),
				new DbColumnConfiguration(ColumnNames[6], DbType.Decimal, typeof (Int32),true,6,AutoIncrementOverrides[6] ?? false,null, 0,false,false,false,@"Unitsinstock",-99999,99999,false,SequenceNameOverrides[6]),
				new DbColumnConfiguration(ColumnNames[7], DbType.Decimal, typeof (Int32),true,7,AutoIncrementOverrides[7] ?? false,null, 0,false,false,false,@"Unitsonorder",-99999,99999,false,SequenceNameOverrides[7]),
				new DbColumnConfiguration(ColumnNames[8], DbType.Decimal, typeof (Int32),true,8,AutoIncrementOverrides[8] ?? false,null, 0,false,false,false,@"Reorderlevel",-99999,99999,false,SequenceNameOverrides[8]),
				new DbColumnConfiguration(ColumnNames[9], DbType.Decimal, typeof (Int16),false,9,AutoIncrementOverrides[9] ?? false,null, 0,false,false,false,@"Discontinued",-9,9,false,SequenceNameOverrides[9]),
				new DbColumnConfiguration(ColumnNames[10], DbType.Decimal, typeof (Int16),false,10,AutoIncrementOverrides[10] ?? false,null, 0,false,false,false,@"Status",-999,999,false,SequenceNameOverrides[10]),
				new DbColumnConfiguration(ColumnNames[11], DbType.String, typeof (String),false,11,AutoIncrementOverrides[11] ?? false,null,30,false,false,false,@"Categoryname",null,null,false,SequenceNameOverrides[11])
			};

			// The ordinal in each entry (0 to 11) must match its array position and the index used
			// by the column properties above.
			return columns;
		}

		// Create IDbRelationConfiguration objects holding information on table constraints in DBMS
		// that link the table to other tables (foreign keys)
		private static IDbRelationConfiguration[] MapForeignKeys()
		{
			// The list stays empty because the table maps no foreign keys.
			List<IDbRelationConfiguration> foreignKeys = new List<IDbRelationConfiguration>();

			return foreignKeys.ToArray();
		}
        #endregion

		#region Constructors
		/*****************************************************************
		 ***** Public constructors for this table ************************
		 * *****************************************************************/
		public AlphabeticalListOfProductsMeta() : base(ImmutableTableProperties, null, false) {}
		// This constructor allows to set the alias for the table.
        public AlphabeticalListOfProductsMeta(String alias) : base(ImmutableTableProperties, alias, false) {}
		// This constructor allows to prefix the aliases of all columns in this table.
        public AlphabeticalListOfProductsMeta(Boolean setPrefixedColumnAliases)
            : base(ImmutableTableProperties, null, setPrefixedColumnAliases) {}
		// This constructor allows to set the alias for the table and to prefix the aliases of all columns in this table.
        public AlphabeticalListOfProductsMeta(String alias, Boolean setPrefixedColumnAliases)
            : base(ImmutableTableProperties, alias, setPrefixedColumnAliases) { }
		#endregion

		#region Overriden methods go there
		/// <summary>
		/// Create new instance of AlphabeticalListOfProductsEntity entity
		/// </summary>
		/// <returns>New instance of AlphabeticalListOfProductsEntity entity.</returns>
		public override IEntity NewEntity()
		{
			// Passing this keeps the entity bound to this table instance and its alias.
			return new AlphabeticalListOfProductsEntity(this);
		}

		/// <summary>
		/// Create new instance of AlphabeticalListOfProductsEntity object reader
		/// </summary>
		/// <returns>New instance of AlphabeticalListOfProductsEntity object reader.</returns>
		public override IObjectReader NewEntityReader()
		{
			return new EntityReader<AlphabeticalListOfProductsEntity>();
		}

		/// <summary>
		/// Create new table object, having all attributes of this one,
		/// except for table alias - which is substituted for provided one
		/// </summary>
		public override IDbTable Clone(string cloneAlias)
		{
			// Clones reuse the shared immutable configuration; only the alias differs.
			return new AlphabeticalListOfProductsMeta(cloneAlias);
		}

		/// <summary>
		/// Create new table object, having all attributes of this one,
		/// except for table alias - which is substituted for provided one.
		/// The new object will have the property PrefixAllColumnAliases set to true.
		/// </summary>
		public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
		{
			return new AlphabeticalListOfProductsMeta(cloneAlias, setPrefixedAliases);
		}
		#endregion

        #region Methods to deal with children
		/// <summary>
		/// Return tables that are child tables to this one (i.e., tables that have FKs to this one).
		/// </summary>
		public override IDbTable[] GetChildTables()
		{
			// No child tables exist, so an empty array is returned rather than null.
			return new IDbTable[]{
 			};
		}

		/// <summary>
		/// Return relations to child tables.
		/// </summary>
		public override DbRelation[] GetChildRelations()
		{
			// Empty rather than null, matching GetChildTables.
			return new DbRelation[]{
 			};
		}
        #endregion

        #region Instance holder for this object
        /// <summary>
        /// Single instance of the metadata type.
        /// Since this instance has no alias, it can be used when defining
        /// search engine, queries, relation criteria
        /// </summary>
        public static readonly AlphabeticalListOfProductsMeta Instance;
		#endregion
    }
}
#pragma warning restore 0618
