/*
 * Builds the FROM clause from the given table, then keeps picking the first pending relation that
 * touches a table already joined, so relations may come in any order as long as together they
 * connect every table. Each chosen relation adds its side that is not yet joined. The bucket
 * supplies the join keyword and is told which side is new. When no pending relation touches the
 * joined tables, it throws an error that lists the aliases joined so far.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace RentaRel.Core.ProviderComponents
{
    /// <summary>
    /// Renders "FROM table" followed by one "JOIN table ON parent key = child key" for each relation, in the order in
    /// which the relations reach tables that are joined already.
    /// </summary>
    internal sealed class GenericFromClauseRenderer : IFromClauseRenderer
    {
        public void Render(RelationBucket relations, IDbTable fromTable, DbmsType dbms, StringBuilder output)
        {
            output.Append("FROM ");
            RenderTable(fromTable, dbms, output);

            List<string> joinedAliases = new List<string> { fromTable.Alias };
            List<int> pending = new List<int>();
            for (int i = 0; i < relations.Count; i++)
                pending.Add(i);

            while (pending.Count > 0)
            {
                // The first match in list order wins, e.g. with FROM A and relations [B-C, A-B],
                // A-B is joined first and then B-C.
                int position = pending.FindIndex(i => joinedAliases.Contains(relations[i].Parent.Alias) || joinedAliases.Contains(relations[i].Child.Alias));
                if (position < 0)
                {
                    // Skips the FROM table's own alias; if nothing else has been joined yet, the
                    // message uses the "none" text.
                    string connected = (joinedAliases.Count > 1) ? string.Join(", ", joinedAliases.GetRange(1, joinedAliases.Count - 1).ToArray()) : Messages.RelationBucket_None;
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Messages.RelationBucket_NotAllTablesAreConnectedTheseAreConnected, connected));
                }
                int next = pending[position];
                pending.RemoveAt(position);

                DbRelation relation = relations[next];
                bool parentIsNew = !joinedAliases.Contains(relation.Parent.Alias);
                // Both sides already joined means this relation would close a loop, which is
                // rejected rather than rendered.
                if (!parentIsNew && joinedAliases.Contains(relation.Child.Alias))
                    throw RelationBucket.CreateAlreadyConnectedException(relation);
                IDbTable newTable = parentIsNew ? relation.Parent : relation.Child;

                output.Append(" ").Append(relations.GetJoinKeyword(next, parentIsNew)).Append(" ");
                RenderTable(newTable, dbms, output);
                output.Append(" ON ");
                // Key columns are paired by position: ChildForeignKey is read at each index of
                // ParentPrimaryKey, joined by AND.
                for (int i = 0; i < relation.ParentPrimaryKey.Length; i++)
                {
                    if (i > 0)
                        output.Append(" AND ");
                    PredicateItem.RenderColumn(relation.ParentPrimaryKey[i], dbms, output);
                    output.Append(" = ");
                    PredicateItem.RenderColumn(relation.ChildForeignKey[i], dbms, output);
                }
                joinedAliases.Add(newTable.Alias);
            }
        }

        /// <summary>
        /// Appends the table name, followed by the alias when it differs from the name.
        /// </summary>
        private static void RenderTable(IDbTable table, DbmsType dbms, StringBuilder output)
        {
            table.RenderTableName(dbms, output);
            if (table.Alias != table.TableName)
            {
                output.Append(" ");
                table.RenderAlias(dbms, output);
            }
        }
    }
}
