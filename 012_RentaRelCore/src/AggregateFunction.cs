/*
 * Holds an aggregate call's name, argument items, DISTINCT flag and result alias. Rendering is
 * handed to the aggregate renderer that DbmsComponentFactory supplies for the target DBMS, and the
 * renderer gets this object so it can read those values through the properties.
 * AggregateFunctionFactory builds COUNT with an empty argument array.
 */
using System;
using System.Text;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core
{
    /// <summary>
    /// An aggregate function, rendered by the DBMS's aggregate function renderer.
    /// </summary>
    [Serializable]
    internal sealed class AggregateFunction : IDbAggregateFunction
    {
        private readonly string name;
        private readonly PredicateItem[] arguments;
        private readonly bool distinct;
        private readonly string alias;

        public AggregateFunction(string name, PredicateItem[] arguments, bool distinct, string alias)
        {
            this.name = name;
            // The caller's array reference is kept as is, so later changes to its elements show up
            // in the rendered SQL.
            this.arguments = arguments;
            this.distinct = distinct;
            this.alias = alias;
        }

        public string Name
        {
            get { return this.name; }
        }

        public PredicateItem[] Arguments
        {
            get { return this.arguments; }
        }

        public bool Distinct
        {
            get { return this.distinct; }
        }

        public string Alias
        {
            get { return this.alias; }
        }

        public void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            DbmsComponentFactory.GetComponent<IAggregateFunctionRenderer>(dbms).Render(this, dbms, output, parameters);
        }
    }
}
