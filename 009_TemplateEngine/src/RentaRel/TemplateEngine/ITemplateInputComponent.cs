/*
 * Describes a node in a tree of wrapped input objects, with its name, type, instance, kind, parent
 * and root. Children can be queried and tested for, filtered by component type, by a start index
 * and maximum count, and by predicates. ITemplateInputComponentBuilder turns a raw object into
 * such a component and reports whether it can handle that object.
 */
using System;
using System.Collections.Generic;

namespace RentaRel.TemplateEngine
{
	public interface ITemplateInputComponent
	{
		string Name { get; }
		Type Class { get; }
		object Instance { get; }
		ComponentType Type { get; }
		ITemplateInputComponent Parent { get; }
		ITemplateInputComponent Root { get; }
		ITemplateData CurrentTemplateData { get; set; }
		string FullName { get; }

		IEnumerable<ITemplateInputComponent> GetChildren();
		IEnumerable<ITemplateInputComponent> GetChildren( ComponentType type );
		IEnumerable<ITemplateInputComponent> GetChildren( ComponentType type, int startAt, int maxCount );
		/// <summary>
		/// Criteria are passed as a params array of predicates, so a caller may give several of
		/// them or none.
		/// </summary>
		IEnumerable<ITemplateInputComponent> GetChildren( params Predicate<ITemplateInputComponent>[] criteria );
		IEnumerable<ITemplateInputComponent> GetChildren( int startAt, int maxCount, params Predicate<ITemplateInputComponent>[] criteria );
		IEnumerable<ITemplateInputComponent> GetChildren( ComponentType type, params Predicate<ITemplateInputComponent>[] criteria );
		IEnumerable<ITemplateInputComponent> GetChildren( ComponentType type, int startAt, int maxCount, params Predicate<ITemplateInputComponent>[] criteria );
		bool ExistsChild();
		bool ExistsChild( ComponentType type );
		bool ExistsChild( params Predicate<ITemplateInputComponent>[] criteria );
		bool ExistsChild( ComponentType type, params Predicate<ITemplateInputComponent>[] criteria );
		
		string GetComponentVariable( string componentVariableName );
		ComponentVariableSet ComponentVariables { get; }
	}
	
	public interface ITemplateInputComponentBuilder 
	{
		/// <summary>
		/// Build wraps the object in a component; IsCompatibleItem reports whether this builder
		/// handles the given object.
		/// </summary>
		ITemplateInputComponent Build( object instance );
		bool IsCompatibleItem( object instance );
	}
}
