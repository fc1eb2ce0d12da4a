/*
 * Builds the name of the member through which a child class refers to its parent row, from a
 * foreign key and the options given to the constructor. RenderParentMember builds the name in one
 * StringBuilder in a fixed order. First comes the configured prefix, then the parent table name
 * with any matching prefix removed and passed through the naming convention's class-name rule.
 * After that come the suffix passed in, the delimiter and, optionally, the child key columns as
 * public member names. Last, the first letter is cased to suit the requested kind of member.
 */
using System;
using System.Text;

namespace RentaRel.Generator
{
    /// <summary>
    /// Default implementation of the foreign key code renderer.
    /// </summary>
    public sealed class FkCodeRenderer : IForeignKeyCodeRenderer
    {
        /// <summary>
        /// Options are set once in the constructor and are only read afterwards, so one instance
        /// can name members for many foreign keys.
        /// </summary>
        private string prefix;
        private bool renderTableName;
        private string tableSuffix;
        private string delimiter;
        private bool appendChildFields;
        private string[] tablePrefixesToBeRemoved;

        /// <summary>
        /// Initializes a new instance of the FkCodeRenderer.
        /// </summary>
        public FkCodeRenderer(string prefix, bool renderTableName, string tableSuffix, string delimiter, bool appendChildFields,
            string[] tablePrefixesToBeRemoved)
        {
            this.prefix = prefix;
            this.renderTableName = renderTableName;
            this.tableSuffix = tableSuffix;
            this.delimiter = delimiter;
            this.appendChildFields = appendChildFields;
            this.tablePrefixesToBeRemoved = tablePrefixesToBeRemoved;
        }

        /// <summary>
        /// Renders parent member name for child tables from a prototype foreign key distribution.
        /// </summary>
        public string RenderParentMember(ForeignKey fk, NetClassItem memberType, IClassItemNamingConvention classItemTemplate,
            string[] prefixesToRemove, string tableSuffix)
        {
            StringBuilder retVal = new StringBuilder();

            // The append order fixes the shape of the name: prefix "Fk", table rendered as
            // "Customer", suffix "Ref", delimiter "_" and no child fields give "FkCustomerRef_"
            // before casing.
            ApplyPrefix(retVal);
            RenderTableNameWithoutSpecifiedPrefixes(fk, classItemTemplate, retVal, prefixesToRemove);
            // The suffix comes from this method's argument, while the delimiter and the
            // child-field switch come from the constructor options.
            ApplySuffixes(fk, classItemTemplate, retVal, tableSuffix, delimiter, appendChildFields);

            // This check has to run before ApplyNetClassItem, which reads and writes the first
            // character and would fail on an empty builder.
            if (retVal.Length < 1)
                throw new System.Exception("Specified options yielded with an empty parent member name.");

            ApplyNetClassItem(memberType, retVal);

            return retVal.ToString();
        }

        /// <summary>
        /// Appends nothing when table names are turned off. Otherwise it cuts the first matching
        /// prefix from the parent table name and appends the class-style form that the naming
        /// convention returns.
        /// </summary>
        private void RenderTableNameWithoutSpecifiedPrefixes(ForeignKey fk, IClassItemNamingConvention classItemTemplate, StringBuilder memberName, string[] prefixesToRemove)
        {
            if (renderTableName)
            {
                string originalTableName = "";

                // Remove prefixes from the parent table name, if any
                if (prefixesToRemove != null && prefixesToRemove.Length > 0)
                {
                    originalTableName = RemovePrefix(fk.ParentTableName, prefixesToRemove);
                }
                else
                {
                    originalTableName = fk.ParentTableName;
                }
                // Table names are PascalCased so that the FKs have nicer names
                originalTableName = classItemTemplate.GenerateClassName(originalTableName);
                memberName.Append(originalTableName);
            }

        }

        private void ApplyPrefix(StringBuilder memberName)
        {
            // A null prefix adds nothing, and an empty one leaves the builder unchanged as well.
            if (prefix != null)
            {
                memberName.Append(prefix);
            }
        }

        private void ApplySuffixes(ForeignKey fk, IClassItemNamingConvention classItemTemplate, StringBuilder memberName)
        {
            if (tableSuffix != null)
            {
                memberName.Append(tableSuffix);
            }

            if (delimiter != null)
            {
                memberName.Append(delimiter);
            }

            if (this.appendChildFields)
            {
                TableField[] childFkFields = fk.GetChildFkFields();
                foreach (TableField field in childFkFields)
                {
                    // Fields are PascalCased so that the FKs have nicer names
                    memberName.Append(classItemTemplate.GeneratePublicMember(field.ColumnName));
                }
            }
        }

        private static void ApplySuffixes(ForeignKey fk, IClassItemNamingConvention classItemTemplate, StringBuilder memberName,
            string tableSuffix, string delimiter, bool appendChildFields)
        {
            if (tableSuffix != null)
            {
                memberName.Append(tableSuffix);
            }

            if (delimiter != null)
            {
                memberName.Append(delimiter);
            }

            if (appendChildFields)
            {
                // Child key columns are appended in the order the foreign key returns them. For
                // example, OrderId and LineNo end the name with "OrderIdLineNo" if the convention
                // returns those member names unchanged.
                TableField[] childFkFields = fk.GetChildFkFields();
                foreach (TableField field in childFkFields)
                {
                    // Fields are PascalCased so that the FKs have nicer names
                    memberName.Append(classItemTemplate.GeneratePublicMember(field.ColumnName));
                }
            }
        }

        /// <summary>
        /// Only the first character is changed, except for a protected member, which is upper-cased
        /// and then given a leading underscore. So "customerRef" becomes "_CustomerRef", and a
        /// local variable named from "CustomerRef" becomes "customerRef". Any other kind throws.
        /// </summary>
        private static void ApplyNetClassItem(NetClassItem memberType, StringBuilder memberName)
        {
            switch (memberType)
            {
                case NetClassItem.LocalVariable:
                    memberName[0] = Char.ToLower(memberName[0]);
                    break;
                case NetClassItem.PrivateMember:
                    memberName[0] = Char.ToLower(memberName[0]);
                    break;
                case NetClassItem.ProtectedMember:
                    memberName[0] = Char.ToUpper(memberName[0]);
                    memberName.Insert(0, '_');
                    break;
                case NetClassItem.PublicProperty:
                    memberName[0] = Char.ToUpper(memberName[0]);
                    break;
                default:
                    throw new Exception("Unsupported NetClassItem: " + memberType.ToString());
            }
        }

        private static string EnsurePrefix(string originalName, string prefix)
        {
            if (String.IsNullOrEmpty(prefix))
                return originalName;
            else
                return prefix + originalName;
        }

        /// <summary>
        /// Matches case-insensitively but cuts the prefix's length from the original string, so
        /// "TBLCustomer" with prefix "tbl" gives "Customer". The first matching prefix wins, so
        /// order matters: with "t" listed before "tbl", "tblOrder" becomes "blOrder".
        /// </summary>
        private static string RemovePrefix(string originalName, string[] prefixes)
        {
            if (prefixes == null || prefixes.Length == 0)
                return originalName;

            string originalLower = originalName.ToLower();
            foreach (string prefix in prefixes)
            {
                if (originalLower.StartsWith(prefix.ToLower()))
                {
                    string prefixRemoved = originalName.Substring(prefix.Length);
                    return prefixRemoved;
                }
            }

            return originalName;
        }
    }
}
