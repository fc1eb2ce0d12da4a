using System.Collections.Generic;
using System.Reflection;

namespace RentaRel.TemplateEngine
{
	/// <summary>
	/// Compiled expression assemblies by their source text, for the life of the process.
	/// </summary>
	internal static class TemplateExpressionAssemblyCache
	{
		static readonly Dictionary<string,Assembly> assemblies = new Dictionary<string,Assembly>();

		/// <summary>
		/// Null when the source has not been compiled yet.
		/// </summary>
		public static Assembly GetAssembly( string sourceCode )
		{
			lock( assemblies )
			{
				Assembly asm;
				assemblies.TryGetValue( sourceCode, out asm );
				return asm;
			}
		}

		public static void SetAssembly( string sourceCode, Assembly asm )
		{
			lock( assemblies )
			{
				assemblies[ sourceCode ] = asm;
			}
		}
	}
}
