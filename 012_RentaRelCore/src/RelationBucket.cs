using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core
{
    /// <summary>
    /// The relations that join tables to the FROM table of a query; tables are told apart by their aliases.
    /// </summary>
    [Serializable]
    public sealed class RelationBucket
    {
        private readonly List<DbRelation> relations = new List<DbRelation>();
        private readonly List<bool> outerJoins = new List<bool>();
        private readonly List<bool> childIsOptional = new List<bool>();

        /// <summary>
        /// Adds a relation with an outer join, which keeps the child's rows that have no parent.
        /// </summary>
        public void Add(DbRelation relation)
        {
            this.Add(relation, true, false);
        }

        /// <summary>
        /// Adds a relation; an outer join keeps the child's rows that have no parent.
        /// </summary>
        public void Add(DbRelation relation, bool outerJoin)
        {
            this.Add(relation, outerJoin, false);
        }

        /// <summary>
        /// Adds a relation.
        /// </summary>
        /// <param name="relation">The relation whose keys join its parent and child tables.</param>
        /// <param name="outerJoin">Whether the join is an outer join; otherwise it is an inner join.</param>
        /// <param name="childIsOptional">For an outer join, whether the parent's rows without children are kept,
        /// rather than the child's rows without a parent.</param>
        /// <exception cref="InvalidOperationException">The bucket already joins the two tables.</exception>
        public void Add(DbRelation relation, bool outerJoin, bool childIsOptional)
        {
            if (relation == null)
                throw new ArgumentNullException("relation");
            foreach (DbRelation other in this.relations)
            {
                if (IsBetween(other, relation.Parent.Alias, relation.Child.Alias))
                    throw CreateAlreadyConnectedException(relation);
            }
            this.relations.Add(relation);
            this.outerJoins.Add(outerJoin);
            this.childIsOptional.Add(childIsOptional);
        }

        public int Count
        {
            get { return this.relations.Count; }
        }

        /// <summary>
        /// Appends the FROM clause: the FROM table, then each table joined to it, through the DBMS's from clause renderer.
        /// </summary>
        /// <exception cref="InvalidOperationException">Some table is not connected to the FROM table.</exception>
        public void RenderFromClause(IDbTable fromTable, DbmsType dbms, StringBuilder output)
        {
            DbmsComponentFactory.GetComponent<IFromClauseRenderer>(dbms).Render(this, fromTable, dbms, output);
        }

        internal DbRelation this[int index]
        {
            get { return this.relations[index]; }
        }

        /// <summary>
        /// The join keyword that joins the relation's new table, the parent or the child, to the tables joined so far.
        /// </summary>
        internal string GetJoinKeyword(int index, bool parentIsNew)
        {
            if (!this.outerJoins[index])
                return "INNER JOIN";
            // The optional side is the one whose missing rows are filled with nulls.
            return (parentIsNew != this.childIsOptional[index]) ? "LEFT OUTER JOIN" : "RIGHT OUTER JOIN";
        }

        private static bool IsBetween(DbRelation relation, string alias, string otherAlias)
        {
            return (relation.Parent.Alias == alias && relation.Child.Alias == otherAlias)
                || (relation.Parent.Alias == otherAlias && relation.Child.Alias == alias);
        }

        internal static InvalidOperationException CreateAlreadyConnectedException(DbRelation relation)
        {
            return new InvalidOperationException(string.Format(CultureInfo.CurrentCulture,
                Messages.RelationBucket_AlreadyConnectsXAndYTables, relation.Parent.Alias, relation.Child.Alias));
        }
    }
}
