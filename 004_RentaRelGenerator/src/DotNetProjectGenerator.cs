using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Reflection;
using RentaRel.Generator.EntityComponents;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator
{
	// <summary>
	// .NET Project code generator.
	// </summary>
	// <threadsafety static="true" instance="false"/>
	internal sealed class DotNetProjectGenerator: ICodeGenerator
	{
		/// <summary>
		/// The three cost shares add up to 100 and divide the progress bar: object creation 0..10,
		/// per-class files 10..90, combined files 90..100.
		/// </summary>
		private const double ObjectCreationCostPct = 10;
		private const double MultiFileTemplatesCostPct = 80;
		private const double SingleFileTemplatesCostPct = 10;

        /// <summary>
        /// Set from another thread by StopGenerator and only polled between items, so a stop takes
        /// effect after the current object or template finishes.
        /// </summary>
        private bool stopGenerator = false;


        #region Fields

        private string[] selectedItems;
		private ITemplate[] itemTemplates;
		private string outputFolder;
		private Assembly asm;

		#endregion

		public DotNetProjectGenerator(DotNetProjectGeneratorProperties properties)
		{
            this.selectedItems = properties.SelectedItems;
			this.itemTemplates = properties.ItemTemplates;
			// The folder ends in a backslash so that subfolder names and file names can be joined
			// by plain concatenation.
			this.outputFolder = TextUtil.EnsureSuffix(properties.OutputFolder, @"\");
			this.asm = properties.LoadedAssembly;

            // Every template shares the same component variable dictionary; null is passed through
            // unchanged when none was given.
            foreach (ITemplate template in this.itemTemplates)
                template.AllComponentVariables = properties.AllComponentVariables;
        }

        #region Events

        /// <summary> Fires when either generation of one code item has been completed or generation of all code has been completed. Event has signature of EventHandler<EventArgs<GenerationTraceItem>>. ProgressPercentage member is in range 0..99 while generation is still in progress and 100 upon generation completion.
        /// <p> Handlers for this event are added and removed with += and -= operators. At any instant - until the code generation is stopped or has completed - event handlers are called sequentially by the generator thread (the same thread used to call GenerateCode () method).</p>
        /// </summary>
        public event EventHandler<EventArgs<GenerationTraceItem>> ItemGenerated;
		/// <summary>
		/// A null message becomes an empty string, so handlers always receive non-null text.
		/// </summary>
		private void FireItemGenerated(string message = "", int progresPercentage = 0)
		{
			if (ItemGenerated != null)
				ItemGenerated(this, new EventArgs<GenerationTraceItem>(new GenerationTraceItem(message ?? "", progresPercentage)));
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

		#region GenerateAllCode

		private void GenerateAllCode()
		{
            // Cleared at the start so that a stop requested during an earlier run does not cancel
            // this one.
            this.stopGenerator = false;

            this.FireItemGenerated(Messages.DotNetProjectGenerator_CodeGenerationStarted, 0);
			DateTime beginTime = DateTime.Now;

			// Create output folders if they don't exist
			CreateOutputFolders();

			object[] bizObjects = InstantiateObjects();
			// Nothing is written when no type could be instantiated; only the completion event
			// fires.
			if (bizObjects == null || bizObjects.Length == 0) // no objects have been created
				return;

			// Generate multi file files (files mapped 1:1 to objects)
			bool multifilesGenerated = GenerateFilesForObjects(bizObjects);
			// A false result means a stop was requested; the remaining steps and the final 100%
			// message are skipped.
			if (!multifilesGenerated)
				return;

			// Generate single file templates
			bool singleFilesGenerated = GenerateSingleFileTemplatesForObjects(bizObjects);
			if (!singleFilesGenerated)
				return;

			// The 100% item is reported only when every phase ran to the end; GenerationCompleted
			// fires either way.
			string message = string.Format(Messages.DotNetProjectGenerator_CompletedTimeUsedX, GenUtil.GetDuration(beginTime));
			this.FireItemGenerated(message, 100);
		}

		#endregion

		#region Utility / internal

		/// <summary> Creates output subdirectories, if there are no subdirectory variables, only level one directory. </summary>
		private void CreateOutputFolders()
		{
			CreateDirectory(outputFolder);
			string outputSubdirectoryVariable;
			foreach (ITemplate template in itemTemplates)
			{
				// Templates without a subdirectory variable write straight into the output folder,
				// so no extra folder is needed.
				outputSubdirectoryVariable = GenUtil.GetOutputSubdirectoryVariable(template);
				if (!string.IsNullOrEmpty(outputSubdirectoryVariable))
				    CreateDirectory (outputFolder + outputSubdirectoryVariable);
			}
		}

		private void CreateDirectory(string path)
		{
			if (!Directory.Exists(path))
			{
				Directory.CreateDirectory(path);

				string message = string.Format (Messages.DotNetProjectGenerator_DirectoryXCreated, path);
				this.FireItemGenerated(message);
			}
		}

		#endregion

		#region Generate BizObjects

		/// <summary> Instantiates selected objects with the use of assembly loader. </summary>
		private object[] InstantiateObjects()
		{
            // Objects are instantiated while the assembly's folder is the current directory so that its dependencies can be resolved.
            string oldDir = Directory.GetCurrentDirectory();
            // The previous values are saved so the finally block can restore them even when a
            // constructor throws.
            string oldAppDomainHint = AppMain.AsmDependenciesDirectory;

            string asmFullPath = this.asm.Location;
            string asmFolder = Path.GetDirectoryName(asmFullPath);
            // Constructors may load dependent assemblies by relative path, so both the working
            // directory and the resolution hint point at the assembly's folder while they run.
            Directory.SetCurrentDirectory(asmFolder);
            AppMain.AsmDependenciesDirectory = asmFolder;

            try
            {
                List<object> objects = new List<object>();

                double filesCount = 0;
                foreach (string className in this.selectedItems)
                {
                    // Progress counts items already processed. With 4 selected classes it goes 0,
                    // 2 (2.5 rounded to even), 5, 8, staying below 10.
                    int progress = Convert.ToInt32(ObjectCreationCostPct * filesCount / this.selectedItems.Length);
                    if (this.stopGenerator)
                    {
                        FireItemGenerated(Messages.DotNetProjectGenerator_GeneratorStopped, progress);
                        // Null is returned here, so a stop during creation ends the run with
                        // nothing written.
                        return null;
                    }

                    string error;
                    object createdObject = TryCreateInstance(this.asm, className, out error);
                    // A class that fails to instantiate is reported and skipped; the other classes
                    // still go on.
                    if (createdObject != null)
                    {
                        objects.Add(createdObject);
                        string message = string.Format(Messages.DotNetProjectGenerator_CreatedObjectX, className);
                        FireItemGenerated(message, progress);
                    }
                    else
                    {
                        FireItemGenerated(error, progress);
                    }

                    filesCount++;
                }

                return objects.ToArray();
            }
            finally
            {
                Directory.SetCurrentDirectory(oldDir);
                AppMain.AsmDependenciesDirectory = oldAppDomainHint;
            }
		}


        /// <summary>
        /// Never throws for a bad class; an error text is returned in error, and the result is null
        /// on failure.
        /// </summary>
        private static object TryCreateInstance(Assembly asm, string className, out string error)
        {
            object createdObject = null;

            try
            {
                // Getting the default ctor, public or not.
                ConstructorInfo defaultCtor = asm.GetType(className).GetConstructor(
                    BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new Type[0], new ParameterModifier[0]);

                // Checking if there is a ctor
                if (defaultCtor == null)
                    error = string.Format(Messages.DotNetProjecGenerator_TypeXDoesntHaveDefaultCtor, className);
                else
                {
                    // Instantiating the object
                    createdObject = defaultCtor.Invoke(null);

                    // The error is an empty string on success, so it never comes back null.
                    if (createdObject == null)
                        error = string.Format(Messages.DotNetProjectGenerator_CannotInstantiateTypeX, className);
                    else
                        error = "";
                }
            }
                // Figuring out what might be the reason for failing
            catch (MissingMethodException)
            {
                error = string.Format(Messages.DotNetProjecGenerator_TypeXDoesntHaveDefaultCtor, className);
            }
            catch (TargetInvocationException e)
            {
                // Constructor exceptions arrive wrapped, so the inner exception holds the real
                // cause.
                error = string.Format(Messages.DotNetProjectGenerator_CannotInstantiateTypeXErrorY, className, e.InnerException.ToString());
            }
            catch (Exception e)
            {
                // This also catches the NullReferenceException raised when the assembly has no
                // type by that name.
                error = string.Format(Messages.DotNetProjectGenerator_CannotInstantiateTypeXErrorY, className, e.ToString());
            }

            return createdObject;
        }

		#endregion

		#region Files management

        /// <summary> Generates files for all multi file templates given. Uses GenerateFilesForObject method. </summary>
        private bool GenerateFilesForObjects(object[] bizObjects)
		{
			List<ITemplate> multifileTemplates = GenUtil.GetMultiFileTemplates(this.itemTemplates);
			if (multifileTemplates.Count == 0)
				return true;

            DateTime generateFilesStartTime = DateTime.Now;

            // Starts at the end of the object creation share, in case there are no objects to
            // iterate.
            int progress = Convert.ToInt32(ObjectCreationCostPct); // first 10% is taken by creating objects

            double filesCount = 0;

			foreach (object bizObject in bizObjects)
			{
				// With 4 objects this reports 10, 30, 50, 70; it reaches 90 only in the combined
				// files phase.
				progress = Convert.ToInt32(ObjectCreationCostPct + MultiFileTemplatesCostPct * filesCount / bizObjects.Length);

                if (this.stopGenerator)
                {
                    FireItemGenerated(Messages.DotNetProjectGenerator_GeneratorStopped, progress);
                    return false;
                }

                GenerateFilesForObject(bizObject, multifileTemplates);

				string message = string.Format(Messages.DotNetProjectGenerator_GeneratedCodeForClassX, bizObject.GetType().FullName);
				this.FireItemGenerated(message, progress);

                filesCount++;
			}

            string timeMessage = string.Format(Messages.DotNetProjectGenerator_GeneratedCodeForAllClassesTimesUsedX, GenUtil.GetDuration(generateFilesStartTime));
            // Reports the progress of the last object, not 90.
            this.FireItemGenerated(timeMessage, progress);

            return true;
		}

        /// <summary> Generates files only for given object. </summary>
        private void GenerateFilesForObject(object obj, List<ITemplate> multiFileTemplates)
		{
			foreach (ITemplate template in multiFileTemplates)
			{
				// Each template decides which object types it accepts; templates that do not match
				// the object are skipped without a message.
				if (template.IsValidInputComponent (obj))
				{
                    string templateOutputFilePath = GenUtil.CreateClassOutputFilePath (null, obj.GetType(), template, this.outputFolder);

                    // Encoding.UTF8 keeps non-ASCII characters in source comments intact.
                    using (StreamWriter writer = new StreamWriter(templateOutputFilePath, false, Encoding.UTF8))
                    {
                        template.Run(writer, obj);
                    }
                }
			}
		}

		

		private bool GenerateSingleFileTemplatesForObjects(object[] bizObjects)
		{
			List<ITemplate> singleFileTemplates = GenUtil.GetSingleFileTemplates(this.itemTemplates);
            if (singleFileTemplates.Count == 0)
                return true;

            // Combined files fill the last 10%; with 2 templates the steps are 90 and 95, and 100
            // comes only from the completion message.
            int progres = Convert.ToInt32(ObjectCreationCostPct + MultiFileTemplatesCostPct);
            double filesCount = 0;
            foreach (ITemplate template in singleFileTemplates)
            {
                progres = Convert.ToInt32(ObjectCreationCostPct + MultiFileTemplatesCostPct + SingleFileTemplatesCostPct * filesCount / singleFileTemplates.Count);
                
                if (this.stopGenerator)
                {
                    FireItemGenerated(Messages.DotNetProjectGenerator_GeneratorStopped, progres);
                    return false;
                }

                string fileName = GenerateSingleFileForTemplate(template, bizObjects);

                string message = string.Format(Messages.DotNetProjectGenerator_GeneratedFileX, fileName);
                FireItemGenerated(message, progres);

                filesCount++;
            }

            return true;
		}

        private string GenerateSingleFileForTemplate(ITemplate template, object[] bizObjects)
        {
            // The file name comes from the template's variables or settings and is also returned
            // for the progress message.
            string fileName = GenUtil.GetSingleFileVariableOrSetting(template);
            string templateOutputFilePath = GenUtil.CreateSingleFilePathForTemplate(template, this.outputFolder, fileName);

            // Encoding.UTF8 keeps non-ASCII characters in source comments intact.
            using (StreamWriter writer = new StreamWriter(templateOutputFilePath, false, Encoding.UTF8))
            {
                // A combined template receives the whole array of objects, including those its
                // item form would reject.
                template.Run(writer, bizObjects);
            }

            return fileName;
        }
        
		#endregion
	}
}
