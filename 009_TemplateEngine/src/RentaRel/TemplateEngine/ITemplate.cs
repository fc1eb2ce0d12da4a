/*
 * Contracts for a template read from XML. ITemplateData exposes the template's header, namespaces,
 * referenced assemblies, segments, settings, variables and component variable definitions.
 * ITemplate adds loading, input checks, running, and queries on which component variables apply to
 * an input component. Each Run and IsValidInputComponent pair takes either a wrapped input
 * component or a raw object.
 */
using System.IO;
using System.Collections.Generic;

namespace RentaRel.TemplateEngine
{
	public interface ITemplate : ITemplateData
	{
		string XmlContent { get; }
		void ReadXml( string fileName );
		
		bool IsValidInputComponent( ITemplateInputComponent input );
		bool IsValidInputComponent( object obj );
		
		/// <summary>
		/// Run either writes its output to the given writer or, in the two overloads below, returns
		/// that output as a string.
		/// </summary>
		void Run( StreamWriter output, ITemplateInputComponent input );
		void Run( StreamWriter output, object obj );
		
		string Run( ITemplateInputComponent input );
		string Run( object obj );
		
		IEnumerable<TemplateComponentVariableDefinition> GetComponentVariablesUsedFor( ITemplateInputComponent inputComponent );
		bool IsComponentVariableUsedFor( TemplateComponentVariableDefinition componentVariable, ITemplateInputComponent inputComponent );
		bool IsComponentVariableUsedFor( string componentVariableName, ITemplateInputComponent inputComponent );
	}

	public interface ITemplateData
	{
		TemplateHeader Header { get; }
		string[] Namespaces { get; }
		string[] ReferencedAssemblies { get; }
		IEnumerable<TemplateSegment> Segments { get; }
		IDictionary<string,TemplateSetting> Settings { get; }
		IDictionary<string,TemplateVariableInfo> Variables { get; }
		IEnumerable<TemplateComponentVariableDefinition> ComponentVariableDefinitions { get; }
		IDictionary<string,IDictionary<string,string>> AllComponentVariables { get; set; }
		
		string GetVariable( string variableName );
		string GetSetting( string settingKey );
	}
}
