using System;
using System.Collections.Generic;
using static RentaRel.Generator.Delegates;

namespace RentaRel.Generator
{
	/// <summary>
	/// Implementation of service that enables communication between code generators and template variables.
	/// </summary>
	internal sealed class VariableValueBus : IVariableValueBus
	{
		/// <summary>
		/// Returns a value of the variable with the given name.
		/// </summary>
		private Function<string, string> variableValueGetter = null;

		/// <summary>
		/// Names of variables whose pushed values are ignored.
		/// </summary>
		private SortedList<string, string> suppresedVariables = new SortedList<string, string>();

		/// <summary>
		/// Constructs a new instance of variable value bus.
		/// </summary>
		/// <param name="variableValueGetter">Returns a value of the variable with the given name.</param>
		/// <param name="suppresedVariables">Names of variables whose pushed values are ignored.</param>
		public VariableValueBus(Function<string, string> variableValueGetter, string[] suppresedVariables)
		{
			// Check if valid value is passed as a method for getting a variable value.
			if (variableValueGetter == null) 
			{
				// The message text lands in the ParamName slot of ArgumentNullException, because
				// the single-string constructor takes a parameter name.
				throw new ArgumentNullException("Variable value getter method is required.");
			}
			else
			{
				// Initialize.
				this.variableValueGetter = variableValueGetter;

				// Store variable name to be supressed.
				foreach (string v in suppresedVariables)
				{
					// SortedList.Add throws ArgumentException on a duplicate name, so a repeated
					// entry in the array fails construction; a null array makes the foreach throw
					// NullReferenceException.
					this.suppresedVariables.Add(v, v);
				}
			}
		}

		#region IVariableValueBus Members

		/// <summary>
		/// Pulls a variable value. This method can be called from code generator so that it can reference to other variables.
		/// </summary>
		/// <param name="variableName">Name of the variable to pull value for.</param>
		/// <returns>Returns a variable value.</returns>
		public string PullVariableValue(string variableName)
		{
			// Get value.
			return variableValueGetter(variableName);
		}

		/// <summary>
		/// Gets raised when variable value is pushed from a code generator. Raised only by code generators that implement 
		/// IVariableValuePusher interface.
		/// </summary>
		public event EventHandler<EventArgs<Pair<string, string>>> VariableValuePushed;

		/// <summary>
		/// Pushs a variable value. This method can be called from code generator that wants to pass the value to 
		/// a global variable.
		/// </summary>
		/// <param name="name">Name of the variable to push value for.</param>
		/// <param name="value">Variable value.</param>
		public void PushVariableValue(string name, string value)
		{
			// Exit if suppressed variable.
			if (suppresedVariables.ContainsKey(name)) return;

			// Raise event.
			if (VariableValuePushed != null)
			{
				// The name and value travel together as one pair, so a single generic event type
				// can carry both.
				Pair<string, string> item = new Pair<string, string>(name, value);
				EventArgs<Pair<string, string>> e = new EventArgs<Pair<string, string>>(item);
				// With no subscribers the pushed value is dropped silently; subscribers run
				// synchronously on the generator's thread.
				VariableValuePushed(this, e);
			}
		}

		#endregion
	}
}
