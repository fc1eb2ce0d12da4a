using System;
using System.Reflection;

namespace RentaRel.TemplateEngine
{
	internal static class ReflectionUtil
	{
		/// <summary>
		/// Loads the assembly by its (full or simple) name and calls the constructor matching the
		/// arguments.
		/// </summary>
		public static object CreateInstance( string assemblyString, string className, object[] ctorArgs )
		{
			Type type = Assembly.Load( assemblyString ).GetType( className, true );
			return Activator.CreateInstance( type, ctorArgs );
		}
	}
}
