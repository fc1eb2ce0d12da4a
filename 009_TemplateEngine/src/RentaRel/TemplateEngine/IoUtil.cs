using System;
using System.IO;
using System.Reflection;

namespace RentaRel.TemplateEngine
{
	internal static class IoUtil
	{
		/// <summary>
		/// Folder of the running program; where there is no entry assembly (a test runner's or a
		/// web host's application domain), the domain's base folder.
		/// </summary>
		public static string GetExecutableDirectory()
		{
			Assembly entry = Assembly.GetEntryAssembly();
			return entry!=null ? Path.GetDirectoryName( entry.Location ) : AppDomain.CurrentDomain.BaseDirectory;
		}
	}
}
