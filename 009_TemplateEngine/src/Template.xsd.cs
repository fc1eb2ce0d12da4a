#pragma warning disable 1591

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
[System.SerializableAttribute()]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://raldelia.hr/RentaRel/TemplateEngine/Template.xsd")]
public enum FamilyDef {
	
	OrmConfig,
	
	SP,
	
	ORM,
	
	EntityUI,
	
	Other,
}
