/*
 * Describes the Suppliers table for the ORM: its thirteen columns, its key, and its link to
 * Products. The static constructor reads configuration first and then builds one
 * DbTableConfiguration, which every constructor passes to the base class. First,
 * ReadSequenceOverrideFromConfig and ReadColumnNamesFromConfig fill three static arrays indexed by
 * column position. Next, MapTable turns those arrays into column configurations. Finally, Instance
 * is created. The typed column properties read Columns by the same positions, so a column's index
 * must match across the override arrays, MapColumns and its property.
 */
namespace Northwind.ORM
{
    using System;
    using System.Collections.Generic;	
    using System.Data; 
    using System.Configuration;
    using RentaRel.Core; 
	
	[Serializable]
	public sealed class SuppliersMeta : SealedDbTable
    { 
        /// <summary>
        /// All four constructors share ImmutableTableProperties and differ only in the alias and
        /// the prefixed column alias flag they pass; the default is no alias and false.
        /// </summary>
        public SuppliersMeta() : base(ImmutableTableProperties,null,false) { }
        public SuppliersMeta(String alias) : base(ImmutableTableProperties,alias,false)  { } 
        public SuppliersMeta(bool setPrefixedColumnAliases) : base(ImmutableTableProperties,null,setPrefixedColumnAliases)  { }         
        public SuppliersMeta(String alias, bool setPrefixedColumnAliases) : base(ImmutableTableProperties,alias,setPrefixedColumnAliases)  { }

        /// <summary>
        /// Entities and readers are typed to SuppliersEntity, and each new entity is tied to this
        /// table instance.
        /// </summary>
        public override IEntity NewEntity()      { return new SuppliersEntity(this); }
        public override IObjectReader NewEntityReader() { return new EntityReader<SuppliersEntity>(); }        
        
        /// <summary>
        /// Clones start from the shared configuration with the new alias. This overload always
        /// passes false for prefixed aliases, so the prefix setting of the cloned instance is not
        /// carried over.
        /// </summary>
        public override IDbTable Clone(string cloneAlias) {  return new SuppliersMeta(cloneAlias);  } 
        public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases) { return new SuppliersMeta(cloneAlias, setPrefixedAliases); } 

        /// <summary>
        /// Created in the static constructor only after ImmutableTableProperties is assigned,
        /// because the constructor hands that field to the base class.
        /// </summary>
        public static readonly SuppliersMeta Instance; 

        /// <summary>
        /// The order here matters. Static field initializers run before this body, so the arrays
        /// exist when the two Read methods fill them. MapColumns reads those arrays, so it must run
        /// after both Read methods. Creating Instance before ImmutableTableProperties is set would
        /// hand null to the base class.
        /// </summary>
        static SuppliersMeta() 
        {														
            ReadSequenceOverrideFromConfig();    
            ReadColumnNamesFromConfig();
            
            ImmutableTableProperties = MapTable();
            Instance = new SuppliersMeta();            
        }              

        /// <summary>
        /// Index 0 is the key column named by the { 0 } key array in MapTable. It is mapped as
        /// DbType.Decimal with Int32 as its .NET type.
        /// </summary>
        public IDbColumn Supplierid 
		{
			get { return this.Columns[0]; }
		}      
  
        /// <summary>
        /// Each accessor below returns a fixed position in Columns, matching its entry in
        /// MapColumns; inserting or reordering a column there shifts every later accessor.
        /// </summary>
        public IDbColumn Companyname 
		{
			get { return this.Columns[1]; }
		}      
  
        public IDbColumn Contactname 
		{
			get { return this.Columns[2]; }
		}      
  
        public IDbColumn Contacttitle 
		{
			get { return this.Columns[3]; }
		}      
  
        public IDbColumn Address 
		{
			get { return this.Columns[4]; }
		}      
  
        public IDbColumn City 
		{
			get { return this.Columns[5]; }
		}      
  
        public IDbColumn Region 
		{
			get { return this.Columns[6]; }
		}      
  
        public IDbColumn Postalcode 
		{
			get { return this.Columns[7]; }
		}      
  
        public IDbColumn Country 
		{
			get { return this.Columns[8]; }
		}      
  
        public IDbColumn Phone 
		{
			get { return this.Columns[9]; }
		}      
  
        public IDbColumn Fax 
		{
			get { return this.Columns[10]; }
		}      
  
        public IDbColumn Homepage 
		{
			get { return this.Columns[11]; }
		}      
  
