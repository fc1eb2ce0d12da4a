using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using RentaRel.BusinessLayer;
using RentaRel.Core;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator.EntityComponents
{
    /// <summary>
    /// Provides commonly used matching criteria when generating entity fields.
    /// </summary>
    public static class FieldCriteria
    {
        #region Methods

        /// <summary>
        /// Adapts a regex pattern into a predicate over template components, so IsMatch can hand
        /// back an instance method as a Predicate.
        /// </summary>
        private class FieldRegexCriteria
        {
            #region Fields (1)

            private Regex rex;
            #endregion Fields

            #region Constructors (1)

            public FieldRegexCriteria(string regexPattern)
            {
                // Compiled once per criteria object and reused on every call; an invalid pattern
                // throws here, when the criteria is built, not when it is first used.
                rex = new Regex(regexPattern);
            }

            #endregion Constructors

            #region Methods (1)

            public bool IsMatch(ITemplateInputComponent fieldComponent)
            {
                IDbColumn field = fieldComponent.Instance as IDbColumn;
                // Matches the generated property name, not the database column name, and a
                // component that is not a column never matches.
                return field != null && rex.IsMatch(field.PropertyName);
            }

            #endregion Methods
        }

        /// <summary>
        /// Tests if database column is part of the primary key.
        /// </summary>
        public static bool IsPk(ITemplateInputComponent fieldComponent)
        {
            IDbColumn field = fieldComponent.Instance as IDbColumn;
            return field != null && field.IsPrimaryKeyPart;
        }

        /// <summary>
        /// Tests if database column is NOT part of the primary key.
        /// </summary>
        public static bool IsNotPk(ITemplateInputComponent fieldComponent)
        {
            return !IsPk(fieldComponent);
        }

        /// <summary>
        /// Tests if database column is part of the primary key and it is an automatically generated primary key (integer or guid).
        /// </summary>
        public static bool IsSurrogatePk(ITemplateInputComponent fieldComponent)
        {
            // Unlike the other criteria this is a direct cast, so a component that is not a column
            // throws InvalidCastException instead of returning false.
            IDbColumn field = (IDbColumn)fieldComponent.Instance;
            bool isPrimaryKeySurrogate = field.IsPrimaryKeyPart && (TypeUtil.IsInteger(field.DataType) || TypeUtil.IsGuid(field.DataType));
            // A composite key never counts as surrogate, even when every part is an integer or
            // guid; for example, a two-column integer key gives false.
            bool result = isPrimaryKeySurrogate && field.Table.PrimaryKey.Count == 1;
            return result;
        }

        /// <summary>
        /// Tests if database column is NOT an automatically generated primary key (integer or guid).
        /// </summary>
        public static bool IsNotSurrogatePk(ITemplateInputComponent fieldComponent)
        {
            // Also true for every column that is not in the primary key.
            return !IsSurrogatePk(fieldComponent);
        }

        /// <summary>
        /// Tests if database column is part of the foreign key.
        /// </summary>
        public static bool IsFk(ITemplateInputComponent fieldComponent)
        {
            IDbColumn field = fieldComponent.Instance as IDbColumn;
            return field != null && field.IsForeignKeyPart;
        }

        /// <summary>
        /// Tests if database column is NOT part of the foreign key.
        /// </summary>
        public static bool IsNotFk(ITemplateInputComponent fieldComponent)
        {
            // Also true when the component is not a column, since IsFk returns false then.
            return !IsFk(fieldComponent);
        }

        /// <summary>
        /// Tests if database column is part of the primary or foreign key.
        /// </summary>
        public static bool IsKey(ITemplateInputComponent fieldComponent)
        {
            return IsPk(fieldComponent) || IsFk(fieldComponent);
        }

        /// <summary>
        /// Tests if database column is NOT part of the primary or foreign key.
        /// </summary>
        public static bool IsNotKey(ITemplateInputComponent fieldComponent)
        {
            // True only for columns in neither the primary nor a foreign key, and for components
            // that are not columns.
            return !IsKey(fieldComponent);
        }

        /// <summary>
        /// Criteria which describes if a database column is of a textual nature.
        /// </summary>
        public static bool IsText(ITemplateInputComponent fieldComponent)
        {
            IDbColumn field = fieldComponent.Instance as IDbColumn;
            return field != null && TypeUtil.IsText(field.DataType);
        }

        /// <summary>
        /// Criteria which describes if a database column is NOT of a textual nature.
        /// </summary>
        public static bool IsNotText(ITemplateInputComponent fieldComponent)
        {
            return !IsText(fieldComponent);
        }

        /// <summary>
        /// Criteria which describes if a database column is numeral in nature.
        /// </summary>
        public static bool IsNumber(ITemplateInputComponent fieldComponent)
        {
            IDbColumn field = fieldComponent.Instance as IDbColumn;
            return field != null && TypeUtil.IsNumber(field.DataType);
        }

        /// <summary>
        /// Criteria which describes if a database column is NOT numeral in nature.
        /// </summary>
        public static bool IsNotNumber(ITemplateInputComponent fieldComponent)
        {
            return !IsNumber(fieldComponent);
        }

        /// <summary>
        /// Criteria which describes if a database column describes a date.
        /// </summary>
        public static bool IsDate(ITemplateInputComponent fieldComponent)
        {
            IDbColumn field = fieldComponent.Instance as IDbColumn;
            return field != null && TypeUtil.IsDate(field.DataType);
        }

        /// <summary>
        /// Criteria which describes if a database column does NOT describe a date.
        /// </summary>
        public static bool IsNotDate(ITemplateInputComponent fieldComponent)
        {
            return !IsDate(fieldComponent);
        }

        /// <summary>
        /// Criteria which describes if a database column name matches the provided regular expression.
        /// </summary>
        public static Predicate<ITemplateInputComponent> IsMatch(string regexPattern)
        {
            return new FieldRegexCriteria(regexPattern).IsMatch;
        }

        /// <summary>
        /// Criteria which describes if a database column is part of the FK to root entity.
        /// Such columns will not be declared as fields or transfer their values to and from the
        /// database since they are already transferred through the Parent property.
        /// </summary>
        public static bool IsFkToRoot(ITemplateInputComponent fieldComponent)
        {
            IDbColumn field = fieldComponent.Instance as IDbColumn;
            // If the component is not a column, field is null and this line throws a
            // NullReferenceException.
            if (!field.IsForeignKeyPart)
                return false;

            IEntity root = fieldComponent.Root.Instance as IEntity;
            if (root == null)
                return false;

            // A relation is chosen by its first child column only, so for a composite foreign key
            // only the column in position 0 is recognised.
            var list = ArrayUtil.FindAll<List<DbRelation>, DbRelation>(
                field.Table.ForeignKeys, 
                rel => rel.ChildForeignKey[0].ColumnName == field.ColumnName
                );

            if (list.Count == 0)
                return false;

            // Only the first matching relation is checked, and it is compared by table name alone.
            if (list[0].Parent.TableName == root.Table.TableName)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Criteria which describes if a database column is NOT part of the FK to root entity.
        /// Such columns will not be declared as fields or transfer their values to and from the
        /// database since they are already transferred through the Parent property.
        /// </summary>
        public static bool IsNotFkToRoot(ITemplateInputComponent fieldComponent)
        {
            // Mirrors IsFkToRoot step for step; the two must be kept in step so that each stays
            // the exact negation of the other.
            IDbColumn field = fieldComponent.Instance as IDbColumn;
            if (!field.IsForeignKeyPart)
                return true;

            IEntity root = fieldComponent.Root.Instance as IEntity;
            if (root == null)
                return true;

            var list = ArrayUtil.FindAll<List<DbRelation>, DbRelation>(
                field.Table.ForeignKeys,
                rel => rel.ChildForeignKey[0].ColumnName == field.ColumnName
                );

            if (list.Count == 0)
                return true;

            if (list[0].Parent.TableName == root.Table.TableName)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Criteria which describes if a database column is boolean in nature.
        /// </summary>
        public static bool IsBool(ITemplateInputComponent fieldComponent)
        {
            IDbColumn field = fieldComponent.Instance as IDbColumn;
            if (field == null)
                return false;

            // A byte column counts as a flag only when its property name starts with "Is"
            // (ordinal, case-sensitive); for example, IsActive as a byte is a bool, Status as a
            // byte is not.
            bool result = field.DataType == typeof(bool) || (field.DataType == typeof(byte) && field.PropertyName.StartsWith("Is", StringComparison.InvariantCulture));
            return result;
        }

        /// <summary>
        /// Criteria which describes if a database column is NOT boolean in nature.
        /// </summary>
        public static bool IsNotBool(ITemplateInputComponent fieldComponent)
        {
            return !IsBool(fieldComponent);
        }

        #endregion Methods
    }
}
