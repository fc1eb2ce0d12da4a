using System;

namespace RentaRel.Core
{
    /// <summary>
    /// Creates predicates, each as a search condition of its own that can be added to another one.
    /// </summary>
    /// <remarks>
    /// An operand is a column, a parameter or a function; any other value goes into a parameter of the column's type.
    /// </remarks>
    public static class PredicateFactory
    {
        /// <summary>
        /// Creates "left operator right". A null right operand gives "IS NULL" for = and "IS NOT NULL" for &lt;&gt; and !=.
        /// </summary>
        /// <param name="leftItem">A column, parameter or function.</param>
        /// <param name="comparisonOperator">One of =, &lt;&gt;, !=, &lt;, &lt;=, &gt; and &gt;=.</param>
        /// <param name="rightItem">A column, parameter, function or value.</param>
        public static SearchCondition Compare(object leftItem, string comparisonOperator, object rightItem)
        {
            PredicateItem left = new PredicateItem(EnsureNotNull(leftItem, "leftItem"));
            if (rightItem == null || rightItem == DBNull.Value)
            {
                if (comparisonOperator != "=" && comparisonOperator != "<>" && comparisonOperator != "!=")
                    throw new ArgumentNullException("rightItem", Messages.PredicateFactory_ObjReferenceIsNull);
                return new SearchCondition(new IsNullPredicate(left, comparisonOperator != "="));
            }
            return new SearchCondition(new ComparePredicate(left, comparisonOperator, PredicateItem.FromValue(rightItem, leftItem as IDbColumn)));
        }

        /// <summary>Creates "field IN (values)", each value in a parameter.</summary>
        public static SearchCondition In(IDbColumn field, Array values)
        {
            return new SearchCondition(new InPredicate(EnsureNotNull(field, "field"), EnsureNotNull(values, "values")));
        }

        /// <summary>Creates "field IN (subquery)".</summary>
        public static SearchCondition In(IDbColumn field, SelectStatement subquery)
        {
            return new SearchCondition(new InPredicate(EnsureNotNull(field, "field"), EnsureNotNull(subquery, "subquery")));
        }

        /// <summary>Creates "field BETWEEN begin AND end", both bounds included.</summary>
        public static SearchCondition Between(IDbColumn field, object begin, object end)
        {
            EnsureNotNull(field, "field");
            return new SearchCondition(new BetweenPredicate(new PredicateItem(field),
                PredicateItem.FromValue(EnsureNotNull(begin, "begin"), field), PredicateItem.FromValue(EnsureNotNull(end, "end"), field)));
        }

        /// <summary>Creates "field LIKE pattern", or "field NOT LIKE pattern" when negated.</summary>
        public static SearchCondition Like(IDbColumn field, string pattern, bool negate)
        {
            return new SearchCondition(new LikePredicate(EnsureNotNull(field, "field"), EnsureNotNull(pattern, "pattern"), negate));
        }

        /// <summary>Creates "EXISTS (subquery)".</summary>
        public static SearchCondition Exists(SelectStatement subquery)
        {
            return new SearchCondition(new ExistsPredicate(subquery));
        }

        /// <summary>Creates a full-text search of the term in the field.</summary>
        public static SearchCondition Contains(IDbColumn field, string term, ContainsTermType termType)
        {
            return new SearchCondition(new ContainsPredicate(termType, field, term, false));
        }

        private static T EnsureNotNull<T>(T item, string parameterName) where T : class
        {
            if (item == null)
                throw new ArgumentNullException(parameterName, Messages.PredicateFactory_ObjReferenceIsNull);
            return item;
        }
    }
}
