using System;
using RentaRel.Core;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Base class of the builders of the search engines of a table: search screens and lookups.
    /// </summary>
    /// <typeparam name="TMeta">The searched table.</typeparam>
    [Serializable]
    public abstract class SearchEngineBuilderBase<TMeta> : ISearchEngineBuilder
        where TMeta : IDbTable, new()
    {
        /// <summary>
        /// Ensures that a text source exists and that it is set to the given culture. It has the signature of the
        /// namespace's <see cref="RentaRel.BusinessLayer.TextSourceInitializer"/>, so the same methods fit both; in a
        /// derived class both spellings, <c>TextSourceInitializer</c> and
        /// <c>SearchEngineBuilderBase&lt;TMeta&gt;.TextSourceInitializer</c>, name this type.
        /// </summary>
        /// <param name="textSource">The text source; created when null.</param>
        /// <param name="cultureName">The culture name; set to the culture of the text source when null.</param>
        public delegate void TextSourceInitializer(ref ITextSource textSource, ref string cultureName);

        private readonly TMeta table = new TMeta();

        [NonSerialized]
        private ITextSource messageSource;
        private string messageSourceCultureName;

        /// <summary>Gets the searched table.</summary>
        protected TMeta Table
        {
            get { return this.table; }
        }

        /// <summary>Gets the method that creates the source of the captions and sets its culture.</summary>
        protected abstract TextSourceInitializer EnsureMessageSource { get; }

        /// <summary>Creates a search engine with the fields and the rows that the actor may see.</summary>
        public abstract ISearchEngine CreateSearchEngine(IActor actorRequestingData);

        /// <summary>
        /// Gets the caption stored under "Table_Property" in the message source, or the property name.
        /// </summary>
        /// <param name="field">A column of the searched table.</param>
        protected string GetFieldCaption(IDbColumn field)
        {
            if (this.messageSource == null)
                EnsureMessageSource(ref this.messageSource, ref this.messageSourceCultureName);
            return this.messageSource.GetString(field.Table.TableName + "_" + field.PropertyName) ?? field.PropertyName;
        }
    }
}
