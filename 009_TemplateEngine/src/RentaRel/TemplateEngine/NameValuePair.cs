using System.Xml.Serialization;

namespace RentaRel.TemplateEngine
{
	/// <summary>
	/// An allowed value of a variable: Name is shown to the user, Value is what the template gets.
	/// </summary>
	[XmlType( Namespace = Template.XmlNamespace )]
	public sealed class NameValuePair
	{
		[XmlAttribute]
		public string Name { get; set; }

		[XmlAttribute]
		public string Value { get; set; }
	}
}
