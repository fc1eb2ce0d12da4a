using System;
using System.Linq;
using System.Text;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.Firebird
{
    /// <summary>
    /// This class provides Firebird specific SQL code.
    /// </summary>
    internal sealed class FirebirdTableRenderer : ITableRenderer
    {
        /// <summary>
        /// Renders table name.
        /// </summary>
        public void RenderTableName(IDbTable table, StringBuilder output)
        {
            // Quotes are added only when the name contains special characters, so plain names are
            // rendered bare and keep their normal identifier handling in Firebird.
            Boolean quote = TextUtil.HasSpecialChars(table.TableName);
            if (quote) output.Append("\"");
            output.Append(table.TableName);
            if (quote) output.Append("\"");
        }

        /// <summary>
        /// Renders table alias.
        /// </summary>
        public void RenderAlias(IDbTable table, StringBuilder output)
        {
            // The alias follows the same rule as the table name, and the two must stay consistent
            // so that references to the alias match its declaration.
            Boolean quote = TextUtil.HasSpecialChars(table.Alias);
            if (quote) output.Append("\"");
            output.Append(table.Alias);
            if (quote) output.Append("\"");
        }
    }
}
