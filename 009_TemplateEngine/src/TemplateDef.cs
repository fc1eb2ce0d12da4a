using RentaRel.TemplateEngine;

/// <summary>
/// Root element of a template file (*.eltemplate); read by <see cref="Template.ReadXml"/>.
/// </summary>
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://raldelia.hr/RentaRel/TemplateEngine/Template.xsd")]
[System.Xml.Serialization.XmlRootAttribute("Template", Namespace="http://raldelia.hr/RentaRel/TemplateEngine/Template.xsd", IsNullable=false)]
public class TemplateDef {
	
	public TemplateHeader Header;
	
	[System.Xml.Serialization.XmlArrayItemAttribute("Namespace")]
	public string[] Namespaces;
	
	[System.Xml.Serialization.XmlArrayItemAttribute("Assembly")]
	public string[] ReferencedAssemblies;
	
	public CodeDomProviderInfo CodeDomProvider;
	
	public InputComponentCriteriaDef InputComponentCriteria;
	
	[System.Xml.Serialization.XmlArrayItemAttribute("Variable")]
	public VariableDef[] Variables;
	
	[System.Xml.Serialization.XmlArrayItemAttribute("Setting")]
	public TemplateSetting[] Settings;
	
	[System.Xml.Serialization.XmlArrayItemAttribute("ComponentVariable")]
	public TemplateComponentVariableDefinition[] ComponentVariables;
	
	/// <summary>
	/// The first segment is the one a template run starts with.
	/// </summary>
	[System.Xml.Serialization.XmlArrayItemAttribute("Segment")]
	public TemplateSegment[] Segments;
}
