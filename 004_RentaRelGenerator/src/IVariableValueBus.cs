using System;

namespace RentaRel.Generator
{
    /// <summary>
    /// Holds variables for use by the code generation engine.
    /// </summary>
    public interface IVariableValueBus
    {
        /// <summary>
        /// Gets the variable value by variable name.
        /// </summary>
        string PullVariableValue(string variableName);

        /// <summary>
        /// Is raised when variable value is changed.
        /// </summary>
        event EventHandler<EventArgs<Pair<string, string>>> VariableValuePushed;
        /// <summary>
        /// Replaces a value for a variable bearing the specified name.
        /// </summary>
        void PushVariableValue(string name, string value);
    }
}
