using System;
using System.Collections.Generic;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.SqlServerCe
{
    /// <summary>
    /// Maps each component interface to its SQL Server Compact implementation, or to the generic one where SQL
    /// Server Compact needs nothing of its own.
    /// </summary>
    internal sealed class SqlServerCeComponentProvider : IDbmsComponentProvider
    {
        /// <summary>
        /// Built once per AppDomain and shared by all callers, so no component keeps per-call state.
        /// </summary>
        private static readonly Dictionary<Type, object> Components = CreateComponents();

        private static Dictionary<Type, object> CreateComponents()
        {
            Dictionary<Type, object> components = new Dictionary<Type, object>();
            components[typeof(IDbCommandBuilder)] = new SqlServerCeCommandBuilder();
            components[typeof(IDataAdapterBuilder)] = new SqlServerCeDataAdapterBuilder();
            components[typeof(IParameterRenderer)] = new SqlServerCeParameterRenderer();
            components[typeof(IFunctionRenderer)] = GenericDbmsComponents.NewFunctionRenderer();
            components[typeof(IAggregateFunctionRenderer)] = GenericDbmsComponents.NewAggregateFunctionRenderer();
            components[typeof(IColumnRenderer)] = new SqlServerCeColumnRenderer();
            components[typeof(ITableRenderer)] = new SqlServerCeTableRenderer();
            components[typeof(IContainsPredicateRenderer)] = GenericDbmsComponents.NewContainsPredicateRenderer();
            components[typeof(ILikePredicateRenderer)] = GenericDbmsComponents.NewLikePredicateRenderer();
            components[typeof(IFromClauseRenderer)] = GenericDbmsComponents.NewFromClauseRenderer();
            components[typeof(IInserter)] = new SqlServerCeInserter();
            components[typeof(ISelectRenderer)] = new SqlServerCeSelectRenderer();
            components[typeof(IUpdater)] = GenericDbmsComponents.NewUpdater();
            components[typeof(IDeleteRenderer)] = GenericDbmsComponents.NewDeleteRenderer();
            components[typeof(IHierarchicalQueryExecutor)] = GenericDbmsComponents.NewHierarchicalQueryExecutor();
            components[typeof(IConnectionProviderBuilder)] = new SqlServerCeConnectionProviderBuilder();
            return components;
        }

        /// <summary>
        /// Returns the component registered for T, or default(T) when there is none.
        /// </summary>
        public T GetComponent<T>()
        {
            object component;
            if (Components.TryGetValue(typeof(T), out component) && component != null)
            {
                return (T)component;
            }
            return default(T);
        }
    }
}
