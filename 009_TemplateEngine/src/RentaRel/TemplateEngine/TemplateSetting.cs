using System.Xml.Serialization;

namespace RentaRel.TemplateEngine
{
	/// <summary>
	/// A fixed key/value pair of a template, not editable by the user (unlike a variable).
	/// </summary>
	[XmlType( Namespace = Template.XmlNamespace )]
	public sealed class TemplateSetting
	{
		[XmlAttribute]
		public string Key { get; set; }

		[XmlAttribute]
		public string Value { get; set; }
	}
}
