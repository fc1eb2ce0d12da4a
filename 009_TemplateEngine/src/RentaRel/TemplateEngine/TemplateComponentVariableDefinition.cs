using System.Xml.Serialization;

namespace RentaRel.TemplateEngine
{
	/// <summary>
	/// A variable whose value is set per input component (table, field, class...).
	/// </summary>
	[XmlType( Namespace = Template.XmlNamespace )]
	public sealed class TemplateComponentVariableDefinition
	{
		[XmlAttribute]
		public string Name { get; set; }

		[XmlAttribute]
		public string Description { get; set; }

		[XmlAttribute]
		public string DefaultValue { get; set; }

		[XmlElement( "AllowedValue" )]
		public NameValuePair[] AllowedValues { get; set; }

		/// <summary>
		/// C# boolean expression over Input telling which components the variable applies to;
		/// empty means every component.
		/// </summary>
		[XmlAttribute( "UsedFor" )]
		public string UsedForBooleanExpression { get; set; }
	}
}
