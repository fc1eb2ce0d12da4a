using System.Collections.Generic;

namespace RentaRel.TemplateEngine
{
	/// <summary>
	/// Current values of a template's variables, read by name in expressions: $Variables["X"]$.
	/// </summary>
	public sealed class TemplateVariableCollection
	{
		readonly IDictionary<string,TemplateVariableInfo> variables;

		public TemplateVariableCollection( IDictionary<string,TemplateVariableInfo> variables )
		{
			this.variables = variables;
		}

		/// <summary>
		/// Throws KeyNotFoundException naming the variable when the template does not define it.
		/// </summary>
		public string this[ string variableName ]
		{
			get
			{
				TemplateVariableInfo info;
				if ( !variables.TryGetValue( variableName, out info ) )
				{
					throw new KeyNotFoundException( "Template variable not defined: " + variableName );
				}
				return info.Value;
			}
		}
	}
}
