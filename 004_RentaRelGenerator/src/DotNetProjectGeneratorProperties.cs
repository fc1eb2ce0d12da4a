using System.Collections.Generic;
using System.Reflection;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator
{
	// <summary>
	// Properties for the .NET project generator.
	// </summary>
	// <threadsafety static="true" instance="false"/>
	internal sealed class DotNetProjectGeneratorProperties : ICodeGeneratorProperties
	{
		/// <summary> Names of classes to generate code for (fully qualified with namespaces). </summary>
		public string[] SelectedItems { set; get; }

		/// <summary> Item templates are for generating one file per one class. Each generator specifies what object type is accepted. </summary>
		public ITemplate[] ItemTemplates { set; get; }

		/// <summary> Mandatory. Path to the folder where outputs should be written. Ends with slash. </summary>
		public string OutputFolder { get; set; }

		/// <summary> An optional key-in-component-value-in-variables dictionary with all component-related variables (in addition to settings). Nested dictionary. </summary>
		public IDictionary<string /* componentName */, IDictionary<string /* variableName */, string>> AllComponentVariables { set; get; }

		/// <summary> .Net Assembly loaded with the assembly loader. All of the above class names are taken from this assembly. </summary>
		public Assembly LoadedAssembly { set; get; }

		/// <summary>
		/// Returns every rule that fails rather than stopping at the first, so the caller can show
		/// all problems at once. An empty array means the properties are usable.
		/// </summary>
		public string[] Validate()
		{
			List<string> errorList = new List<string>();
            if (this.LoadedAssembly == null)
                errorList.Add(Messages.DotNetProjectGeneratorProperties_LoadedAssemblyRequired);

            // An empty selection is rejected as well as null, because generation would have no
            // objects to pass to the templates.
            if (this.SelectedItems == null || this.SelectedItems.Length == 0)
                errorList.Add(Messages.DotNetProjectGeneratorProperties_ListOfSelectedClassesIsNull);

            // The generator's constructor iterates this array without a null check, so at least
            // one template must be present.
            if (this.ItemTemplates == null || this.ItemTemplates.Length == 0)
                errorList.Add(Messages.DotNetProjectGeneratorProperties_ItemTemplates_AtLeastOneRequired);

            // Only emptiness is checked here; the trailing backslash is added by the generator,
            // not enforced.
            if (string.IsNullOrEmpty(this.OutputFolder))
                errorList.Add(Messages.DotNetProjectGeneratorProperties_OutputFolderMustBeDefined);

			return errorList.ToArray();
		}
	}
}
