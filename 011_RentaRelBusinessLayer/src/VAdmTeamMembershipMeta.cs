/*
 * Builds and holds the table metadata for VAdmTeamMembership: six columns (three Int32 identifiers
 * and three Boolean flags), no foreign keys and no child tables. The static constructor runs once
 * per process. It reads optional sequence and column name overrides and freezes them into one
 * shared column and table configuration that every instance passes to SealedDbTable. Instances
 * differ only in alias and in whether column aliases are prefixed. The same index 0 to 5 addresses
 * a column in every array here and in the Columns accessors below, and the entity's ToObjectArray
 * and FromObjectArray use that order too.
 */
using System; 
using System.Configuration;  
using System.Data; 
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Sealed metadata class that represents database table VAdmTeamMembership.
    /// </summary>
    [Serializable()]
    public sealed class VAdmTeamMembershipMeta : SealedDbTable
    {         
        /// <summary>
        /// Indexed by column position; a null entry means no sequence name was configured for that
        /// column.
        /// </summary>
        private static readonly string[] SequenceNameOverrides = new string[6];
        private static readonly bool?[] AutoIncrementOverrides = new bool?[6];
        private static readonly string[] ColumnNames = new string[6];
        private static readonly DbColumnConfiguration[] ImmutableColumnProperties;
        private static readonly DbTableConfiguration ImmutableTableProperties;
         
        /// <summary>
        /// The order of steps matters: both override arrays must be filled before the column
        /// configurations read them, and ImmutableColumnProperties must be assigned before
        /// CreateImmutableTableProperties, which passes it on; swapping the last two would hand the
        /// table a null column list.
        /// </summary>
        static VAdmTeamMembershipMeta()
        {
            // Read sequence overrides from .config file
            ReadSequenceOverrideFromConfig();
             
            // Read column name overrides from .config file
            ReadColumnNamesFromConfig();
              
            // Initialize fields      
            ImmutableColumnProperties = CreateImmutableColumnProperties();
            ImmutableTableProperties = CreateImmutableTableProperties(); 
        }

        private static void ReadSequenceOverrideFromConfig()
        {
             SequenceNameOverrides[0] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmTeamMembership.OrganizationId.SequenceName"];
             // A configured sequence name forces auto-increment on; without one the entry stays
             // null and the column falls back to false. For example, setting the TeamId key fills
             // index 2 with that name and makes AutoIncrementOverrides[2] true, while leaving it
             // unset keeps both entries null.
             AutoIncrementOverrides[0] = SequenceNameOverrides[0] == null ? (bool?)null : true;
             SequenceNameOverrides[1] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmTeamMembership.UserId.SequenceName"];
             AutoIncrementOverrides[1] = SequenceNameOverrides[1] == null ? (bool?)null : true;
             SequenceNameOverrides[2] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmTeamMembership.TeamId.SequenceName"];
             AutoIncrementOverrides[2] = SequenceNameOverrides[2] == null ? (bool?)null : true;
             SequenceNameOverrides[3] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmTeamMembership.IsTeamAdministrator.SequenceName"];
             AutoIncrementOverrides[3] = SequenceNameOverrides[3] == null ? (bool?)null : true;
             SequenceNameOverrides[4] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmTeamMembership.CanWrite.SequenceName"];
             AutoIncrementOverrides[4] = SequenceNameOverrides[4] == null ? (bool?)null : true;
             SequenceNameOverrides[5] = ConfigurationManager.AppSettings["RentaRel.BusinessLayer.VAdmTeamMembership.CanDelete.SequenceName"];
              AutoIncrementOverrides[5] = SequenceNameOverrides[5] == null ? (bool?)null : true;
        }
        
        private static void ReadColumnNamesFromConfig()
        {
            // A catalog override replaces the database column name, else the property name is
            // used. Only the database name changes; the property name literal in each column
            // configuration stays fixed, and the entity's property-name lookups rely on that.
            ColumnNames[0] = Catalog.GetColumnNameOverride("VAdmTeamMembership", "OrganizationId") ?? "OrganizationId";
            ColumnNames[1] = Catalog.GetColumnNameOverride("VAdmTeamMembership", "UserId") ?? "UserId";
            ColumnNames[2] = Catalog.GetColumnNameOverride("VAdmTeamMembership", "TeamId") ?? "TeamId";
            ColumnNames[3] = Catalog.GetColumnNameOverride("VAdmTeamMembership", "IsTeamAdministrator") ?? "IsTeamAdministrator";
            ColumnNames[4] = Catalog.GetColumnNameOverride("VAdmTeamMembership", "CanWrite") ?? "CanWrite";
            ColumnNames[5] = Catalog.GetColumnNameOverride("VAdmTeamMembership", "CanDelete") ?? "CanDelete";
        }
        
        private static DbColumnConfiguration[] CreateImmutableColumnProperties()
        {
            // The fifth argument repeats the array index, and the integer columns carry the full
            // Int32 range while the Boolean ones pass null bounds.
            DbColumnConfiguration[] columns = new DbColumnConfiguration[6] 
            {
                new DbColumnConfiguration(ColumnNames[0], System.Data.DbType.Int32, typeof(System.Int32), false, 0, AutoIncrementOverrides[0] ?? false, null, 0, false, false, false, "OrganizationId", int.MinValue, int.MaxValue, false, SequenceNameOverrides[0]),
                new DbColumnConfiguration(ColumnNames[1], System.Data.DbType.Int32, typeof(System.Int32), false, 1, AutoIncrementOverrides[1] ?? false, null, 0, false, false, false, "UserId", int.MinValue, int.MaxValue, false, SequenceNameOverrides[1]),
                new DbColumnConfiguration(ColumnNames[2], System.Data.DbType.Int32, typeof(System.Int32), false, 2, AutoIncrementOverrides[2] ?? false, null, 0, false, false, false, "TeamId", int.MinValue, int.MaxValue, false, SequenceNameOverrides[2]),
                new DbColumnConfiguration(ColumnNames[3], System.Data.DbType.Boolean, typeof(System.Boolean), false, 3, AutoIncrementOverrides[3] ?? false, null, 0, false, false, false, "IsTeamAdministrator", null, null, false, SequenceNameOverrides[3]),
                new DbColumnConfiguration(ColumnNames[4], System.Data.DbType.Boolean, typeof(System.Boolean), false, 4, AutoIncrementOverrides[4] ?? false, null, 0, false, false, false, "CanWrite", null, null, false, SequenceNameOverrides[4]),
                new DbColumnConfiguration(ColumnNames[5], System.Data.DbType.Boolean, typeof(System.Boolean), false, 5, AutoIncrementOverrides[5] ?? false, null, 0, false, false, false, "CanDelete", null, null, false, SequenceNameOverrides[5])
            };
            
            return columns;                
        }

        private static DbTableConfiguration CreateImmutableTableProperties()
        {
            // The table name can be overridden through the catalog, falling back to
            // VAdmTeamMembership when no override is found.
            return new DbTableConfiguration(Catalog.GetTableNameOverride("VAdmTeamMembership") ?? "VAdmTeamMembership" 
                , new Catalog() 
                , ImmutableColumnProperties
                , new Int32[] {  }
                , new string[] {  }
                , true
            );
        }
        
        /// <summary>
        /// Every constructor shares the static configuration; a null alias and a false prefix flag
        /// are the defaults.
        /// </summary>
        public VAdmTeamMembershipMeta()
            : base(ImmutableTableProperties, null, false)
        {
        }

        public VAdmTeamMembershipMeta(string alias)
            : base(ImmutableTableProperties, alias, false)
        {
        }

        public VAdmTeamMembershipMeta(bool setPrefixedColumnAliases)
            : base(ImmutableTableProperties, null, setPrefixedColumnAliases)
        {
        }
        
        public VAdmTeamMembershipMeta(string alias, bool setPrefixedColumnAliases)
            : base(ImmutableTableProperties, alias, setPrefixedColumnAliases)
        {
        }
        
        protected override DbRelation[] CreateForeignKeys()
        { 
            // No foreign keys are defined, which is why the entity's GetParent and SetParent throw
            // instead of resolving a parent.
            DbRelation[] relations = new DbRelation[] { };

            return relations;
        }
        
        /// <summary>
        /// Creates a reusable entity container for this table.
        /// </summary>
        public override IEntity NewEntity()
        {
            // Passing this instance keeps the new entity bound to this table's alias rather than
            // to a fresh default table.
            return new VAdmTeamMembershipEntity(this);
        }

        /// <summary>
        /// Creates a reusable IObjectReader for this table.
        /// </summary>
        public override IObjectReader NewEntityReader()
        {
            // The reader uses the strict factory, which unboxes each value directly, so a null or
            // DBNull value in any of the six positions makes the cast throw; NewPartialEntity is
            // the variant that maps those to null.
            return new EntityReader<VAdmTeamMembershipEntity>(VAdmTeamMembershipEntity.NewEntity);
        }
        
        /// <summary>
        /// Creates and returns an independent copy of this instance.
        /// </summary>
        public override IDbTable Clone(string cloneAlias)
        {
            // The copy shares the static configuration and only takes the new alias; prefixed
            // aliases are off unless the two-argument overload is used.
            return new VAdmTeamMembershipMeta(cloneAlias);
        }
        
        /// <summary>
        /// Clones this instance setting the flag determining whether all the column aliases should be unique.
        /// </summary>
        public override IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
        {
            return new VAdmTeamMembershipMeta(cloneAlias, setPrefixedAliases);
        }
 
        /// <summary>
        /// Gets the OrganizationId column.
        /// </summary>
        public IDbColumn OrganizationId
        { 
            get
            {
                // Positions match the order in CreateImmutableColumnProperties, so reordering that
                // array would silently remap every accessor.
                return Columns[0];
            }
        } 
        /// <summary>
        /// Gets the UserId column.
        /// </summary>
        public IDbColumn UserId
        { 
            get
            {
                return Columns[1];
            }
        } 
        /// <summary>
        /// Gets the TeamId column.
        /// </summary>
        public IDbColumn TeamId
        { 
            get
            {
                return Columns[2];
            }
        } 
        /// <summary>
        /// Gets the IsTeamAdministrator column.
        /// </summary>
        public IDbColumn IsTeamAdministrator
        { 
            get
            {
                return Columns[3];
            }
        } 
        /// <summary>
        /// Gets the CanWrite column.
        /// </summary>
        public IDbColumn CanWrite
        { 
            get
            {
                return Columns[4];
            }
        } 
        /// <summary>
        /// Gets the CanDelete column.
        /// </summary>
        public IDbColumn CanDelete
        { 
            get
            {
                return Columns[5];
            }
        }

        public override IDbTable[] GetChildTables()
        {        
            // A fresh empty array on each call, consistent with no relations pointing at this
            // table.
            return new IDbTable[] { };
        }

        public override DbRelation[] GetChildRelations()
        {        
            return new DbRelation[] { };
        }
    }
}
