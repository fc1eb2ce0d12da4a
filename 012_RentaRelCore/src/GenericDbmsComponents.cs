using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core
{
    /// <summary>
    /// Creates the DBMS independent components that providers register where the DBMS needs nothing of its own.
    /// </summary>
    public static class GenericDbmsComponents
    {
        /// <summary>Creates a renderer that writes parameters as "@name".</summary>
        public static IParameterRenderer NewParameterRenderer()
        {
            return new GenericParameterRenderer();
        }

        /// <summary>Creates a renderer that writes function calls as "NAME(arguments)".</summary>
        public static IFunctionRenderer NewFunctionRenderer()
        {
            return new GenericFunctionRenderer();
        }

        /// <summary>Creates a renderer that writes aggregate functions as "NAME([DISTINCT ]argument)" or "COUNT(*)".</summary>
        public static IAggregateFunctionRenderer NewAggregateFunctionRenderer()
        {
            return new GenericAggregateFunctionRenderer();
        }

        /// <summary>Creates a renderer that writes full-text contains predicates as LIKE.</summary>
        public static IContainsPredicateRenderer NewContainsPredicateRenderer()
        {
            return new ContainsAsLikePredicateRenderer();
        }

        /// <summary>Creates a renderer that writes "column [NOT] LIKE pattern".</summary>
        public static ILikePredicateRenderer NewLikePredicateRenderer()
        {
            return new GenericLikeRenderer();
        }

        /// <summary>Creates a renderer that writes the FROM clause with its joins.</summary>
        public static IFromClauseRenderer NewFromClauseRenderer()
        {
            return new GenericFromClauseRenderer();
        }

        /// <summary>Creates a renderer of UPDATE statements.</summary>
        public static IUpdater NewUpdater()
        {
            return new GenericUpdater();
        }

        /// <summary>Creates a renderer of DELETE statements.</summary>
        public static IDeleteRenderer NewDeleteRenderer()
        {
            return new GenericDeleteRenderer();
        }

        /// <summary>Creates an executor of tree queries that walks the tree level by level.</summary>
        public static IHierarchicalQueryExecutor NewHierarchicalQueryExecutor()
        {
            return new GenericHierarchicalQueryExecutor();
        }
    }
}
