namespace RentaRel.Core
{
    /// <summary>
    /// Metadata of a table or view: its names, columns, keys and relations to other tables.
    /// </summary>
    public interface IDbTable
    {
        /// <summary>The name of the table in the database.</summary>
        string TableName { get; }

        /// <summary>The alias of the table in rendered SQL. Equals the table name when no alias was given.</summary>
        string Alias { get; }

        /// <summary>The catalog (database) that holds the table.</summary>
        ICatalog Catalog { get; }

        /// <summary>Whether the object is a view rather than a table.</summary>
        bool IsView { get; }

        /// <summary>All columns of the table, in order of appearance.</summary>
        DbColumnCollection Columns { get; }

        /// <summary>The primary key columns, in key order.</summary>
        DbColumnCollection PrimaryKey { get; }

        /// <summary>Whether column aliases are prefixed with the table alias.</summary>
        bool ColumnAliasesArePrefixed { get; }

        /// <summary>The foreign keys in which this table is the child. Never null.</summary>
        DbRelation[] ForeignKeys { get; }

        /// <summary>The names of the entity properties that hold the parents, one for each foreign key, in the same order.</summary>
        string[] ParentEntityProperties { get; }

        /// <summary>Returns the parent property of the given foreign key, followed by ".PropertyName" of the parent column when one is given; null when the relation is not a foreign key of this table.</summary>
        string GetParentProperty(DbRelation fk, IDbColumn parentColumn);

        /// <summary>Returns the tables that reference this table.</summary>
        IDbTable[] GetChildTables();

        /// <summary>Returns the foreign keys that reference this table, in the order of <see cref="GetChildTables"/>.</summary>
        DbRelation[] GetChildRelations();

        /// <summary>Additional properties of the table, or null.</summary>
        IPropertyCollection<string> ExtendedProperties { get; }

        /// <summary>Creates a new entity of the table.</summary>
        IEntity NewEntity();

        /// <summary>Creates a reader that builds entities of the table from rows.</summary>
        IObjectReader NewEntityReader();

        /// <summary>Creates a copy of the table with another alias.</summary>
        IDbTable Clone(string cloneAlias);

        /// <summary>Creates a copy of the table with another alias, optionally prefixing column aliases with it.</summary>
        IDbTable Clone(string cloneAlias, bool setPrefixedAliases);
    }
}
