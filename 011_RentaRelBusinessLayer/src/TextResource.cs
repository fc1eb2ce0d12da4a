/*
 * Adapts a ResourceManager to ITextSource, looking keys up either in CurrentCulture or in a
 * culture the caller names.
 */
using System;
using System.Globalization;
using System.Resources;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Text source over a resource manager.
    /// </summary>
    [Serializable]
    public class TextResource : ITextSource
    {
        /// <summary>
        /// Left out of serialization, so a deserialized instance holds null here.
        /// </summary>
        [NonSerialized]
        private ResourceManager resourceManager;

        /// <summary>Initializes a new instance of the TextResource class.</summary>
        public TextResource(ResourceManager resourceManager)
        {
            this.resourceManager = resourceManager;
        }

        public string GetString(string key)
        {
            // While CurrentCulture is null, ResourceManager falls back to the thread's current UI
            // culture.
            return this.resourceManager.GetString(key, this.CurrentCulture);
        }

        public string GetString(string key, CultureInfo culture)
        {
            return this.resourceManager.GetString(key, culture);
        }

        public CultureInfo CurrentCulture { get; set; }
    }
}
