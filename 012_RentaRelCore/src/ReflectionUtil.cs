using System;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace RentaRel.Core
{
    /// <summary>
    /// Loads types by assembly and type name.
    /// </summary>
    internal static class ReflectionUtil
    {
        /// <summary>
        /// Loads the assembly by its name and returns the named type from it, public or not.
        /// </summary>
        /// <exception cref="TypeLoadException">The assembly cannot be loaded or has no such type.</exception>
        public static Type LoadType(string assemblyName, string typeName)
        {
            Type type = null;
            Exception loadError = null;
            try
            {
                type = Assembly.Load(assemblyName).GetType(typeName, false);
            }
            catch (IOException e)
            {
                // FileNotFoundException and FileLoadException: the assembly is absent or cannot be loaded.
                loadError = e;
            }
            catch (BadImageFormatException e)
            {
                loadError = e;
            }

            if (type == null)
                throw new TypeLoadException(string.Format(CultureInfo.CurrentCulture, Messages.ReflectionUtil_CannotFindTypeXInAssemblyY, typeName, assemblyName), loadError);
            return type;
        }
    }
}
