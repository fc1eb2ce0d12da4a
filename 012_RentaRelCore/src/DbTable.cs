/*
 * Holds the catalog metadata of one database table: its name, an alias that falls back to the
 * name, its columns and the names of its primary key fields. It also holds foreign key relations,
 * which a subclass loads on first use. The primary key column collection and the foreign keys are
 * cached in non-serialized fields. After deserialization both are rebuilt on the next access, from
 * the serialized key names and from InitForeignKeys. Parent entity property names are kept in an
 * array indexed in step with ForeignKeys, which lets GetParentProperty turn a relation into a
 * property path.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace RentaRel.Core
{
    /// <summary>
    /// Base class for tables in database catalog.
    /// </summary>
    [Serializable]
    public abstract class DbTable : IDbTable
    {
        private string tableName;
        private string alias; // if null, defaults to name
        private DbColumnCollection columns;
        /// <summary>
        /// Primary key column names, in key order; they are serialized and resolved into column
        /// objects only when PrimaryKey is first read.
        /// </summary>
        private string[] primaryKeyFields;

        private bool columnAliasesArePrefixed;
        /// <summary>
        /// Cache of the resolved key columns; not serialized, so it is null again after
        /// deserialization and rebuilt from primaryKeyFields.
        /// </summary>
        [NonSerialized]
        private DbColumnCollection pkNonSerialized;
        /// <summary>
        /// Filled only through the _ForeignKeys setter, normally from InitForeignKeys; null after
        /// deserialization until the next access reloads it.
        /// </summary>
        [NonSerialized]
        private DbRelation[] foreignKeys;

        #region Abstract members

        public abstract ICatalog Catalog { get; }

        public abstract IEntity NewEntity();

        public abstract IObjectReader NewEntityReader();

        public abstract IDbTable Clone(string cloneAlias);

        #endregion

        /// <summary>
        /// Indexed in parallel with ForeignKeys; starts empty and SetParentEntityProperties
        /// replaces null with an empty array, so this is never null.
        /// </summary>
        private string[] parentEntityProperties = new string[0];

        protected DbTable(string name, string alias, DbColumnCollection columns, string[] primaryKey, bool setPrefixedColumnAliases)
        {
            this.Init(name, alias, columns, primaryKey, setPrefixedColumnAliases);
        }

        /// <summary>
        /// Every column passed in gets its Table set to this instance, so a column collection
        /// handed to two tables ends up pointing at whichever was built last.
        /// </summary>
        private void Init(string name, string alias, DbColumnCollection columns, string[] primaryKey, bool setPrefixedColumnAliases)
        {
            this.tableName = name;
            if (alias != null)
                this.alias = alias;
            else
                this.alias = name;
            this.columns = columns;
            foreach (IDbColumn col in this.columns)
            {
                col.Table = this;
            }
            this.columnAliasesArePrefixed = setPrefixedColumnAliases;
            this.primaryKeyFields = primaryKey;
        }

        public string TableName
        {
            get { return this.tableName; }
        }

        public string Alias
        {
            get { return this.alias; }
        }


        public DbColumnCollection Columns { get { return this.columns; } }

        public DbColumnCollection PrimaryKey
        {
            get
            {
                // Columns are looked up by name in the order of primaryKeyFields, so the
                // collection keeps the declared key order.
                if (this.pkNonSerialized == null)
                {
                    this.pkNonSerialized = new DbColumnCollection();
                    foreach (string pk_col in this.primaryKeyFields)
                        this.pkNonSerialized.Add(this.columns.GetByColumnName(pk_col));
                }
                return this.pkNonSerialized;
            }
        }

        public bool ColumnAliasesArePrefixed
        {
            get { return this.columnAliasesArePrefixed; }
        }

        public DbRelation[] ForeignKeys { get
        {
            // Returns an empty array rather than null when InitForeignKeys assigned nothing, so
            // callers can loop over the result without a check.
            if (this._ForeignKeys == null)
                return new DbRelation[0];
            else
                return this._ForeignKeys;
        } }

        public virtual IPropertyCollection<string> ExtendedProperties { get { return null; } }

        public bool IsView { get { return false; } }

        /// <summary>
        /// Delegates to the abstract Clone, then sets the prefixed-alias flag on the copy only;
        /// passing false leaves the flag as the subclass's Clone produced it.
        /// </summary>
        public virtual IDbTable Clone(string cloneAlias, bool setPrefixedAliases)
        {
            DbTable cloned = (DbTable)this.Clone(cloneAlias);
            if (setPrefixedAliases)
                 cloned.SetPrefixedAliases();
            return cloned;
        }

        private void SetPrefixedAliases()
        {
            this.columnAliasesArePrefixed = true;
        }

        public virtual IDbTable[] GetChildTables()
        {
            throw new NotImplementedException(Messages.DbTable_GetChildTablesNotImplemented);
        }

        public virtual DbRelation[] GetChildRelations()
        {
            throw new NotImplementedException(Messages.DbTable_GetChildRelationsNotImplemented);
        }

        #region Methods that allow importing of structure

        /// <summary>
        /// The getter calls InitForeignKeys while the field is null, and that method is expected to
        /// store its result through this setter. If it stores nothing, every access calls it again.
        /// </summary>
        protected DbRelation[] _ForeignKeys
        {
            get
            {
                if (this.foreignKeys == null)
                    this.InitForeignKeys();
                return this.foreignKeys;
            }
            set
            {
                this.foreignKeys = value;
            }
        }
        protected abstract void InitForeignKeys();

        /// <summary>
        /// A null argument is stored as an empty array so that ParentEntityProperties stays
        /// non-null.
        /// </summary>
        protected void SetParentEntityProperties(string[] propertyNames)
        {
            this.parentEntityProperties = (propertyNames != null) ? propertyNames : new string[0];
        }

        #endregion

        #region Access to relations and fields

        public string[] ParentEntityProperties
        {
            get { return this.parentEntityProperties; }
        }

        /// <summary>
        /// Example: with ParentEntityProperties ["Parent"] and a column whose PropertyName is "Id",
        /// index 0 yields "Parent.Id"; with a null column it yields "Parent". An index past the
        /// array end throws IndexOutOfRangeException.
        /// </summary>
        protected string GetParentProperty(int parentIndex, IDbColumn parentColumn)
        {
            string propName = this.ParentEntityProperties[parentIndex];
            if (parentColumn != null)
                propName = propName + "." + parentColumn.PropertyName;
            return propName;
        }

        /// <summary>
        /// Returns null when the relation matches none of this table's foreign keys.
        /// </summary>
        public string GetParentProperty(DbRelation fk, IDbColumn parentColumn)
        {
            int fkIndex = this.IndexOfRelation(fk);
            string result = (fkIndex >= 0) ? GetParentProperty(fkIndex, parentColumn) : null;
            return result;
        }
        /// <summary>
        /// Matches on foreign key fields through HasEqualForeignKeyFieldsAs rather than by
        /// reference, and returns the first matching position.
        /// </summary>
        private int IndexOfRelation(DbRelation rel)
        {
            for (int i = 0; i < this.ForeignKeys.Length; i++)
            {
                if (rel.HasEqualForeignKeyFieldsAs(this.ForeignKeys[i]))
                    return i;
            }
            return -1;
        }

        #endregion
    }
}
