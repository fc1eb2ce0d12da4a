using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace RentaRel.BusinessLayer
{
    /// <summary>
    /// Creates the text source over the business layer's own Messages resources. Catalog binds
    /// <see cref="EnsureInstance"/> by name as the <see cref="TextSourceInitializer"/> of the
    /// business layer's entities.
    /// </summary>
    internal static class MessageHelper
    {
        public static ITextSource CreateDefaultSource()
        {
            // The resource base name must match the embedded Messages resource in this assembly,
            // or lookups fail at run time.
            ResourceManager manager = new ResourceManager(@"RentaRel.BusinessLayer.Messages", Assembly.GetAssembly(typeof(MessageHelper)));

            return new TextResource(manager);
        }

        public static void EnsureInstance(
            ref ITextSource messageSource,
            ref String messageSourceCultureName)
        {
            // Only the first call creates the source; later calls leave an existing source and
            // culture name untouched.
            if (messageSource == null)
            {
                messageSource = MessageHelper.CreateDefaultSource();
                // A preset culture name wins; otherwise the name is filled in from the source's
                // own culture so both refs agree.
                if (messageSourceCultureName != null)
                    messageSource.CurrentCulture = new CultureInfo(messageSourceCultureName);
                else if (messageSource.CurrentCulture != null)
                    messageSourceCultureName = messageSource.CurrentCulture.Name;
            }
        }
    }
}
