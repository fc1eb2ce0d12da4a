using System;

namespace RentaRel.Core
{
    /// <summary>
    /// The description of a foreign key by the parent and child table classes and their column names.
    /// Nothing is instantiated until the relation is created, so a table class may reference itself.
    /// </summary>
    /// <typeparam name="TParent">The parent table class.</typeparam>
    /// <typeparam name="TChild">The child table class.</typeparam>
    [Serializable]
    public sealed class DbRelationConfiguration<TParent, TChild> : IDbRelationConfiguration
        where TParent : IDbTable, new()
        where TChild : IDbTable
    {
        private readonly string[] parentColumnNames;
        private readonly string[] childColumnNames;

        /// <summary>
        /// Initializes a foreign key description.
        /// </summary>
        /// <param name="parentColumnNames">The parent's primary key column names.</param>
        /// <param name="childColumnNames">The child's foreign key column names, in the same order.</param>
        public DbRelationConfiguration(string[] parentColumnNames, string[] childColumnNames)
        {
            this.parentColumnNames = parentColumnNames;
            this.childColumnNames = childColumnNames;
        }

        public DbRelation CreateRelation(IDbTable child)
        {
            IDbTable parent = new TParent();
            return new DbRelation(parent, GetColumns(parent, this.parentColumnNames), child, GetColumns(child, this.childColumnNames), null);
        }

        /// <summary>
        /// An unknown column name gives a null column, which the relation rejects.
        /// </summary>
        private static IDbColumn[] GetColumns(IDbTable table, string[] columnNames)
        {
            if (columnNames == null)
                return null;
            IDbColumn[] columns = new IDbColumn[columnNames.Length];
            for (int i = 0; i < columns.Length; i++)
                columns[i] = table.Columns.GetByColumnName(columnNames[i]);
            return columns;
        }
    }
}
