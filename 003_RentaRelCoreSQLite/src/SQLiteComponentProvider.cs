using System;
using System.Collections.Generic;

using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.SQLite
{
	/// <summary>
	/// Maps each component interface to its SQLite or generic implementation.
	/// </summary>
	internal sealed class SQLiteComponentProvider : IDbmsComponentProvider
	{
		/// <summary>
		/// Built once per AppDomain and shared by all callers, so no component keeps per-call state.
		/// </summary>
		private static readonly Dictionary<Type, object> Components = CreateComponents();

		private static Dictionary<Type, object> CreateComponents()
		{
			Dictionary<Type, object> components = new Dictionary<Type, object>();
			components[typeof(IDbCommandBuilder)] = new SQLiteCommandBuilder();
			components[typeof(IDataAdapterBuilder)] = new SQLiteDataAdapterBuilder();
			components[typeof(IParameterRenderer)] = GenericDbmsComponents.NewParameterRenderer();
			components[typeof(IFunctionRenderer)] = GenericDbmsComponents.NewFunctionRenderer();
			components[typeof(IAggregateFunctionRenderer)] = GenericDbmsComponents.NewAggregateFunctionRenderer();
			components[typeof(IColumnRenderer)] = new GenericColumnRenderer();
			components[typeof(ITableRenderer)] = new GenericTableRenderer();
			components[typeof(IContainsPredicateRenderer)] = GenericDbmsComponents.NewContainsPredicateRenderer();
			components[typeof(ILikePredicateRenderer)] = GenericDbmsComponents.NewLikePredicateRenderer();
			components[typeof(IFromClauseRenderer)] = GenericDbmsComponents.NewFromClauseRenderer();
			components[typeof(IInserter)] = new SQLiteInserter();
			components[typeof(ISelectRenderer)] = new GenericSelectRenderer();
			components[typeof(IUpdater)] = GenericDbmsComponents.NewUpdater();
			components[typeof(IDeleteRenderer)] = GenericDbmsComponents.NewDeleteRenderer();
			components[typeof(IHierarchicalQueryExecutor)] = GenericDbmsComponents.NewHierarchicalQueryExecutor();
			components[typeof(IConnectionProviderBuilder)] = new SQLiteConnectionProviderBuilder();
			return components;
		}

		#region IDbmsComponentProvider impl

		/// <summary>
		/// Returns the component registered for T, or default(T) when there is none.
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
