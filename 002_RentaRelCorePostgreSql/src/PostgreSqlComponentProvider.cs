/*
 * Maps each provider-component interface to the one instance that serves PostgreSQL. The
 * PostgreSQL-specific classes cover commands, adapters, parameter naming, identifier quoting,
 * INSERT, SELECT and connections. Generic components cover functions, predicates, FROM clauses,
 * updates, deletes and hierarchical queries. The map is built once, when the type is first used,
 * and every provider instance shares it, so all callers receive the same component objects.
 */
using System;
using System.Collections.Generic;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.PostgreSql
{
    sealed class PostgreSqlComponentProvider : IDbmsComponentProvider
    {
        /// <summary>
        /// The dictionary is filled only in CreateComponents; nothing shown changes it afterwards.
        /// </summary>
        private static readonly Dictionary<Type, object> Components = CreateComponents();

        private static Dictionary<Type, object> CreateComponents()
        {
            Dictionary<Type, object> components = new Dictionary<Type, object>();
            components[typeof (IDbCommandBuilder)] = new PostgreSqlCommandBuilder();
            components[typeof (IDataAdapterBuilder)] = new PostgreSqlDataAdapterBuilder();
            components[typeof (IParameterRenderer)] = new PostgreSqlParameterRenderer();

            components[typeof (IFunctionRenderer)] = GenericDbmsComponents.NewFunctionRenderer();
            components[typeof (IAggregateFunctionRenderer)] = GenericDbmsComponents.NewAggregateFunctionRenderer();
            components[typeof (IColumnRenderer)] = new PostgreSqlColumnRenderer();
            components[typeof (ITableRenderer)] = new PostgreSqlTableRenderer();
            components[typeof (IContainsPredicateRenderer)] = GenericDbmsComponents.NewContainsPredicateRenderer();
            components[typeof (ILikePredicateRenderer)] = GenericDbmsComponents.NewLikePredicateRenderer();
            components[typeof (IFromClauseRenderer)] = GenericDbmsComponents.NewFromClauseRenderer();
            components[typeof (IInserter)] = new PostgreSqlInserter();
            components[typeof (ISelectRenderer)] = new PostgreSqlSelectRenderer();
            components[typeof (IUpdater)] = GenericDbmsComponents.NewUpdater();
            components[typeof (IDeleteRenderer)] = GenericDbmsComponents.NewDeleteRenderer();
            components[typeof (IHierarchicalQueryExecutor)] = GenericDbmsComponents.NewHierarchicalQueryExecutor();
            components[typeof (IConnectionProviderBuilder)] = new PostgreSqlConnectionProviderBuilder();
            return components;
        }

        #region IDbmsComponentProvider members

        /// <summary>
        /// The exact type argument is the lookup key. Asking for an interface that is not
        /// registered, or for a concrete class such as PostgreSqlInserter, returns default(T)
        /// instead of throwing; for a reference type that is null.
        /// </summary>
        public T GetComponent<T>() {
            object component;
            var success = Components.TryGetValue(typeof(T), out component);
            if (success && component != null) {
                return (T)component;
            } 
            return default(T);
        }

        #endregion
    }
}