        /// <summary>
        /// Index 12 is mapped as DbType.Decimal with Int16 as its .NET type. SuppliersSearch
        /// filters this column to RecordStatus.Active.
        /// </summary>
        public IDbColumn Status 
		{
			get { return this.Columns[12]; }
		}      
 
        /// <summary>
        /// Returns a fresh ProductsMeta on every call rather than a shared instance.
        /// </summary>
        public override IDbTable[] GetChildTables()
        {
            return new IDbTable [] 
			{  
				new ProductsMeta()
			};
        }
        
        /// <summary>
        /// The only relation listed is FK_Supplierid, read from a fresh ProductsMeta, so the link
        /// to Products is defined on the Products side.
        /// </summary>
        public override DbRelation[] GetChildRelations()
        {
            return new DbRelation[] 
			{
                new ProductsMeta().FK_Supplierid
            };
        }  

        /// <summary>
        /// Both arrays have one slot per column, in column order. A slot stays null when no setting
        /// is found.
        /// </summary>
        private static readonly string[] SequenceNameOverrides = new string[13];
        private static readonly bool?[] AutoIncrementOverrides = new bool?[13]; 
        /// <summary>
        /// Each key follows the pattern Northwind.SUPPLIERS.&lt;COLUMN&gt;.SequenceName.
        /// </summary>
        private static void ReadSequenceOverrideFromConfig()
        {
            SequenceNameOverrides[0] = ConfigurationManager.AppSettings["Northwind.SUPPLIERS.SUPPLIERID.SequenceName"]; 
            // The override is either true or null, never false. For example, if the SUPPLIERID key
            // is present, slot 0 holds the sequence name and true; if it is absent, both slots
            // stay null and MapColumns reads the null as false.
            AutoIncrementOverrides[0] = SequenceNameOverrides[0] != null ? true : (bool?)null;  
            SequenceNameOverrides[1] = ConfigurationManager.AppSettings["Northwind.SUPPLIERS.COMPANYNAME.SequenceName"]; 
            AutoIncrementOverrides[1] = SequenceNameOverrides[1] != null ? true : (bool?)null;  
            SequenceNameOverrides[2] = ConfigurationManager.AppSettings["Northwind.SUPPLIERS.CONTACTNAME.SequenceName"]; 
            AutoIncrementOverrides[2] = SequenceNameOverrides[2] != null ? true : (bool?)null;  
            SequenceNameOverrides[3] = ConfigurationManager.AppSettings["Northwind.SUPPLIERS.CONTACTTITLE.SequenceName"]; 
            AutoIncrementOverrides[3] = SequenceNameOverrides[3] != null ? true : (bool?)null;  
            SequenceNameOverrides[4] = ConfigurationManager.AppSettings["Northwind.SUPPLIERS.ADDRESS.SequenceName"]; 
            AutoIncrementOverrides[4] = SequenceNameOverrides[4] != null ? true : (bool?)null;  
            SequenceNameOverrides[5] = ConfigurationManager.AppSettings["Northwind.SUPPLIERS.CITY.SequenceName"]; 
            AutoIncrementOverrides[5] = SequenceNameOverrides[5] != null ? true : (bool?)null;  
            SequenceNameOverrides[6] = ConfigurationManager.AppSettings["Northwind.SUPPLIERS.REGION.SequenceName"]; 
            AutoIncrementOverrides[6] = SequenceNameOverrides[6] != null ? true : (bool?)null;  
            SequenceNameOverrides[7] = ConfigurationManager.AppSettings["Northwind.SUPPLIERS.POSTALCODE.SequenceName"]; 
            AutoIncrementOverrides[7] = SequenceNameOverrides[7] != null ? true : (bool?)null;  
            SequenceNameOverrides[8] = ConfigurationManager.AppSettings["Northwind.SUPPLIERS.COUNTRY.SequenceName"]; 
            AutoIncrementOverrides[8] = SequenceNameOverrides[8] != null ? true : (bool?)null;  
            SequenceNameOverrides[9] = ConfigurationManager.AppSettings["Northwind.SUPPLIERS.PHONE.SequenceName"]; 
            AutoIncrementOverrides[9] = SequenceNameOverrides[9] != null ? true : (bool?)null;  
            SequenceNameOverrides[10] = ConfigurationManager.AppSettings["Northwind.SUPPLIERS.FAX.SequenceName"]; 
            AutoIncrementOverrides[10] = SequenceNameOverrides[10] != null ? true : (bool?)null;  
            SequenceNameOverrides[11] = ConfigurationManager.AppSettings["Northwind.SUPPLIERS.HOMEPAGE.SequenceName"]; 
            AutoIncrementOverrides[11] = SequenceNameOverrides[11] != null ? true : (bool?)null;  
            SequenceNameOverrides[12] = ConfigurationManager.AppSettings["Northwind.SUPPLIERS.STATUS.SequenceName"]; 
            AutoIncrementOverrides[12] = SequenceNameOverrides[12] != null ? true : (bool?)null;  
        } 
          
