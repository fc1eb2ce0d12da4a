using System.Xml.Serialization;

namespace RentaRel.TemplateEngine
{
	/// <summary>
	/// Title, description and family of a template, as shown to the user.
	/// </summary>
	[XmlType( Namespace = Template.XmlNamespace )]
	public sealed class TemplateHeader
	{
		public string Title { get; set; }
		public string Description { get; set; }
		public FamilyDef Family { get; set; }
	}
}
