/// <summary>
/// C# boolean expression over Input that an input component must satisfy for the template to
/// accept it.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://raldelia.hr/RentaRel/TemplateEngine/Template.xsd")]
public class InputComponentCriteriaDef {
	
	[System.Xml.Serialization.XmlAttributeAttribute()]
	public string BooleanExpression;
}