        /// <summary>
        /// Holds the physical column names used by MapColumns; each slot is filled before MapTable
        /// runs.
        /// </summary>
        private static readonly string[] ColumnNames = new string[13]; 
        private static void ReadColumnNamesFromConfig()
        { 
            // When Catalog.GetColumnNameOverride returns null, the upper-case default name is
            // used; for example, with no override, slot 0 is SUPPLIERID.
            ColumnNames[0] = Northwind.ORM.Catalog.GetColumnNameOverride("SUPPLIERS", "SUPPLIERID") ?? "SUPPLIERID";
            ColumnNames[1] = Northwind.ORM.Catalog.GetColumnNameOverride("SUPPLIERS", "COMPANYNAME") ?? "COMPANYNAME";
            ColumnNames[2] = Northwind.ORM.Catalog.GetColumnNameOverride("SUPPLIERS", "CONTACTNAME") ?? "CONTACTNAME";
            ColumnNames[3] = Northwind.ORM.Catalog.GetColumnNameOverride("SUPPLIERS", "CONTACTTITLE") ?? "CONTACTTITLE";
            ColumnNames[4] = Northwind.ORM.Catalog.GetColumnNameOverride("SUPPLIERS", "ADDRESS") ?? "ADDRESS";
            ColumnNames[5] = Northwind.ORM.Catalog.GetColumnNameOverride("SUPPLIERS", "CITY") ?? "CITY";
            ColumnNames[6] = Northwind.ORM.Catalog.GetColumnNameOverride("SUPPLIERS", "REGION") ?? "REGION";
            ColumnNames[7] = Northwind.ORM.Catalog.GetColumnNameOverride("SUPPLIERS", "POSTALCODE") ?? "POSTALCODE";
            ColumnNames[8] = Northwind.ORM.Catalog.GetColumnNameOverride("SUPPLIERS", "COUNTRY") ?? "COUNTRY";
            ColumnNames[9] = Northwind.ORM.Catalog.GetColumnNameOverride("SUPPLIERS", "PHONE") ?? "PHONE";
            ColumnNames[10] = Northwind.ORM.Catalog.GetColumnNameOverride("SUPPLIERS", "FAX") ?? "FAX";
            ColumnNames[11] = Northwind.ORM.Catalog.GetColumnNameOverride("SUPPLIERS", "HOMEPAGE") ?? "HOMEPAGE";
            ColumnNames[12] = Northwind.ORM.Catalog.GetColumnNameOverride("SUPPLIERS", "STATUS") ?? "STATUS";
        } 
               
        /// <summary>
        /// Built once in the static constructor and shared by every SuppliersMeta created
        /// afterwards, including clones.
        /// </summary>
        private static readonly DbTableConfiguration ImmutableTableProperties;           
                
        /// <summary>
        /// Columns and relations are built before the table name is resolved; the name falls back
        /// to SUPPLIERS when Catalog.GetTableNameOverride returns null.
        /// </summary>
        private static DbTableConfiguration MapTable()
        {
            var columns = MapColumns();
            var relations = MapForeignKeys();
            string tableName = Northwind.ORM.Catalog.GetTableNameOverride("SUPPLIERS") ?? "SUPPLIERS";            
			// The key index array { 0 } names Supplierid as the only key column.
			return new DbTableConfiguration(tableName, new Catalog(), columns, new int [] { 0 } , new string [] { }, relations, false, null); 
        }

