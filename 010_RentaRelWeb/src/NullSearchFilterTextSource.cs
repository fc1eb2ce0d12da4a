/*
 * Supplies one shared ISearchFilterTextSource in which every text, caption and tooltip property
 * returns null. The instance is created once in a static field and handed out through GetInstance,
 * so all callers receive the same object.
 */
using System;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    internal class NullSearchFilterTextSource : ISearchFilterTextSource
    {
        /// <summary>
        /// Built during type initialization, which the runtime runs once, so sharing it needs no
        /// locking.
        /// </summary>
        private static NullSearchFilterTextSource instance = new NullSearchFilterTextSource();

        /// <summary>
        /// Private, so GetInstance is the only way to obtain this type.
        /// </summary>
        private NullSearchFilterTextSource() { }

        public static NullSearchFilterTextSource GetInstance()
        {
            return instance;
        }

        #region ISearchFilterTextSource Members

        /// <summary>
        /// Null rather than an empty string; a caller that picks a default with ?? takes its
        /// default for this and for every property below.
        /// </summary>
        public String AddWithOrText { get { return null; } }

        public String InvertFilterText { get { return null; } }

        public String AnyWordOrPhraseText { get { return null; } }

        public String SearchButtonText { get { return null; } }

        public String ResetButtonText { get { return null; } }

        public String FindFilterButtonText { get { return null; } }

        public String SaveButtonText { get { return null; } }

        public String OpenPredefinedFilterText { get { return null; } }

        public String TextSearchModeDefaultCaption { get { return null; } }

        public String TextSearchModeBeginningOfTextCaption { get { return null; } }

        public String TextSearchModeAnywhereInTextCaption { get { return null; } }

        public String TextSearchModeExactMatchCaption { get { return null; } }

        public String IsNullText { get { return null; } }

        public String IsNullToolTip { get { return null; } }

        public String AnyWordOrPhraseToolTip { get { return null; } }

        public String AddWithOrToolTip { get {  return null; } }

        public String InvertFilterToolTip { get { return null; } }

        public String ShowAdvancedOptionsCaption { get { return null; } }

        public String HideAdvancedOptionsCaption { get { return null; } }

        #endregion
    }
}
