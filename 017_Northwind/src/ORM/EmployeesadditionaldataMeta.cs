/*
 * Describes the EMPLOYEESADDITIONALDATA table for the ORM: Employeeid as primary key and foreign
 * key to Employees, plus a nullable Xmldata string. The static constructor reads table, column and
 * sequence overrides from configuration. It then builds one shared immutable table configuration
 * and, after that, the shared Instance. Every constructor and Clone hands that configuration to
 * the base class with an optional alias. Typed properties expose columns and the foreign key by
 * index, so their positions must stay in step with the mapping arrays.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using RentaRel;
using RentaRel.Core;
using RentaRel.BusinessLayer;

namespace Northwind.ORM
{
    [Serializable]
    public sealed class EmployeesadditionaldataMeta : SealedDbTable
    {
        public static readonly EmployeesadditionaldataMeta Instance;

        static readonly string[] SequenceNameOverrides = new string[2];
        static readonly bool?[] AutoIncrementOverrides = new bool?[2];
        static readonly string[] ColumnNames = new string[2];

        static EmployeesadditionaldataMeta()
        {
            // Order matters here. MapColumns reads the override and name arrays, so both reads
            // come first, and Instance is created last because its constructor passes
            // immutableTableProperties to the base. The arrays themselves come from field
            // initializers, which run before this body.
            ReadSequenceOverrideFromConfig();
            ReadColumnNamesFromConfig();
            immutableTableProperties = MapTable();
            Instance = new EmployeesadditionaldataMeta();
        }

        static void ReadSequenceOverrideFromConfig()
        {
            SequenceNameOverrides[0] = ConfigurationManager.AppSettings["Northwind.EMPLOYEESADDITIONALDATA.EMPLOYEEID.SequenceName"];//db sequence name
            // A configured sequence name forces auto-increment to true; without one the value
            // stays null and MapColumns turns it into false.
            AutoIncrementOverrides[0] = (SequenceNameOverrides[0] != null) ? (bool?)true : null;
            SequenceNameOverrides[1] = ConfigurationManager.AppSettings["Northwind.EMPLOYEESADDITIONALDATA.XMLDATA.SequenceName"];//db sequence name
            AutoIncrementOverrides[1] = (SequenceNameOverrides[1] != null) ? (bool?)true : null;
        }

        static void ReadColumnNamesFromConfig()
        {
            // The key checked here is Northwind.EMPLOYEESADDITIONALDATA.EMPLOYEEID.ColumnName;
            // without it the default name EMPLOYEEID is used.
            ColumnNames[0] = Northwind.ORM.Catalog.GetColumnNameOverride("EMPLOYEESADDITIONALDATA", "EMPLOYEEID") ?? "EMPLOYEEID";
            ColumnNames[1] = Northwind.ORM.Catalog.GetColumnNameOverride("EMPLOYEESADDITIONALDATA", "XMLDATA") ?? "XMLDATA";
        }

        static DbTableConfiguration MapTable()
        {
            DbColumnConfiguration[] columns = MapColumns();
            IDbRelationConfiguration[] foreignKeys = MapForeignKeys();
            string tableName = Northwind.ORM.Catalog.GetTableNameOverride("EMPLOYEESADDITIONALDATA") ?? "EMPLOYEESADDITIONALDATA";
            // The key index array holds 0, Employeeid's position, and the single relation name
            // EmployeesParent pairs with the one relation built by MapForeignKeys.
            return new DbTableConfiguration(tableName, new Catalog(), columns, new[] { 0 }, new[] { "EmployeesParent" }, foreignKeys, false, null);
        }

        static DbColumnConfiguration[] MapColumns()
        {
            // Array order must match each ordinal and the indexes used by the Employeeid and
            // Xmldata properties. Employeeid is stored as Decimal but exposed as int within
            // -999999999 to 999999999; Xmldata is a nullable ANSI string of length 4000.
            DbColumnConfiguration[] columns = new DbColumnConfiguration[] 
        { 
            /*Employeeid*/ new DbColumnConfiguration(
                /*name*/ ColumnNames[0],
                /*dbType*/ System.Data.DbType.Decimal,
                /*propType*/ typeof(int),
                /*isNullable*/ false,
                /*ordinal*/ 0,                
                /*autoInc*/ AutoIncrementOverrides[0] ?? false,
                /*Default Value*/ null,
                /*length*/ 0,
                /*isPk*/ true,
                /*isFk*/ true,
                /*isUnique*/ false,
                /*Property Name*/ "Employeeid",
                /*Minimum*/ -999999999,
                /*Maximum*/ 999999999,
                false,
                SequenceNameOverrides[0]),//db sequence name
            /*Xmldata*/ new DbColumnConfiguration(
                /*name*/ ColumnNames[1],
                /*dbType*/ System.Data.DbType.AnsiString,
                /*propType*/ typeof(string),
                /*isNullable*/ true,
                /*ordinal*/ 1,                
                /*autoInc*/ AutoIncrementOverrides[1] ?? false,
                /*Default Value*/ null,
                /*length*/ 4000,
                /*isPk*/ false,
                /*isFk*/ false,
                /*isUnique*/ false,
                /*Property Name*/ "Xmldata",
                /*Minimum*/ null,
                /*Maximum*/ null,
                false,
                SequenceNameOverrides[1]),//db sequence name
        };
            return columns;
        }

        static IDbRelationConfiguration[] MapForeignKeys()
        {
            List<IDbRelationConfiguration> foreignKeyDefinitions = new List<IDbRelationConfiguration>();
            // Links parent EMPLOYEES.EMPLOYEEID to child EMPLOYEEID, with both names going through
            // the same column overrides as the tables themselves. As the first entry, it is the
            // relation that FK_Employeeid and GetEmployeesParentProperty reach with index 0.
            foreignKeyDefinitions.Add(new DbRelationConfiguration<EmployeesMeta, EmployeesadditionaldataMeta>(
                new[] { Northwind.ORM.Catalog.GetColumnNameOverride("EMPLOYEES", "EMPLOYEEID") ?? "EMPLOYEEID" },
                new[] { Northwind.ORM.Catalog.GetColumnNameOverride("EMPLOYEESADDITIONALDATA", "EMPLOYEEID") ?? "EMPLOYEEID" }));
            return foreignKeyDefinitions.ToArray();
        }

        /// <summary>
        /// Alias and the prefixed-column flag only vary the instance; the column and key layout
        /// always comes from the shared configuration.
        /// </summary>
        public EmployeesadditionaldataMeta() : base(EmployeesadditionaldataMeta.immutableTableProperties, null, false) { }
        public EmployeesadditionaldataMeta(string alias) : base(EmployeesadditionaldataMeta.immutableTableProperties, alias, false) { }
        public EmployeesadditionaldataMeta(bool setPrefixedColumnAliases) : base(EmployeesadditionaldataMeta.immutableTableProperties, null, setPrefixedColumnAliases) { }
        public EmployeesadditionaldataMeta(string alias, bool setPrefixedColumnAliases) : base(EmployeesadditionaldataMeta.immutableTableProperties, alias, setPrefixedColumnAliases) { }

        static readonly DbTableConfiguration immutableTableProperties;
        
        override public IEntity NewEntity()
        {
            return new EmployeesadditionaldataEntity(this);
        }

        override public IObjectReader NewEntityReader()
        {
            return new EntityReader<EmployeesadditionaldataEntity>();
        }

        override public IDbTable Clone(string cloneAlias)
        {
            return new EmployeesadditionaldataMeta(cloneAlias);
        }

        override public IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
        {
            return new EmployeesadditionaldataMeta(cloneAlias, setPrefixedAliases);
        }

        public IDbColumn Employeeid { get { return this.Columns[0]; } }
        public IDbColumn Xmldata { get { return this.Columns[1]; } }

        public DbRelation FK_Employeeid { get { return (DbRelation)ForeignKeys[0]; } }

        /// <summary>
        /// Index 0 is the Employees relation, the only one in the foreign key list.
        /// </summary>
        public string GetEmployeesParentProperty(IDbColumn parentColumn)
        {
            return base.GetParentProperty(0, parentColumn);
        }

        /// <summary>
        /// No table is mapped as a child of this one, so both child lookups return empty arrays.
        /// </summary>
        public override IDbTable[] GetChildTables()
        {
            return new IDbTable[0];
        }

        public override DbRelation[] GetChildRelations()
        {
            return new DbRelation[0];
        }
    }
}
