namespace RentaRel.Core.Oracle
{
    using System;
    using System.Collections.Generic;
    using System.Data.Common;

    using ProviderComponents;

    /// <summary>
    /// Each DBMS-neutral component contract is mapped to its Oracle 9/10 implementation, or to a
    /// generic one where Oracle needs nothing special.
    /// </summary>
    internal sealed class Oracle9And10ComponentProvider: IDbmsComponentProvider
    {
        /// <summary>
        /// Built once when the type is first used, so the settings it reads are fixed from then on
        /// for the process lifetime.
        /// </summary>
        static readonly Dictionary<Type, object> Components = CreateComponents();

        static Dictionary<Type, object> CreateComponents()
        {
            var temp = new Dictionary<Type, object>();

            temp[typeof(IDbCommandBuilder)] = new OracleCommandBuilder();
            temp[typeof(IDataAdapterBuilder)] = new OracleDataAdapterBuilder();
            temp[typeof(IParameterRenderer)] = new OracleParameterRenderer();
            temp[typeof(IFunctionRenderer)] = GenericDbmsComponents.NewFunctionRenderer();
            temp[typeof(IAggregateFunctionRenderer)] = GenericDbmsComponents.NewAggregateFunctionRenderer();
            temp[typeof(IColumnRenderer)] = new OracleColumnRenderer();
            temp[typeof(ITableRenderer)] = new OracleTableRenderer();
            // Settings.ContainsPredicateEnabled is read only once, while the table is being built.
            // Changing it after first use has no effect on which renderer is handed out.
            if (Settings.ContainsPredicateEnabled)
            {
                temp[typeof(IContainsPredicateRenderer)] = new OracleContainsPredicateRenderer();
            }
            else
            {
                temp[typeof(IContainsPredicateRenderer)] = GenericDbmsComponents.NewContainsPredicateRenderer();
            }
            temp[typeof(ILikePredicateRenderer)] = GenericDbmsComponents.NewLikePredicateRenderer();
            temp[typeof(IFromClauseRenderer)] = GenericDbmsComponents.NewFromClauseRenderer();
            temp[typeof(IInserter)] = new OracleInserter();
            temp[typeof(ISelectRenderer)] = new OracleSelectRenderer();
            temp[typeof(IUpdater)] = GenericDbmsComponents.NewUpdater();
            temp[typeof(IDeleteRenderer)] = GenericDbmsComponents.NewDeleteRenderer();
            temp[typeof(IHierarchicalQueryExecutor)] = GenericDbmsComponents.NewHierarchicalQueryExecutor();
            temp[typeof(IConnectionProviderBuilder)] = new OracleConnectionProviderBuilder();

            return temp;
        }

        /// <summary>
        /// Returns default(T), which is null for interface types, when no component is registered
        /// for T. Callers must handle that case. Lookup is by exact type, so asking for a base or
        /// derived interface finds nothing.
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
