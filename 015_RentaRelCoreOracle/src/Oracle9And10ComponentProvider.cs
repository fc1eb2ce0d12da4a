/*
 * Builds a table that maps each provider-component interface type to one shared Oracle-flavoured
 * instance, and hands these out through GetComponent<T>. Some entries are Oracle-specific classes
 * and others come from the GenericDbmsComponents factories. The table is built once, when the
 * class is first used. The contains-predicate renderer is chosen from
 * Settings.ContainsPredicateEnabled at that moment, so changing the setting afterwards does not
 * change which renderer is returned.
 */
namespace RentaRel.Core.Oracle
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;

    using ProviderComponents;

    internal sealed class Oracle9And10ComponentProvider: IDbmsComponentProvider
    {
        /// <summary>
        /// Static, so every provider instance shares the same component objects; in this class it
        /// is only read after CreateComponents fills it.
        /// </summary>
        static readonly Dictionary<Type, object> Components = CreateComponents();

        static Dictionary<Type, object> CreateComponents()
        {
            var components = new Dictionary<Type, object>();

            components[typeof(IDbCommandBuilder)] = new OracleCommandBuilder();
            components[typeof(IDataAdapterBuilder)] = new OracleDataAdapterBuilder();
            components[typeof(IParameterRenderer)] = new OracleParameterRenderer();
            components[typeof(IFunctionRenderer)] = GenericDbmsComponents.NewFunctionRenderer();
            components[typeof(IAggregateFunctionRenderer)] = GenericDbmsComponents.NewAggregateFunctionRenderer();
            components[typeof(IColumnRenderer)] = new OracleColumnRenderer();
            components[typeof(ITableRenderer)] = new OracleTableRenderer();
            // Read once during static initialisation; the chosen renderer stays for the life of
            // the process.
            if (Settings.ContainsPredicateEnabled)
            {
                components[typeof(IContainsPredicateRenderer)] = new OracleContainsPredicateRenderer();
            }
            else
            {
                components[typeof(IContainsPredicateRenderer)] = GenericDbmsComponents.NewContainsPredicateRenderer();
            }
            components[typeof(ILikePredicateRenderer)] = GenericDbmsComponents.NewLikePredicateRenderer();
            components[typeof(IFromClauseRenderer)] = GenericDbmsComponents.NewFromClauseRenderer();
            components[typeof(IInserter)] = new OracleInserter();
            components[typeof(ISelectRenderer)] = new OracleSelectRenderer();
            components[typeof(IUpdater)] = GenericDbmsComponents.NewUpdater();
            components[typeof(IDeleteRenderer)] = GenericDbmsComponents.NewDeleteRenderer();
            components[typeof(IHierarchicalQueryExecutor)] = GenericDbmsComponents.NewHierarchicalQueryExecutor();
            components[typeof(IConnectionProviderBuilder)] = new OracleConnectionProviderBuilder();

            return components;
        }

        /// <summary>
        /// Lookup is by exact Type, so T must be the registered interface itself; asking for a
        /// concrete class or another interface misses and yields default(T), which is null for
        /// reference types.
        /// </summary>
        public T GetComponent<T>()
        {
            object val;
            var type = typeof(T);

            bool result = Components.TryGetValue(type, out val);
            if (result && val != null)
            {
                return (T)val;
            }
            else
            {
                return default(T);
            }
        }
    }
}
