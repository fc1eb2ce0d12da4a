/*
 * Maps each component interface type to one implementation for OleDb access. The table is built
 * once when the class is initialized and is shared by every instance. Most entries are generic
 * renderers, and the OleDb-specific entries build commands, data adapters and connection
 * providers. GetComponent<T> finds its component by the exact type typeof(T).
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using RentaRel.Core.ProviderComponents;


namespace RentaRel.Core.OleDb
{
    /// <summary>
    /// Temporary implementation of provider component provider.
    /// </summary>
    sealed class OleDbComponentProvider : IDbmsComponentProvider
    {
        static Dictionary<Type, object> CreateComponents()
        {
            var components = new Dictionary<Type, object>();
            components[typeof (IDbCommandBuilder)] = new OleDbCommandBuilder();
            components[typeof (IDataAdapterBuilder)] = new OleDbDataAdapterBuilder();
            components[typeof (IParameterRenderer)] = new GenericParameterRenderer();
            components[typeof (IFunctionRenderer)] = new GenericFunctionRenderer();
            components[typeof (IAggregateFunctionRenderer)] = new GenericAggregateFunctionRenderer();
            components[typeof (IColumnRenderer)] = new GenericColumnRenderer();
            components[typeof (ITableRenderer)] = new GenericTableRenderer();
            components[typeof (IContainsPredicateRenderer)] = new ContainsAsLikePredicateRenderer();
            components[typeof (ILikePredicateRenderer)] = new GenericLikeRenderer();
            components[typeof (IFromClauseRenderer)] = new GenericFromClauseRenderer();
            // Because IInserter is registered with a null value, GetComponent<IInserter> returns
            // null, just as it does for a type that was never registered.
            components[typeof (IInserter)] = null;
            components[typeof (ISelectRenderer)] = new GenericSelectRenderer();
            components[typeof (IUpdater)] = new GenericUpdater();
            components[typeof (IDeleteRenderer)] = new GenericDeleteRenderer();
            components[typeof (IHierarchicalQueryExecutor)] = new GenericHierarchicalQueryExecutor();
            components[typeof (IConnectionProviderBuilder)] = new OleDbConnectionProviderBuilder();
            return components;
        }

        /// <summary>
        /// Static initialization runs CreateComponents once, so every caller shares the same
        /// component instances instead of getting new ones per call.
        /// </summary>
        static readonly Dictionary<Type, object> Components = CreateComponents();

        /// <summary>
        /// The lookup uses the exact type key, so asking for a base or derived interface of a
        /// registered type finds nothing. A missing key or a null entry both give default(T), which
        /// is null for the interface types registered here.
        /// </summary>
        public T GetComponent<T>() 
        {
            object item;
            bool exists = Components.TryGetValue(typeof (T), out item);
            if (exists && item != null)
                return (T) item;
            return default(T);
        }    
    }
}
