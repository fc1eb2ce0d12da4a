/*
 * Contract for a compiled template expression. Initialize receives the template and the input
 * component, and Eval returns the expression's value as a string. The Generate, GenerateIf and
 * WriteIf helpers produce segment output or text for components.
 */
using System;
using System.Collections.Generic;

namespace RentaRel.TemplateEngine
{
	public interface ITemplateExpression
	{
		ITemplateInputComponent Input { get; }
		TemplateVariableCollection Variables { get; }
		ComponentVariableSet ComponentVariables { get; }
		
		string Generate( string segmentId, IEnumerable<ITemplateInputComponent> components );
		string Generate( string segmentId, ITemplateInputComponent component, params Predicate<ITemplateInputComponent>[] componentCriteria );
		string GenerateIf( string segmentId, ITemplateInputComponent component, params Predicate<ITemplateInputComponent>[] componentCriteria );
		/// <summary>
		/// This overload takes criteria that are already evaluated to booleans, while the one above
		/// takes predicates that are applied to the component.
		/// </summary>
		string GenerateIf( string segmentId, ITemplateInputComponent component, params bool[] evaluatedComponentCriteria );
		string GenerateIf( string segmentId, IEnumerable<ITemplateInputComponent> components,
			ITemplateInputComponent criteriaParameter, params Predicate<ITemplateInputComponent>[] criteria );

		string WriteIf( string text, ITemplateInputComponent component, params Predicate<ITemplateInputComponent>[] componentCriteria );
		string WriteIf( string text, params bool[] evaluatedCriteria );

		void Initialize( ITemplate template, ITemplateInputComponent input );
		
		string Eval();
	}
}
