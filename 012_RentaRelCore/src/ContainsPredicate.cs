using System;
using System.Data;
using System.Globalization;
using System.Text;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core
{
    /// <summary>
    /// A full-text search of a term in a text column, rendered by the DBMS's contains predicate renderer: with the
    /// DBMS's full-text engine where it is enabled, otherwise as LIKE.
    /// </summary>
    [Serializable]
    public sealed class ContainsPredicate : IRenderSql
    {
        private readonly ContainsTermType termType;
        private readonly PredicateItem[] predicateItems;
        private readonly bool negate;

        /// <summary>
        /// Creates the predicate; the term goes into a parameter of the column's type.
        /// </summary>
        /// <exception cref="ArgumentNullException">The column or the term is null.</exception>
        /// <exception cref="ArgumentException">The column is not textual, or the term holds a double quote, tab or line break.</exception>
        public ContainsPredicate(ContainsTermType termType, IDbColumn field, string term, bool negate)
        {
            if (field == null || term == null)
                throw new ArgumentNullException(field == null ? "field" : "term", Messages.ContainsPredicate_NullIsNotAllowed);
            if (field.DbType != DbType.String && field.DbType != DbType.AnsiString
                && field.DbType != DbType.StringFixedLength && field.DbType != DbType.AnsiStringFixedLength)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Messages.ContainsPredicate_FieldXIsNotTextual, field.ColumnName), "field");
            if (term.IndexOfAny(new char[] { '"', '\t', '\n', '\r' }) >= 0)
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, Messages.ContainsPredicate_TermIsNotValid, "\""), "term");

            this.termType = termType;
            this.predicateItems = new PredicateItem[] { new PredicateItem(field), new PredicateItem(term, field.DbType, field.MaxLengthIfText, field.GetPrefixedAlias()) };
            this.negate = negate;
        }

        public ContainsTermType TermType
        {
            get { return this.termType; }
        }

        /// <summary>The column and the parameter that holds the term.</summary>
        public PredicateItem[] PredicateItems
        {
            get { return this.predicateItems; }
        }

        /// <summary>Whether the predicate is NOT CONTAINS.</summary>
        public bool Negate
        {
            get { return this.negate; }
        }

        public void Render(DbmsType dbms, StringBuilder output, DbParameterCollection parameters)
        {
            DbmsComponentFactory.GetComponent<IContainsPredicateRenderer>(dbms).Render(this, dbms, output, parameters);
        }
    }
}
