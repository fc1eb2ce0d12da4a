using System;

namespace RentaRel.Core
{
    /// <summary>
    /// Base class of generated table classes: a table built from an immutable <see cref="DbTableConfiguration"/>
    /// that all instances and clones of the class share. Each instance has its own alias and column objects.
    /// </summary>
    /// <remarks>
    /// The catalog is reachable only through <see cref="IDbTable"/>: generated classes call a static class named
    /// Catalog in their static members, and an inherited Catalog property would hide it.
    /// </remarks>
    [Serializable]
    public abstract class SealedDbTable : IDbTable
    {
        private readonly DbTableConfiguration configuration;
        private readonly string alias;
        private bool columnAliasesArePrefixed;
        private readonly DbColumnCollection columns;
        [NonSerialized]
        private DbColumnCollection primaryKey;
        [NonSerialized]
        private DbRelation[] foreignKeys;

        /// <summary>
        /// Initializes a table.
        /// </summary>
        /// <param name="configuration">The shared table description.</param>
        /// <param name="alias">The table alias; null for the table name.</param>
        /// <param name="setPrefixedColumnAliases">Whether column aliases are prefixed with the table alias.</param>
        protected SealedDbTable(DbTableConfiguration configuration, string alias, bool setPrefixedColumnAliases)
        {
            if (configuration == null)
                throw new ArgumentNullException("configuration");

            this.configuration = configuration;
            this.alias = alias ?? configuration.TableName;
            this.columnAliasesArePrefixed = setPrefixedColumnAliases;
            this.columns = configuration.CreateColumns();
            foreach (IDbColumn column in this.columns)
                column.Table = this;
            this.columns.MakeReadOnly();
        }

        #region Abstract members

        public abstract IEntity NewEntity();

        public abstract IObjectReader NewEntityReader();

        public abstract IDbTable Clone(string cloneAlias);

        #endregion

        /// <summary>
        /// Clones through <see cref="Clone(string)"/> and sets whether the clone prefixes its column aliases.
        /// </summary>
        public virtual IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
        {
            SealedDbTable clone = (SealedDbTable)Clone(cloneAlias);
            clone.columnAliasesArePrefixed = setPrefixedAliases;
            return clone;
        }

        public string TableName
        {
            get { return this.configuration.TableName; }
        }

        public string Alias
        {
            get { return this.alias; }
        }

        ICatalog IDbTable.Catalog
        {
            get { return this.configuration.Catalog; }
        }

        public bool IsView
        {
            get { return this.configuration.IsView; }
        }

        public IPropertyCollection<string> ExtendedProperties
        {
            get { return this.configuration.ExtendedProperties; }
        }

        public DbColumnCollection Columns
        {
            get { return this.columns; }
        }

        /// <summary>
        /// Built on first access and not serialized; rebuilt from the configuration after deserialization.
        /// </summary>
        public DbColumnCollection PrimaryKey
        {
            get
            {
                if (this.primaryKey == null)
                {
                    DbColumnCollection pk = new DbColumnCollection();
                    foreach (int index in this.configuration.PrimaryKey)
                        pk.Add(this.columns[index]);
                    pk.MakeReadOnly();
                    this.primaryKey = pk;
                }
                return this.primaryKey;
            }
        }

        public bool ColumnAliasesArePrefixed
        {
            get { return this.columnAliasesArePrefixed; }
        }

        /// <summary>
        /// Created on first access by <see cref="CreateForeignKeys"/> and not serialized. Never null.
        /// </summary>
        public DbRelation[] ForeignKeys
        {
            get
            {
                if (this.foreignKeys == null)
                    this.foreignKeys = CreateForeignKeys() ?? new DbRelation[0];
                return this.foreignKeys;
            }
        }

        /// <summary>
        /// Creates the foreign keys in which this table is the child, from the configured relations.
        /// </summary>
        protected virtual DbRelation[] CreateForeignKeys()
        {
            IDbRelationConfiguration[] relations = this.configuration.Relations;
            DbRelation[] result = new DbRelation[relations.Length];
            for (int i = 0; i < relations.Length; i++)
                result[i] = relations[i].CreateRelation(this);
            return result;
        }

        public string[] ParentEntityProperties
        {
            get { return this.configuration.ParentEntityProperties ?? new string[0]; }
        }

        /// <summary>
        /// The index is into ParentEntityProperties. With a column, the result has the form "Parent.Property".
        /// </summary>
        protected string GetParentProperty(int parentIndex, IDbColumn parentColumn)
        {
            string propName = this.ParentEntityProperties[parentIndex];
            if (parentColumn != null)
                propName = propName + "." + parentColumn.PropertyName;
            return propName;
        }

        /// <summary>
        /// Returns null when the relation is not among this table's foreign keys.
        /// </summary>
        public string GetParentProperty(DbRelation fk, IDbColumn parentColumn)
        {
            DbRelation[] fks = this.ForeignKeys;
            for (int i = 0; i < fks.Length; i++)
            {
                if (fk.HasEqualForeignKeyFieldsAs(fks[i]))
                    return GetParentProperty(i, parentColumn);
            }
            return null;
        }

        public virtual IDbTable[] GetChildTables()
        {
            throw new NotSupportedException(Messages.SealedDbTable_GetChildTablesNotImplemented);
        }

        public virtual DbRelation[] GetChildRelations()
        {
            throw new NotSupportedException(Messages.SealedDbTable_GetChildRelationsNotImplemented);
        }
    }
}