        /// <summary>
        /// Each entry reads its name, auto-increment value and sequence name from the same array
        /// slot as its own index, and the index is also passed as the fifth argument.
        /// </summary>
        private static DbColumnConfiguration[] MapColumns()
        {
            return new []
            {
                new DbColumnConfiguration (ColumnNames[0],DbType.Decimal,typeof(Int32),false,0,AutoIncrementOverrides[0].HasValue ? AutoIncrementOverrides[0].GetValueOrDefault() : false,(DbType?)null,0,true,false,false,"Supplierid",-999999999,999999999,false,SequenceNameOverrides[0]), 
                new DbColumnConfiguration (ColumnNames[1],DbType.String,typeof(String),false,1,AutoIncrementOverrides[1].HasValue ? AutoIncrementOverrides[1].GetValueOrDefault() : false,(DbType?)null,80,false,false,false,"Companyname",(object)null,(object)null,false,SequenceNameOverrides[1]), 
                new DbColumnConfiguration (ColumnNames[2],DbType.String,typeof(String),true,2,AutoIncrementOverrides[2].HasValue ? AutoIncrementOverrides[2].GetValueOrDefault() : false,(DbType?)null,60,false,false,false,"Contactname",(object)null,(object)null,false,SequenceNameOverrides[2]), 
                new DbColumnConfiguration (ColumnNames[3],DbType.String,typeof(String),true,3,AutoIncrementOverrides[3].HasValue ? AutoIncrementOverrides[3].GetValueOrDefault() : false,(DbType?)null,60,false,false,false,"Contacttitle",(object)null,(object)null,false,SequenceNameOverrides[3]), 
                new DbColumnConfiguration (ColumnNames[4],DbType.String,typeof(String),true,4,AutoIncrementOverrides[4].HasValue ? AutoIncrementOverrides[4].GetValueOrDefault() : false,(DbType?)null,120,false,false,false,"Address",(object)null,(object)null,false,SequenceNameOverrides[4]), 
                new DbColumnConfiguration (ColumnNames[5],DbType.String,typeof(String),true,5,AutoIncrementOverrides[5].HasValue ? AutoIncrementOverrides[5].GetValueOrDefault() : false,(DbType?)null,30,false,false,false,"City",(object)null,(object)null,false,SequenceNameOverrides[5]), 
                new DbColumnConfiguration (ColumnNames[6],DbType.String,typeof(String),true,6,AutoIncrementOverrides[6].HasValue ? AutoIncrementOverrides[6].GetValueOrDefault() : false,(DbType?)null,30,false,false,false,"Region",(object)null,(object)null,false,SequenceNameOverrides[6]), 
                new DbColumnConfiguration (ColumnNames[7],DbType.String,typeof(String),true,7,AutoIncrementOverrides[7].HasValue ? AutoIncrementOverrides[7].GetValueOrDefault() : false,(DbType?)null,20,false,false,false,"Postalcode",(object)null,(object)null,false,SequenceNameOverrides[7]), 
                new DbColumnConfiguration (ColumnNames[8],DbType.String,typeof(String),true,8,AutoIncrementOverrides[8].HasValue ? AutoIncrementOverrides[8].GetValueOrDefault() : false,(DbType?)null,30,false,false,false,"Country",(object)null,(object)null,false,SequenceNameOverrides[8]), 
                new DbColumnConfiguration (ColumnNames[9],DbType.String,typeof(String),true,9,AutoIncrementOverrides[9].HasValue ? AutoIncrementOverrides[9].GetValueOrDefault() : false,(DbType?)null,48,false,false,false,"Phone",(object)null,(object)null,false,SequenceNameOverrides[9]), 
                new DbColumnConfiguration (ColumnNames[10],DbType.String,typeof(String),true,10,AutoIncrementOverrides[10].HasValue ? AutoIncrementOverrides[10].GetValueOrDefault() : false,(DbType?)null,48,false,false,false,"Fax",(object)null,(object)null,false,SequenceNameOverrides[10]), 
                new DbColumnConfiguration (ColumnNames[11],DbType.String,typeof(String),true,11,AutoIncrementOverrides[11].HasValue ? AutoIncrementOverrides[11].GetValueOrDefault() : false,(DbType?)null,4000,false,false,false,"Homepage",(object)null,(object)null,false,SequenceNameOverrides[11]), 
                new DbColumnConfiguration (ColumnNames[12],DbType.Decimal,typeof(Int16),false,12,AutoIncrementOverrides[12].HasValue ? AutoIncrementOverrides[12].GetValueOrDefault() : false,(DbType?)null,0,false,false,false,"Status",-999,999,false,SequenceNameOverrides[12]) 
            };
        }

        /// <summary>
        /// The list stays empty, so the table is configured with no relations of its own; the
        /// Products link appears only through GetChildRelations.
        /// </summary>
        private static IDbRelationConfiguration[] MapForeignKeys()
        {
            var relations = new List<IDbRelationConfiguration>();
            return relations.ToArray();
        }
    }
}
