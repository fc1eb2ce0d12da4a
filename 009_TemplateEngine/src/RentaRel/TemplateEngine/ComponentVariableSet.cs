using System.Collections.Generic;

namespace RentaRel.TemplateEngine
{
	/// <summary>
	/// Component variable values of one component: the values set for it, or else the defaults of
	/// the template's definitions.
	/// </summary>
	public sealed class ComponentVariableSet
	{
		readonly IEnumerable<TemplateComponentVariableDefinition> definitions;
		readonly IDictionary<string,string> values;

		/// <param name="values">Values set for the component by variable name; may be null.</param>
		public ComponentVariableSet( IEnumerable<TemplateComponentVariableDefinition> definitions, IDictionary<string,string> values )
		{
			this.definitions = definitions;
			this.values = values;
		}

		/// <summary>
		/// A null value set for the component stands for the default; an unknown name gives null.
		/// </summary>
		public string this[ string variableName ]
		{
			get
			{
				string value;
				if ( values!=null && values.TryGetValue( variableName, out value ) && value!=null )
				{
					return value;
				}
				foreach( TemplateComponentVariableDefinition definition in definitions )
				{
					if ( definition.Name==variableName ) return definition.DefaultValue;
				}
				return null;
			}
		}
	}
}
