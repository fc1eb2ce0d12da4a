/*
 * Maps each provider component interface to one shared instance, mixing Firebird-specific classes
 * with generic ones from GenericDbmsComponents. The dictionary is built once, when the class is
 * first initialized, so every FirebirdComponentProvider instance hands out the same component
 * objects. GetComponent looks up the requested interface type and casts the stored object to it,
 * and any type that was not registered yields default(T).
 */
using System;
using System.Collections.Generic;
using RentaRel.Core.ProviderComponents;
using System.Resources;

namespace RentaRel.Core.Firebird
{
    /// <summary>
    /// This class serves as imlementation of <see cref="RentaRel.Core.ProviderComponents.IDbmsComponentProvider"/> interface
    /// specificaly for Firebird database.
    /// </summary>
    internal sealed class FirebirdComponentProvider : IDbmsComponentProvider
    {
        /// <summary>
        /// Static readonly, so CreateComponents runs a single time and its objects are shared by
        /// all callers and instances.
        /// </summary>
        private static readonly Dictionary<Type, Object> Components = CreateComponents();

        private static Dictionary<Type, Object> CreateComponents()
        {
            Dictionary<Type, Object> components = new Dictionary<Type, Object>();

            // The keys are the interface types that callers pass as T. Assigning through the
            // indexer means a repeated key would silently overwrite the earlier entry instead of
            // throwing.
            components[typeof(IDbCommandBuilder)] = new FirebirdCommandBuilder();
            components[typeof(IDataAdapterBuilder)] = new FirebirdDataAdapterBuilder();
            components[typeof(IParameterRenderer)] = GenericDbmsComponents.NewParameterRenderer();
            components[typeof(IFunctionRenderer)] = GenericDbmsComponents.NewFunctionRenderer();
            components[typeof(IAggregateFunctionRenderer)] = GenericDbmsComponents.NewAggregateFunctionRenderer();
            components[typeof(IColumnRenderer)] = new FirebirdColumnRenderer();
            components[typeof(ITableRenderer)] = new FirebirdTableRenderer();
            components[typeof(IContainsPredicateRenderer)] = GenericDbmsComponents.NewContainsPredicateRenderer();
            components[typeof(ILikePredicateRenderer)] = GenericDbmsComponents.NewLikePredicateRenderer();
            components[typeof(IFromClauseRenderer)] = GenericDbmsComponents.NewFromClauseRenderer();
            components[typeof(IInserter)] = new FirebirdInserter();
            components[typeof(ISelectRenderer)] = new FirebirdSelectRenderer();
            components[typeof(IUpdater)] = GenericDbmsComponents.NewUpdater();
            components[typeof(IDeleteRenderer)] = GenericDbmsComponents.NewDeleteRenderer();
            components[typeof(IHierarchicalQueryExecutor)] = GenericDbmsComponents.NewHierarchicalQueryExecutor();
            components[typeof(IConnectionProviderBuilder)] = new FirebirdConnectionProviderBuilder();
            
            return components;
        }

        /// <summary>
        /// Gets component provider implementation depending on subject DBMS.
        /// </summary>
        /// <typeparam name="T">
        /// Interface of component requested.
        /// Legal component interfaces (types):
        /// <see cref="IDbmsComponentProvider.GetComponent{T}" />
        /// </typeparam>
        public T GetComponent<T>()
        {
            Object component;
            Boolean ok = Components.TryGetValue(typeof(T), out component);
            // A key that maps to null is treated the same as a missing key.
            if (ok && component != null)
            {
                // A value stored under a key it does not implement would throw
                // InvalidCastException here.
                return (T)component;
            }
            // For interface types this is null; for example, GetComponent<IDisposable>() returns
            // null.
            return default(T);
        }
    }
}
