using System.Xml.Serialization;
using Microsoft.CSharp;

namespace RentaRel.TemplateEngine
{
	/// <summary>
	/// Names the CodeDomProvider that compiles a template's expressions.
	/// </summary>
	[XmlType( Namespace = Template.XmlNamespace )]
	public sealed class CodeDomProviderInfo
	{
		/// <summary>
		/// C# of the running framework, compiler version v4.0.
		/// </summary>
		public static CodeDomProviderInfo DefaultCompiler
		{
			get
			{
				CodeDomProviderInfo info = new CodeDomProviderInfo();
				info.AssemblyString = typeof( CSharpCodeProvider ).Assembly.FullName;
				info.ClassName = typeof( CSharpCodeProvider ).FullName;
				info.CompilerVersion = "v4.0";
				return info;
			}
		}

		[XmlAttribute]
		public string AssemblyString { get; set; }

		[XmlAttribute]
		public string ClassName { get; set; }

		[XmlAttribute]
		public string CompilerVersion { get; set; }
	}
}
