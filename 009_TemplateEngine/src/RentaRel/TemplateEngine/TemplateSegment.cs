using System.Xml.Serialization;

namespace RentaRel.TemplateEngine
{
	/// <summary>
	/// A named piece of template text; every text between a pair of '$' in the body is a C#
	/// expression whose value replaces it.
	/// </summary>
	[XmlType( Namespace = Template.XmlNamespace )]
	public sealed class TemplateSegment
	{
		[XmlAttribute]
		public string Id { get; set; }

		[XmlText]
		public string Body { get; set; }
	}
}
