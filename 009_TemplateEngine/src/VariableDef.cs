using RentaRel.TemplateEngine;

/// <summary>
/// A template variable as written in the template file; becomes a <see cref="TemplateVariableInfo"/>.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://raldelia.hr/RentaRel/TemplateEngine/Template.xsd")]
public class VariableDef {
	
	[System.Xml.Serialization.XmlAttributeAttribute()]
	public string Name;
	
	[System.Xml.Serialization.XmlAttributeAttribute()]
	public string DefaultValue;
	
	[System.Xml.Serialization.XmlAttributeAttribute()]
	public string Description;
	
	[System.Xml.Serialization.XmlElementAttribute("AllowedValue")]
	public NameValuePair[] AllowedValues;
}
