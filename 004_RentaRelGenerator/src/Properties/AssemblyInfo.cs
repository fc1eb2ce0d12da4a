using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("RentaRel.Generator")]
[assembly: AssemblyDescription("Generates code from database schemas and .NET assemblies with templates.")]
[assembly: AssemblyProduct("RentaRel")]
// The version is shown in the main window's title.
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("RentaRel.Generator.Tests")]
