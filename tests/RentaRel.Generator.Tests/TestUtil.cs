/*
 * Helpers for the generator tests: loading templates from the Templates folder in the test output,
 * and making fresh empty temporary folders.
 */
using System;
using System.IO;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator.Tests
{
    internal static class TestUtil
    {
        public static string BaseDir
        {
            // The folder the test assembly runs from, which holds the Templates folder.
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        /// <summary>A template that ships in Templates/ beside the program.</summary>
        public static Template LoadShippedTemplate(string fileName)
        {
            Template template = new Template();
            template.ReadXml(Path.Combine(BaseDir, "Templates", fileName));
            return template;
        }

        public static string NewTempFolder()
        {
            // A random GUID in the name gives every caller its own new folder. It is not deleted
            // afterwards.
            string folder = Path.Combine(Path.GetTempPath(), "rentarel-gen-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
