/*
 * Loads assemblies and creates objects from them while both the process current directory and
 * AppMain.AsmDependenciesDirectory point at the assembly's own folder. That way AppMain's resolver
 * finds dependency DLLs placed beside the assembly. Both values are restored in finally blocks,
 * including when loading or construction throws.
 */
using System;
using System.IO;
using System.Reflection;

namespace RentaRel.Generator {
    internal static class ReflectionUtil {

        public static Assembly LoadAssembly(string filePath) {

            string origCurrDir = Directory.GetCurrentDirectory();
            string origAsmDepsDir = AppMain.AsmDependenciesDirectory;
            try {

                // For C:\plugins\X.dll the dependency folder is C:\plugins.
                string asmDepsDir = Path.GetDirectoryName(filePath);
                Directory.SetCurrentDirectory(asmDepsDir);
                AppMain.AsmDependenciesDirectory = asmDepsDir;

                Assembly assembly = Assembly.LoadFile(filePath);
                // call GetTypes to force type resolution and to check for ReflectionTypeLoadException
                assembly.GetTypes();
                return assembly;

            } finally {
                Directory.SetCurrentDirectory(origCurrDir);
                AppMain.AsmDependenciesDirectory = origAsmDepsDir;
            }
        }

        public static object CreateObjectLocatedIn3rdPartyAssembly(Assembly asm, string fullTypeName) {

            string origCurrDir = Directory.GetCurrentDirectory();
            string origAsmDepsDir = AppMain.AsmDependenciesDirectory;
            string asmLocation = asm.Location;
            try {

                string asmDepsDir = Path.GetDirectoryName(asmLocation);
                Directory.SetCurrentDirectory(asmDepsDir);
                AppMain.AsmDependenciesDirectory = asmDepsDir;
                // Asks for a parameterless instance constructor, public or not.
                ConstructorInfo ctor = asm.GetType(fullTypeName)
                    .GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[0], new ParameterModifier[0]);
                if (ctor == null) {
                    // Types without such a constructor fail with the type name in the message.
                    throw new InvalidOperationException(string.Format(Messages.DotNetProjecGenerator_TypeXDoesntHaveDefaultCtor, fullTypeName));
                }
                // The constructor runs inside the try, so assemblies it pulls in still resolve
                // from the assembly's folder.
                return ctor.Invoke(null);

            } finally {
                Directory.SetCurrentDirectory(origCurrDir);
                AppMain.AsmDependenciesDirectory = origAsmDepsDir;
            }
        }

    }

}
