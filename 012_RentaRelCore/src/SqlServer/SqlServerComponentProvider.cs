using System;
using System.Collections.Generic;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.SqlServer
{
    /// <summary>
    /// Maps each component interface to a shared SQL Server or generic implementation, for SqlServer2000, 2005,
    /// 2008 and Azure. Tree queries run as recursive CTEs.
    /// </summary>
    sealed class SqlServerComponentProvider : IDbmsComponentProvider
    {
        /// <summary>
        /// Built once per AppDomain and shared by all callers, so no component keeps per-call state.
        /// </summary>
        private static readonly Dictionary<Type, object> Components = CreateComponents();

        private static Dictionary<Type, object> CreateComponents()
        {
            Dictionary<Type, object> components = new Dictionary<Type, object>();
            components[typeof(IDbCommandBuilder)] = new SqlServerCommandBuilder();
            components[typeof(IDataAdapterBuilder)] = new SqlServerDataAdapterBuilder();
            // The generic renderers already write "@name" parameters and "[name]" identifiers, as SQL Server does.
            components[typeof(IParameterRenderer)] = GenericDbmsComponents.NewParameterRenderer();
            components[typeof(IFunctionRenderer)] = GenericDbmsComponents.NewFunctionRenderer();
            components[typeof(IAggregateFunctionRenderer)] = GenericDbmsComponents.NewAggregateFunctionRenderer();
            components[typeof(IColumnRenderer)] = new GenericColumnRenderer();
            components[typeof(ITableRenderer)] = new GenericTableRenderer();
            // Contains predicates are full-text CONTAINS, which needs a full-text index on the column.
            components[typeof(IContainsPredicateRenderer)] = new SqlServerContainsPredicateRenderer();
            components[typeof(ILikePredicateRenderer)] = GenericDbmsComponents.NewLikePredicateRenderer();
            components[typeof(IFromClauseRenderer)] = GenericDbmsComponents.NewFromClauseRenderer();
            components[typeof(IInserter)] = new SqlServerInserter();
            // The generic select renderer writes the row limit as TOP n for SQL Server.
            components[typeof(ISelectRenderer)] = new GenericSelectRenderer();
            components[typeof(IUpdater)] = GenericDbmsComponents.NewUpdater();
            components[typeof(IDeleteRenderer)] = GenericDbmsComponents.NewDeleteRenderer();
            components[typeof(IHierarchicalQueryExecutor)] = new SqlServerRecursiveCteExecutor();
            components[typeof(IConnectionProviderBuilder)] = new SqlServerConnectionProviderBuilder();
            return components;
        }

        #region IDbmsComponentProvider members

        /// <summary>
        /// Returns default(T) for an interface with no registered component instead of throwing.
        /// </summary>
        public T GetComponent<T>()
        {
            object component;
            if (Components.TryGetValue(typeof(T), out component) && component != null)
                return (T)component;
            return default(T);
        }

        #endregion
    }
}
