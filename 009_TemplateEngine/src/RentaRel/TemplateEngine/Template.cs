using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace RentaRel.TemplateEngine
{
	/// <summary>
	/// A template read from a template file (*.eltemplate). Its expressions are compiled on first
	/// use; a run writes the first segment for the input component, other segments being reached
	/// through the Generate methods of the expressions.
	/// </summary>
	public sealed class Template : ITemplate
	{
		internal const string XmlNamespace = "http://raldelia.hr/RentaRel/TemplateEngine/Template.xsd";

		static readonly XmlSerializer serializer = new XmlSerializer( typeof( TemplateDef ) );

		TemplateDef definition = new TemplateDef();
		TemplateExpressionFactory expressions;

		public Template()
		{
			Load( String.Empty, definition );
			AllComponentVariables = new Dictionary<string,IDictionary<string,string>>();
		}

		#region ITemplateData

		public TemplateHeader Header { get; private set; }
		public string[] Namespaces { get; private set; }
		public string[] ReferencedAssemblies { get; private set; }
		public IEnumerable<TemplateSegment> Segments { get; private set; }
		public IDictionary<string,TemplateSetting> Settings { get; private set; }
		public IDictionary<string,TemplateVariableInfo> Variables { get; private set; }
		public IEnumerable<TemplateComponentVariableDefinition> ComponentVariableDefinitions { get; private set; }
		public IDictionary<string,IDictionary<string,string>> AllComponentVariables { get; set; }

		/// <summary>
		/// Current value of the variable; null if the template has no such variable.
		/// </summary>
		public string GetVariable( string variableName )
		{
			TemplateVariableInfo variable;
			return Variables.TryGetValue( variableName, out variable ) ? variable.Value : null;
		}

		/// <summary>
		/// Null if the template has no such setting.
		/// </summary>
		public string GetSetting( string settingKey )
		{
			TemplateSetting setting;
			return Settings.TryGetValue( settingKey, out setting ) ? setting.Value : null;
		}

		#endregion

		#region Read by the compiler

		internal InputComponentCriteriaDef InputComponentCriteria
		{
			get { return definition.InputComponentCriteria; }
		}

		/// <summary>
		/// Null for the default compiler.
		/// </summary>
		internal CodeDomProviderInfo CodeDomProvider
		{
			get { return definition.CodeDomProvider; }
		}

		internal XmlLines XmlLines { get; private set; }

		#endregion

		public string XmlContent { get; private set; }

		/// <summary>
		/// Reads a template file; DTDs are refused and nothing outside the file is resolved.
		/// </summary>
		public void ReadXml( string fileName )
		{
			string xml = File.ReadAllText( fileName );
			Load( xml, (TemplateDef)serializer.Deserialize( new StringReader( xml ) ) );
		}

		void Load( string xml, TemplateDef def )
		{
			definition = def;
			expressions = null;
			XmlContent = xml;
			XmlLines = new XmlLines( xml );
			Header = def.Header ?? new TemplateHeader();
			Namespaces = def.Namespaces ?? new string[0];
			ReferencedAssemblies = def.ReferencedAssemblies ?? new string[0];
			Segments = def.Segments ?? new TemplateSegment[0];
			ComponentVariableDefinitions = def.ComponentVariables ?? new TemplateComponentVariableDefinition[0];
			Settings = new Dictionary<string,TemplateSetting>();
			foreach( TemplateSetting setting in def.Settings ?? new TemplateSetting[0] )
			{
				Settings[ setting.Key ] = setting;
			}
			Variables = new Dictionary<string,TemplateVariableInfo>();
			foreach( VariableDef variable in def.Variables ?? new VariableDef[0] )
			{
				Variables[ variable.Name ] = new TemplateVariableInfo( variable.Name, variable.DefaultValue, variable.Description, variable.AllowedValues );
			}
		}

		#region Validation

		/// <summary>
		/// True when the template has no input criteria or the component meets them.
		/// </summary>
		public bool IsValidInputComponent( ITemplateInputComponent input )
		{
			InputComponentCriteriaDef criteria = definition.InputComponentCriteria;
			return criteria==null || String.IsNullOrEmpty( criteria.BooleanExpression ) || 
				IsTrue( criteria.BooleanExpression, input );
		}

		/// <summary>
		/// False also when no registered builder can turn the object into an input component.
		/// </summary>
		public bool IsValidInputComponent( object obj )
		{
			ITemplateInputComponent input = TemplateInputComponentBuilderRegistry.Build( obj );
			return input!=null && IsValidInputComponent( input );
		}

		public IEnumerable<TemplateComponentVariableDefinition> GetComponentVariablesUsedFor( ITemplateInputComponent inputComponent )
		{
			List<TemplateComponentVariableDefinition> result = new List<TemplateComponentVariableDefinition>();
			foreach( TemplateComponentVariableDefinition componentVariable in ComponentVariableDefinitions )
			{
				if ( IsComponentVariableUsedFor( componentVariable, inputComponent ) ) result.Add( componentVariable );
			}
			return result;
		}

		/// <summary>
		/// A variable without a UsedFor expression is used for every component.
		/// </summary>
		public bool IsComponentVariableUsedFor( TemplateComponentVariableDefinition componentVariable, ITemplateInputComponent inputComponent )
		{
			return String.IsNullOrEmpty( componentVariable.UsedForBooleanExpression ) || 
				IsTrue( componentVariable.UsedForBooleanExpression, inputComponent );
		}

		/// <summary>
		/// False for a name the template does not define.
		/// </summary>
		public bool IsComponentVariableUsedFor( string componentVariableName, ITemplateInputComponent inputComponent )
		{
			foreach( TemplateComponentVariableDefinition componentVariable in ComponentVariableDefinitions )
			{
				if ( componentVariable.Name==componentVariableName ) return IsComponentVariableUsedFor( componentVariable, inputComponent );
			}
			return false;
		}

		bool IsTrue( string booleanExpression, ITemplateInputComponent input )
		{
			return Evaluate( booleanExpression, input )==Boolean.TrueString;
		}

		#endregion

		#region Running

		public void Run( StreamWriter output, ITemplateInputComponent input )
		{
			output.Write( Run( input ) );
		}

		/// <summary>
		/// Throws ArgumentException when no registered builder can turn the object into an input
		/// component.
		/// </summary>
		public void Run( StreamWriter output, object obj )
		{
			output.Write( Run( obj ) );
		}

		public string Run( ITemplateInputComponent input )
		{
			foreach( TemplateSegment segment in Segments )
			{
				return Generate( segment, input );
			}
			throw new InvalidOperationException( Header.Title + ": the template has no segment." );
		}

		public string Run( object obj )
		{
			ITemplateInputComponent input = TemplateInputComponentBuilderRegistry.Build( obj );
			if ( input==null )
			{
				throw new ArgumentException( "No input component builder takes an object of type " + obj.GetType().FullName + ".", "obj" );
			}
			return Run( input );
		}

		/// <summary>
		/// The text of the segment with the given id, each expression replaced by its value for the
		/// component.
		/// </summary>
		internal string Generate( string segmentId, ITemplateInputComponent component )
		{
			foreach( TemplateSegment segment in Segments )
			{
				if ( segment.Id==segmentId ) return Generate( segment, component );
			}
			throw new ArgumentException( Header.Title + ": no segment with id " + segmentId + ".", "segmentId" );
		}

		/// <summary>
		/// Splitting on '$' gives text and expressions in turn, as the compiler reads them; an
		/// expression left open at the end is dropped.
		/// </summary>
		string Generate( TemplateSegment segment, ITemplateInputComponent component )
		{
			string[] parts = ( segment.Body ?? String.Empty ).Split( '$' );
			int partCount = parts.Length % 2==0 ? parts.Length - 1 : parts.Length;
			StringBuilder result = new StringBuilder();
			for( int i = 0; i<partCount; i++ )
			{
				result.Append( i % 2==0 ? parts[ i ] : Evaluate( parts[ i ], component ) );
			}
			return result.ToString();
		}

		string Evaluate( string expression, ITemplateInputComponent input )
		{
			if ( expressions==null )
			{
				expressions = TemplateCompiler.CompileExpressions( this );
			}
			input.CurrentTemplateData = this;
			ITemplateExpression templateExpression = expressions.NewTemplateExpression( expression );
			templateExpression.Initialize( this, input );
			return templateExpression.Eval();
		}

		#endregion
	}
}
