using System.Collections.Generic;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator
{
    /// <summary>
    /// An interface for objects that hold properties of code generators.
    /// </summary>
    public interface ICodeGeneratorProperties
    {
        /// <summary>
        /// List of selected items chosen for code generation.
        /// </summary>
        string[] SelectedItems { get; set; }

        /// <summary>
        /// Item templates used during code generation.
        /// </summary>
        ITemplate[] ItemTemplates { get; set; }
        
        /// <summary>
        /// Output folder (directory) where code will by output.
        /// </summary>
        string OutputFolder { get; set; }

        /// <summary>
        /// Validate the code generator properties.
        /// </summary>
        string[] Validate();

        /// <summary>
        /// Variables used during code generation. Usually set per application.
        /// </summary>
        IDictionary<string, IDictionary<string, string>> AllComponentVariables { get; set; }
    }
}
