using System;
using System.Collections.Generic;
using System.Text;

namespace RentaRel.TemplateEngine
{
	/// <summary>
	/// Base class of the expression classes that <see cref="TemplateCompiler"/> generates; the
	/// generated Eval returns the value of one template expression, which can use the members
	/// below.
	/// </summary>
	public abstract class TemplateExpressionBase : ITemplateExpression
	{
		Template template;

		public ITemplateInputComponent Input { get; private set; }

		public TemplateVariableCollection Variables { get; private set; }

		public ComponentVariableSet ComponentVariables
		{
			get { return Input.ComponentVariables; }
		}

		public void Initialize( ITemplate template, ITemplateInputComponent input )
		{
			this.template = (Template)template;
			Input = input;
			Variables = new TemplateVariableCollection( template.Variables );
		}

		public abstract string Eval();

		/// <summary>
		/// The segment's text for each component, joined.
		/// </summary>
		public string Generate( string segmentId, IEnumerable<ITemplateInputComponent> components )
		{
			StringBuilder result = new StringBuilder();
			foreach( ITemplateInputComponent component in components )
			{
				result.Append( template.Generate( segmentId, component ) );
			}
			return result.ToString();
		}

		/// <summary>
		/// The segment's text for each child of the component that meets every criterion.
		/// </summary>
		public string Generate( string segmentId, ITemplateInputComponent component, params Predicate<ITemplateInputComponent>[] componentCriteria )
		{
			return Generate( segmentId, component.GetChildren( componentCriteria ) );
		}

		/// <summary>
		/// The segment's text for the component itself if it meets every criterion, else "".
		/// </summary>
		public string GenerateIf( string segmentId, ITemplateInputComponent component, params Predicate<ITemplateInputComponent>[] componentCriteria )
		{
			return Meets( component, componentCriteria ) ? template.Generate( segmentId, component ) : String.Empty;
		}

		public string GenerateIf( string segmentId, ITemplateInputComponent component, params bool[] evaluatedComponentCriteria )
		{
			return AllTrue( evaluatedComponentCriteria ) ? template.Generate( segmentId, component ) : String.Empty;
		}

		/// <summary>
		/// The segment's text for each component if criteriaParameter meets every criterion, else "".
		/// </summary>
		public string GenerateIf( string segmentId, IEnumerable<ITemplateInputComponent> components,
			ITemplateInputComponent criteriaParameter, params Predicate<ITemplateInputComponent>[] criteria )
		{
			return Meets( criteriaParameter, criteria ) ? Generate( segmentId, components ) : String.Empty;
		}

		public string WriteIf( string text, ITemplateInputComponent component, params Predicate<ITemplateInputComponent>[] componentCriteria )
		{
			return Meets( component, componentCriteria ) ? text : String.Empty;
		}

		public string WriteIf( string text, params bool[] evaluatedCriteria )
		{
			return AllTrue( evaluatedCriteria ) ? text : String.Empty;
		}

		static bool Meets( ITemplateInputComponent component, Predicate<ITemplateInputComponent>[] criteria )
		{
			return Array.TrueForAll( criteria, delegate( Predicate<ITemplateInputComponent> criterion ) { return criterion( component ); } );
		}

		static bool AllTrue( bool[] values )
		{
			return Array.TrueForAll( values, delegate( bool value ) { return value; } );
		}
	}
}
