/*
 * Picks an entity security provider for each object type. The static constructor builds one
 * default provider, first through ReflectionUtil.TryCreateInstanceFromAppSettings with two
 * settings keys, then from a fixed assembly and type name. RegisterProvider stores custom
 * providers by object type, and GetProvider returns the custom one or falls back to the default.
 */
using System;
using System.Collections.Generic;

namespace RentaRel.BusinessLayer
{
    public static class SecurityProviderFactory
    {
        static SecurityProviderFactory()
        {
            DefaultProvider = ReflectionUtil.TryCreateInstanceFromAppSettings(
                "RentaRel.BusinessLayer.SecurityProviderFactory.DefaultProviderAssembly",
                "RentaRel.BusinessLayer.SecurityProviderFactory.DefaultProviderClass") as IEntitySecurityProvider;
            if (DefaultProvider == null)
            {
                DefaultProvider = 
                    (IEntitySecurityProvider)ReflectionUtil.TryCreateInstance(
                    "RentaRel.BusinessLayer", 
                    "RentaRel.BusinessLayer.EntitySecurityProvider");
            }
            // If both attempts yield null, the type initializer fails, so any later use of this
            // class throws TypeInitializationException.
            if (DefaultProvider == null)
            {
                throw new InvalidProgramException("Cannot create default IEntitySecurityProvider instance.");
            }
        }

        private static Dictionary<string, IEntitySecurityProvider> customProviders = new Dictionary<string, IEntitySecurityProvider>();
        public static readonly IEntitySecurityProvider DefaultProvider;

        public static IEntitySecurityProvider GetProvider(string objectType)
        {
            IEntitySecurityProvider provider;
            // When no entry exists, provider stays null and the ?? hands back DefaultProvider; a
            // null objectType makes the dictionary throw.
            customProviders.TryGetValue(objectType, out provider);
            return provider ?? DefaultProvider;
        }

        public static void RegisterProvider(string objectType, IEntitySecurityProvider provider)
        {
            if (string.IsNullOrEmpty(objectType))
            {
                throw new ArgumentNullException("objectType", "Object type must be specified.");
            }
            if (provider == null)
            {
                throw new ArgumentNullException("provider", "Security provider must be specifed.");
            }
            bool providerExists = customProviders.ContainsKey(objectType);
            // Because the key is checked before writing, the first provider registered for a type
            // is kept and later ones are silently ignored.
            if (!providerExists) lock (customProviders)
            {
                customProviders[objectType] = provider;
            }
        }
    }
}
