using System;
using System.Data;
using System.Text;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core
{
    /// <summary>
    /// Tests a text column against a pattern: "column LIKE pattern", rendered by the DBMS's like predicate renderer.
    /// </summary>
    [Serializable]
    public sealed class LikePredicate : IRenderSql
    {
        private readonly PredicateItem[] predicateItems;
        private readonly bool negate;

        /// <summary>
        /// Creates the predicate; the pattern, with its % and _ wildcards, goes into a parameter.
        /// </summary>
        public LikePredicate(IDbColumn field, string pattern, bool negate)
        {
            this.predicateItems = new PredicateItem[] { new PredicateItem(field), new PredicateItem(pattern, DbType.String, 0, field.GetPrefixedAlias()) };
            this.negate = negate;
        }

        /// <summary>The column and the parameter that holds the pattern.</summary>
        public PredicateItem[] PredicateItems
        {
            get { return this.predicateItems; }
        }

        /// <summary>Whether the predicate is NOT LIKE.</summary>
        public bool Negate
        {
            get { return this.negate; }
        }

        public void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            DbmsComponentFactory.GetComponent<ILikePredicateRenderer>(dbms).Render(this, dbms, output, parameters);
        }
    }
}
