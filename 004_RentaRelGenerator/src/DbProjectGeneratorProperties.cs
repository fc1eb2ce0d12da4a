using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator
{
	// <summary>
	// Properties for the database project generator.
	// </summary>
	// <threadsafety static="true" instance="false"/>
	internal sealed class DbProjectGeneratorProperties : ICodeGeneratorProperties
	{
		/// <summary> Source of the schema: a connected database. </summary>
		public IMetadataSource MetaDataSource { set; get; }

		/// <summary> Names of the tables and views to generate code for. </summary>
		public string[] SelectedItems { set; get; }

		/// <summary> Which of the selected items are views. </summary>
		public string[] SelectedViews { set; get; }

		/// <summary> Optional. Columns whose "Table.Column" matches are left out. </summary>
		public Regex ExcludedColumnsRegex { set; get; }

		/// <summary> Optional. Names of the stored procedures given to the SP & catalog template. </summary>
		public string[] SelectedProcedures { set; get; }

		/// <summary> Item templates write one file per table or view; empty slots are skipped. </summary>
		public ITemplate[] ItemTemplates { set; get; }

		/// <summary> Optional. Writes one file for all tables and the selected stored procedures. </summary>
		public ITemplate SpAndCatalogTemplate { set; get; }

		/// <summary> Mandatory. Path to the folder where outputs should be written. </summary>
		public string OutputFolder { get; set; }

		/// <summary> Maps the database's column types to C# types. </summary>
		public ITypeMapper TypeMapper { get; set; }

		/// <summary> An optional key-in-component-value-in-variables dictionary with all component-related variables. Nested dictionary. </summary>
		public IDictionary<string /* componentName */, IDictionary<string /* variableName */, string>> AllComponentVariables { set; get; }

		/// <summary>
		/// Returns every rule that fails rather than stopping at the first, so the caller can show
		/// all problems at once. An empty array means the properties are usable.
		/// </summary>
		public string[] Validate()
		{
			List<string> errorList = new List<string>();
			if (this.MetaDataSource == null)
				errorList.Add(Messages.DbProjectGeneratorProperties_MetaDataSourceRequired);

			if (this.SelectedItems == null || this.SelectedItems.Length == 0)
				errorList.Add(Messages.DbProjectGeneratorProperties_ListOfSelectedTablesIsEmpty);

			// A collection control with no template loaded gives null slots, which do not count.
			if (this.ItemTemplates == null || Array.TrueForAll(this.ItemTemplates, t => t == null))
				errorList.Add(Messages.DbProjectGeneratorProperties_ItemTemplates_AtLeastOneRequired);

			if (string.IsNullOrEmpty(this.OutputFolder))
				errorList.Add(Messages.DbProjectGeneratorProperties_OutputFolderMustBeDefined);

			if (this.TypeMapper == null)
				errorList.Add(Messages.DbProjectGeneratorProperties_TypeMapperRequired);

			return errorList.ToArray();
		}
	}
}
