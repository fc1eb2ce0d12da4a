using System;

namespace RentaRel.Core
{
    /// <summary>
    /// Creates the aggregate functions COUNT, SUM, MIN and MAX.
    /// </summary>
    public static class AggregateFunctionFactory
    {
        /// <summary>Creates COUNT(*).</summary>
        /// <param name="alias">The name of the result column, or null.</param>
        public static IDbAggregateFunction Count(string alias)
        {
            return new AggregateFunction("COUNT", new PredicateItem[0], false, alias);
        }

        /// <summary>Creates SUM(field), or SUM(DISTINCT field).</summary>
        public static IDbAggregateFunction Sum(IDbColumn field, bool distinct, string alias)
        {
            return Create("SUM", field, distinct, alias);
        }

        /// <summary>Creates MIN(field).</summary>
        public static IDbAggregateFunction Min(IDbColumn field, string alias)
        {
            return Create("MIN", field, false, alias);
        }

        /// <summary>Creates MAX(field).</summary>
        public static IDbAggregateFunction Max(IDbColumn field, string alias)
        {
            return Create("MAX", field, false, alias);
        }

        private static IDbAggregateFunction Create(string name, IDbColumn field, bool distinct, string alias)
        {
            if (field == null)
                throw new ArgumentNullException("field", Messages.AggregateFunctionFactory_FieldMayNotBeNull);
            return new AggregateFunction(name, new PredicateItem[] { new PredicateItem(field) }, distinct, alias);
        }
    }
}
