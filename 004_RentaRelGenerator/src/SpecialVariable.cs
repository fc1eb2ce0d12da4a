/*
 * Holds string constants, each equal to its own name, giving one shared spelling for special
 * variables covering output file naming, location, single-file output and solution namespace.
 */
using RentaRel.TemplateEngine;

namespace RentaRel.Generator
{
    /// <summary>
    /// Better to use directly the constants.
    /// </summary>
    internal static class SpecialVariable
    {
        public const string FileNameSuffix = "FileNameSuffix";
        public const string FileExtension = "FileExtension";
        public const string OutputSubdirectory = "OutputSubdirectory";
        public const string SingleFile = "SingleFile";
        public const string SolutionNamespace = "SolutionNamespace";
    }
}
