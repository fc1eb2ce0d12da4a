using System;
using System.Collections.Generic;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.MySql
{
	/// <summary>
	/// Maps each component interface to its MySQL implementation, or to the generic one where MySQL
	/// needs nothing of its own.
	/// </summary>
	internal sealed class MySqlComponentProvider : IDbmsComponentProvider
	{
		/// <summary>
		/// Built once per AppDomain and shared by all callers, so no component keeps per-call state.
		/// </summary>
		private static readonly Dictionary<Type, object> Components = CreateComponents();

		private static Dictionary<Type, object> CreateComponents()
		{
			Dictionary<Type, object> components = new Dictionary<Type, object>();
			components[typeof(IDbCommandBuilder)] = new MySqlCommandBuilder();
			components[typeof(IDataAdapterBuilder)] = new MySqlDataAdapterBuilder();
			components[typeof(IParameterRenderer)] = new MySqlParameterRenderer();
			components[typeof(IFunctionRenderer)] = GenericDbmsComponents.NewFunctionRenderer();
			components[typeof(IAggregateFunctionRenderer)] = GenericDbmsComponents.NewAggregateFunctionRenderer();
			components[typeof(IColumnRenderer)] = new MySqlColumnRenderer();
			components[typeof(ITableRenderer)] = new MySqlTableRenderer();
			components[typeof(IContainsPredicateRenderer)] = GenericDbmsComponents.NewContainsPredicateRenderer();
			components[typeof(ILikePredicateRenderer)] = GenericDbmsComponents.NewLikePredicateRenderer();
			components[typeof(IFromClauseRenderer)] = GenericDbmsComponents.NewFromClauseRenderer();
			components[typeof(IInserter)] = new MySqlInserter();
			components[typeof(ISelectRenderer)] = new MySqlSelectRenderer();
			components[typeof(IUpdater)] = GenericDbmsComponents.NewUpdater();
			components[typeof(IDeleteRenderer)] = GenericDbmsComponents.NewDeleteRenderer();
			components[typeof(IHierarchicalQueryExecutor)] = GenericDbmsComponents.NewHierarchicalQueryExecutor();
			components[typeof(IConnectionProviderBuilder)] = new MySqlConnectionProviderBuilder();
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
