using System;
using System.Collections.Generic;
using System.IO;
using RentaRel.Generator.EntityComponents;
using RentaRel.Generator.OrmComponents;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator
{
    /// <summary>
    /// Helpers shared by the code generators: output paths and template kinds, read from the
    /// special variables (see <see cref="SpecialVariable"/>) of each template.
    /// </summary>
    internal static class GenUtil
    {
        static GenUtil()
        {
            // The generators hand plain objects to the templates, which build their input
            // components through these builders. The table builder comes first, as the object
            // builder takes anything; the array builder comes before the object builder, so an
            // array of objects is one component rather than an object of its own.
            TemplateInputComponentBuilderRegistry.Register(new TableComponentBuilder());
            TemplateInputComponentBuilderRegistry.Register(new ObjectArrayComponentBuilder());
            TemplateInputComponentBuilderRegistry.Register(new ObjectComponentBuilder());
        }

        /// <summary>
        /// Time passed since the start, e.g. "00:00:02.153".
        /// </summary>
        public static string GetDuration(DateTime start)
        {
            TimeSpan duration = DateTime.Now - start;
            return duration.ToString(@"hh\:mm\:ss\.fff");
        }

        /// <summary>
        /// A template variable of the given name, or else its setting; null when it has neither.
        /// </summary>
        private static string GetVariableOrSetting(ITemplate template, string name)
        {
            string value = template.GetVariable(name);
            return string.IsNullOrEmpty(value) ? template.GetSetting(name) : value;
        }

        public static string GetOutputSubdirectoryVariable(ITemplate template)
        {
            return GetVariableOrSetting(template, SpecialVariable.OutputSubdirectory);
        }

        /// <summary>
        /// Name of the one file a single-file template writes; empty for templates that write a
        /// file per item.
        /// </summary>
        public static string GetSingleFileVariableOrSetting(ITemplate template)
        {
            return GetVariableOrSetting(template, SpecialVariable.SingleFile);
        }

        /// <summary>
        /// Templates that write one file per item (they name no single file).
        /// </summary>
        public static List<ITemplate> GetMultiFileTemplates(ITemplate[] templates)
        {
            return Filter(templates, t => string.IsNullOrEmpty(GetSingleFileVariableOrSetting(t)));
        }

        /// <summary>
        /// Templates that write one file for all items together.
        /// </summary>
        public static List<ITemplate> GetSingleFileTemplates(ITemplate[] templates)
        {
            return Filter(templates, t => !string.IsNullOrEmpty(GetSingleFileVariableOrSetting(t)));
        }

        private static List<ITemplate> Filter(ITemplate[] templates, Predicate<ITemplate> match)
        {
            // Empty slots (a template control without a loaded file) are skipped.
            return new List<ITemplate>(templates).FindAll(t => t != null && match(t));
        }

        /// <summary>
        /// Path of the file a template writes for one class: the output folder, the template's
        /// output subdirectory, and the class name followed by the FileNameSuffix and FileExtension
        /// variables. When className is null the type's name is used.
        /// </summary>
        public static string CreateClassOutputFilePath(string className, Type type, ITemplate template, string outputFolder)
        {
            string fileName = (className ?? type.Name) + GetVariableOrSetting(template, SpecialVariable.FileNameSuffix)
                + GetVariableOrSetting(template, SpecialVariable.FileExtension);
            return CreateSingleFilePathForTemplate(template, outputFolder, fileName);
        }

        /// <summary>
        /// Path of a file in the template's output subdirectory of the output folder.
        /// </summary>
        public static string CreateSingleFilePathForTemplate(ITemplate template, string outputFolder, string fileName)
        {
            return Path.Combine(outputFolder, GetOutputSubdirectoryVariable(template) ?? "", fileName);
        }
    }
}
