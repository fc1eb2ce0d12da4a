using System;

namespace RentaRel.Core
{
    /// <summary>
    /// A foreign key: the child table's columns that reference the parent table's primary key.
    /// </summary>
    [Serializable]
    public sealed class DbRelation
    {
        private readonly IDbTable parent;
        private readonly IDbColumn[] parentPrimaryKey;
        private readonly IDbTable child;
        private readonly IDbColumn[] childForeignKey;

        /// <summary>
        /// Initializes a relation over a single column.
        /// </summary>
        public DbRelation(IDbTable parent, IDbColumn parentPrimaryKey, IDbTable child, IDbColumn childForeignKey)
            : this(parent, (parentPrimaryKey != null) ? new IDbColumn[] { parentPrimaryKey } : null,
                   child, (childForeignKey != null) ? new IDbColumn[] { childForeignKey } : null, null)
        {
        }

        /// <summary>
        /// Initializes a relation. The key columns are matched by position and must have equal types.
        /// </summary>
        /// <param name="parent">The parent table.</param>
        /// <param name="parentPrimaryKey">The parent's primary key columns.</param>
        /// <param name="child">The child table.</param>
        /// <param name="childForeignKey">The child's foreign key columns, in the order of the primary key.</param>
        /// <param name="propertyName">The name of the child's parent property. The relation does not keep it: the child table holds it.</param>
        public DbRelation(IDbTable parent, IDbColumn[] parentPrimaryKey, IDbTable child, IDbColumn[] childForeignKey, string propertyName)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");
            if (child == null)
                throw new ArgumentNullException("child");
            if (parentPrimaryKey == null || Array.IndexOf(parentPrimaryKey, null) >= 0)
                throw new ArgumentNullException("parentPrimaryKey", Messages.DbRelation_ParentPkMayNotBeNull);
            if (childForeignKey == null || Array.IndexOf(childForeignKey, null) >= 0)
                throw new ArgumentNullException("childForeignKey", Messages.DbRelation_ChildFkMayNotBeNull);
            if (parentPrimaryKey.Length != childForeignKey.Length)
                throw new ArgumentException(Messages.DbRelation_ParentAndChildKeysMustHaveEqualLen);
            for (int i = 0; i < parentPrimaryKey.Length; i++)
            {
                Type parentType = UnderlyingType(parentPrimaryKey[i].DataType);
                Type childType = UnderlyingType(childForeignKey[i].DataType);
                if (parentType != childType)
                    throw new ArgumentException(string.Format(Messages.DbRelation_FieldTypesDontMatchXIsNotEqualToY, parentType, childType));
            }

            this.parent = parent;
            this.parentPrimaryKey = parentPrimaryKey;
            this.child = child;
            this.childForeignKey = childForeignKey;
        }

        private static Type UnderlyingType(Type type)
        {
            return (type != null) ? (Nullable.GetUnderlyingType(type) ?? type) : null;
        }

        public IDbTable Parent
        {
            get { return this.parent; }
        }

        public IDbTable Child
        {
            get { return this.child; }
        }

        public IDbColumn[] ParentPrimaryKey
        {
            get { return this.parentPrimaryKey; }
        }

        public IDbColumn[] ChildForeignKey
        {
            get { return this.childForeignKey; }
        }

        /// <summary>
        /// Whether both relations connect the same tables through the same columns; aliases are not compared.
        /// </summary>
        public bool HasEqualForeignKeyFieldsAs(DbRelation otherRelation)
        {
            if (otherRelation == null
                || this.parent.TableName != otherRelation.parent.TableName
                || this.child.TableName != otherRelation.child.TableName
                || this.childForeignKey.Length != otherRelation.childForeignKey.Length)
                return false;

            for (int i = 0; i < this.childForeignKey.Length; i++)
            {
                if (this.childForeignKey[i].ColumnName != otherRelation.childForeignKey[i].ColumnName
                    || this.parentPrimaryKey[i].ColumnName != otherRelation.parentPrimaryKey[i].ColumnName)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Creates the same relation between clones of the child and the parent table.
        /// </summary>
        /// <param name="childAlias">The alias of the child clone; null for the table name.</param>
        /// <param name="setPrefixedChildAliases">Whether the child clone prefixes its column aliases.</param>
        /// <param name="parentAlias">The alias of the parent clone; null for the table name.</param>
        /// <param name="setPrefixedParentAliases">Whether the parent clone prefixes its column aliases.</param>
        public DbRelation Clone(string childAlias, bool setPrefixedChildAliases, string parentAlias, bool setPrefixedParentAliases)
        {
            IDbTable clonedParent = this.parent.Clone(parentAlias, setPrefixedParentAliases);
            IDbTable clonedChild = this.child.Clone(childAlias, setPrefixedChildAliases);
            return new DbRelation(clonedParent, ColumnsOf(clonedParent, this.parentPrimaryKey),
                clonedChild, ColumnsOf(clonedChild, this.childForeignKey), null);
        }

        private static IDbColumn[] ColumnsOf(IDbTable table, IDbColumn[] columns)
        {
            IDbColumn[] result = new IDbColumn[columns.Length];
            for (int i = 0; i < columns.Length; i++)
                result[i] = table.Columns.GetByColumnName(columns[i].ColumnName);
            return result;
        }
    }
}
