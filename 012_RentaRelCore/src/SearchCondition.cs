using System;
using System.Collections.Generic;
using System.Text;

namespace RentaRel.Core
{
    /// <summary>
    /// A search condition (WHERE or HAVING): predicates and bracketed sub-conditions joined by AND and OR.
    /// </summary>
    /// <remarks>
    /// Items are written in the order in which they were added, so SQL precedence applies (AND before OR); a group
    /// that must be evaluated on its own is added as a sub-condition. An empty sub-condition is left out.
    /// </remarks>
    [Serializable]
    public sealed class SearchCondition : IRenderSql
    {
        private readonly List<IRenderSql> items = new List<IRenderSql>();
        private readonly List<bool> joinedByOr = new List<bool>();

        /// <summary>Creates an empty condition.</summary>
        public SearchCondition()
        {
        }

        /// <summary>Creates the condition "field = value" ("field IS NULL" for a null value).</summary>
        public SearchCondition(IDbColumn field, object value)
        {
            this.And(field, value);
        }

        internal SearchCondition(IRenderSql predicate)
        {
            this.Append(predicate, false);
        }

        /// <summary>
        /// Whether the condition has no predicate, so that it renders nothing.
        /// </summary>
        public bool IsEmpty
        {
            get { return !this.items.Exists(item => !(item is SearchCondition) || !((SearchCondition)item).IsEmpty); }
        }

        public static bool IsNullOrEmpty(SearchCondition condition)
        {
            return condition == null || condition.IsEmpty;
        }

        /// <summary>Adds "AND field = value"; a null value gives "field IS NULL", a column compares two columns.</summary>
        public void And(IDbColumn field, object value)
        {
            this.Append(CreateEquality(field, value), false);
        }

        /// <summary>Adds "OR field = value"; a null value gives "field IS NULL", a column compares two columns.</summary>
        public void Or(IDbColumn field, object value)
        {
            this.Append(CreateEquality(field, value), true);
        }

        /// <summary>Adds "AND (condition)".</summary>
        public void And(SearchCondition condition)
        {
            this.Append(EnsureNotNull(condition), false);
        }

        /// <summary>Adds "OR (condition)".</summary>
        public void Or(SearchCondition condition)
        {
            this.Append(EnsureNotNull(condition), true);
        }

        /// <summary>The same as <see cref="And(IDbColumn, object)"/>.</summary>
        public void Add(IDbColumn field, object value)
        {
            this.And(field, value);
        }

        /// <summary>The same as <see cref="And(SearchCondition)"/>.</summary>
        public void Add(SearchCondition condition)
        {
            this.And(condition);
        }

        public void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            bool first = true;
            for (int i = 0; i < this.items.Count; i++)
            {
                SearchCondition subCondition = this.items[i] as SearchCondition;
                if (subCondition != null && subCondition.IsEmpty)
                    continue;
                if (!first)
                    output.Append(this.joinedByOr[i] ? " OR " : " AND ");
                first = false;

                if (subCondition != null)
                    output.Append("(");
                this.items[i].Render(dbms, output, parameters);
                if (subCondition != null)
                    output.Append(")");
            }
        }

        private void Append(IRenderSql item, bool or)
        {
            this.items.Add(item);
            this.joinedByOr.Add(or);
        }

        private static SearchCondition EnsureNotNull(SearchCondition condition)
        {
            if (condition == null)
                throw new ArgumentNullException("condition", Messages.SearchCondition_SubConditionMayNotBeNull);
            return condition;
        }

        private static IRenderSql CreateEquality(IDbColumn field, object value)
        {
            if (field == null)
                throw new ArgumentNullException("field", Messages.SearchCondition_PredicateMayNotBeNull);
            if (value == null || value == DBNull.Value)
                return new IsNullPredicate(new PredicateItem(field), false);
            return new ComparePredicate(new PredicateItem(field), "=", PredicateItem.FromValue(value, field));
        }
    }
}
