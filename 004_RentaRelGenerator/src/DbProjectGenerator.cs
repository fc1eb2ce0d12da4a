using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using RentaRel.Generator.OrmComponents;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator
{
	// <summary>
	// Database project code generator: reads the schema of the selected tables and views, then
	// writes one file per table per item template and one file for each single-file template
	// (the SP & catalog template).
	// </summary>
	// <threadsafety static="true" instance="false"/>
	internal sealed class DbProjectGenerator : ICodeGenerator
	{
		/// <summary>
		/// The three cost shares add up to 100 and divide the progress bar: schema reading 0..30,
		/// per-table files 30..90, single files 90..100.
		/// </summary>
		private const double SchemaCostPct = 30;
		private const double MultiFileTemplatesCostPct = 60;
		private const double SingleFileTemplatesCostPct = 10;

		/// <summary>
		/// Set from another thread by StopGenerator and only polled between items.
		/// </summary>
		private bool stopGenerator = false;

		private readonly DbProjectGeneratorProperties properties;
		private readonly List<ITemplate> singleFileTemplates;
		private readonly IClassItemNamingConvention namingConvention = new DefaultNamingConvention();

		public DbProjectGenerator(DbProjectGeneratorProperties properties)
		{
			this.properties = properties;
			this.singleFileTemplates = GenUtil.GetSingleFileTemplates(properties.ItemTemplates);
			if (properties.SpAndCatalogTemplate != null)
				this.singleFileTemplates.Add(properties.SpAndCatalogTemplate);

			// Every template shares the same component variable dictionary.
			foreach (ITemplate template in GetAllTemplates())
				template.AllComponentVariables = properties.AllComponentVariables;
		}

		private List<ITemplate> GetAllTemplates()
		{
			List<ITemplate> templates = GenUtil.GetMultiFileTemplates(properties.ItemTemplates);
			templates.AddRange(singleFileTemplates);
			return templates;
		}

		#region Events

		/// <summary> Fires when generation of one item has been completed, or of all code. ProgressPercentage is 0..99 while generation is in progress and 100 upon its completion; handlers run on the generator thread. </summary>
		public event EventHandler<EventArgs<GenerationTraceItem>> ItemGenerated;
		private void FireItemGenerated(string message, int progressPercentage)
		{
			if (ItemGenerated != null)
				ItemGenerated(this, new EventArgs<GenerationTraceItem>(new GenerationTraceItem(message ?? "", progressPercentage)));
		}

		/// <summary> Fires when generation process has stopped - either by the request or naturally. </summary>
		public event EventHandler<EventArgs<GenerationTraceItem>> GenerationCompleted;
		private void FireGenerationCompleted()
		{
			if (GenerationCompleted != null)
				GenerationCompleted(this, new EventArgs<GenerationTraceItem>(new GenerationTraceItem("", 100)));
		}

		#endregion

		#region IGenerator

		public void StopGenerator()
		{
			this.stopGenerator = true;
		}

		public void GenerateCode()
		{
			try
			{
				GenerateAllCode();
			}
			finally
			{
				// Always fire the event that the generation ended.
				this.FireGenerationCompleted();
			}
		}

		#endregion

		private void GenerateAllCode()
		{
			this.stopGenerator = false;
			this.FireItemGenerated(Messages.DbProjectGenerator_CodeGenerationStarted, 0);
			DateTime beginTime = DateTime.Now;

			CreateOutputFolders();

			Table[] tables;
			StoredProcedureWrapperClass procedures;
			// The 100% item is reported only when every phase ran to the end.
			if (!ReadSchema(out tables, out procedures) || !GenerateFilesForTables(tables) || !GenerateSingleFiles(tables, procedures))
				return;

			this.FireItemGenerated(string.Format(Messages.DbProjectGenerator_CompletedTimeUsedX, GenUtil.GetDuration(beginTime)), 100);
		}

		/// <summary> Creates the output folder and the output subdirectory of each template. </summary>
		private void CreateOutputFolders()
		{
			CreateDirectory(properties.OutputFolder);
			foreach (ITemplate template in GetAllTemplates())
			{
				string subdirectory = GenUtil.GetOutputSubdirectoryVariable(template);
				if (!string.IsNullOrEmpty(subdirectory))
					CreateDirectory(Path.Combine(properties.OutputFolder, subdirectory));
			}
		}

		private void CreateDirectory(string path)
		{
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);
				this.FireItemGenerated(string.Format(Messages.DbProjectGenerator_DirectoryXCreated, path), 0);
			}
		}

		/// <summary>
		/// Reads the selected tables (their columns, keys, foreign keys to other selected tables,
		/// identity and sequences) and the selected stored procedures. False when stopped.
		/// </summary>
		private bool ReadSchema(out Table[] tables, out StoredProcedureWrapperClass procedures)
		{
			IMetadataSource source = properties.MetaDataSource;
			string[] names = properties.SelectedItems;
			string[] views = properties.SelectedViews ?? new string[0];
			tables = new Table[names.Length];
			procedures = null;
			source.ExcludedColumnsCriteria = properties.ExcludedColumnsRegex;
			source.OpenConnection();
			try
			{
				for (int i = 0; i < names.Length; i++)
				{
					int progress = Convert.ToInt32(SchemaCostPct * i / names.Length);
					if (this.stopGenerator)
					{
						FireItemGenerated(Messages.DbProjectGenerator_GeneratorStopped, progress);
						return false;
					}
					tables[i] = source.FetchTableMetadata(names[i], names, namingConvention, properties.TypeMapper);
					tables[i].IsView = Array.IndexOf(views, names[i]) >= 0;
					FireItemGenerated(string.Format(Messages.DbProjectGenerator_ReadTableX, names[i]), progress);
				}
				// Child tables and relations are found among the generated tables.
				foreach (Table table in tables)
					table.GeneratedTables = tables;

				string[] procedureNames = properties.SelectedProcedures ?? new string[0];
				if (procedureNames.Length > 0)
				{
					procedures = new StoredProcedureWrapperClass();
					procedures.TypeMapper = properties.TypeMapper;
					procedures.Procedures = new StoredProcedure[procedureNames.Length];
					for (int i = 0; i < procedureNames.Length; i++)
					{
						procedures.Procedures[i] = source.FetchStoredProcedureMetaData(procedureNames[i]);
						FireItemGenerated(string.Format(Messages.DbProjectGenerator_ReadProcedureX, procedureNames[i]), Convert.ToInt32(SchemaCostPct));
					}
				}
				return true;
			}
			finally
			{
				source.CloseConnection();
			}
		}

		/// <summary> Runs every item template that accepts the table on each table; false when stopped. </summary>
		private bool GenerateFilesForTables(Table[] tables)
		{
			List<ITemplate> multiFileTemplates = GenUtil.GetMultiFileTemplates(properties.ItemTemplates);
			for (int i = 0; i < tables.Length; i++)
			{
				int progress = Convert.ToInt32(SchemaCostPct + MultiFileTemplatesCostPct * i / tables.Length);
				if (this.stopGenerator)
				{
					FireItemGenerated(Messages.DbProjectGenerator_GeneratorStopped, progress);
					return false;
				}
				string className = namingConvention.GenerateClassName(tables[i].TableName);
				foreach (ITemplate template in multiFileTemplates)
				{
					if (template.IsValidInputComponent(tables[i]))
						WriteFile(GenUtil.CreateClassOutputFilePath(className, null, template, properties.OutputFolder), template, tables[i]);
				}
				FireItemGenerated(string.Format(Messages.DbProjectGenerator_GeneratedCodeForTableX, tables[i].TableName), progress);
			}
			return true;
		}

		/// <summary>
		/// Runs each single-file template once on all tables and the stored procedures; a template
		/// that names no single file writes Catalog plus its suffix and extension. False when
		/// stopped.
		/// </summary>
		private bool GenerateSingleFiles(Table[] tables, StoredProcedureWrapperClass procedures)
		{
			for (int i = 0; i < singleFileTemplates.Count; i++)
			{
				int progress = Convert.ToInt32(SchemaCostPct + MultiFileTemplatesCostPct + SingleFileTemplatesCostPct * i / singleFileTemplates.Count);
				if (this.stopGenerator)
				{
					FireItemGenerated(Messages.DbProjectGenerator_GeneratorStopped, progress);
					return false;
				}
				ITemplate template = singleFileTemplates[i];
				ITemplateInputComponent input = OrmComponent.ForTableArray(tables, procedures);
				if (!template.IsValidInputComponent(input))
					continue;
				string fileName = GenUtil.GetSingleFileVariableOrSetting(template);
				string path = string.IsNullOrEmpty(fileName)
					? GenUtil.CreateClassOutputFilePath("Catalog", null, template, properties.OutputFolder)
					: GenUtil.CreateSingleFilePathForTemplate(template, properties.OutputFolder, fileName);
				WriteFile(path, template, input);
				FireItemGenerated(string.Format(Messages.DbProjectGenerator_GeneratedFileX, Path.GetFileName(path)), progress);
			}
			return true;
		}

		private static void WriteFile(string path, ITemplate template, object input)
		{
			// Encoding.UTF8 keeps non-ASCII characters in source comments intact.
			using (StreamWriter writer = new StreamWriter(path, false, Encoding.UTF8))
			{
				// A table is turned into its component by the registered builder; a component is
				// taken as it is.
				template.Run(writer, input);
			}
		}
	}
}
