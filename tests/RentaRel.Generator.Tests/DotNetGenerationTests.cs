/*
 * Tests the generator that runs templates over classes of a loaded .NET assembly. The item
 * templates produce one file per selected class, and a further template produces a single file
 * covering all classes. Generate validates the properties, runs the generator and collects every
 * trace item it raises. Per-property template variables, keyed as "Class.Property", change
 * captions or skip properties. Other tests cover classes without a default constructor, the
 * validation messages and the variables offered for a class's properties.
 */
using System.Collections.Generic;
using System.IO;
using RentaRel.Generator.EntityComponents;
using RentaRel.Generator.Tests.Sample;
using RentaRel.TemplateEngine;
using Xunit;

namespace RentaRel.Generator.Tests
{
    public class DotNetGenerationTests
    {
        private static List<GenerationTraceItem> Generate(DotNetProjectGeneratorProperties properties)
        {
            // The generator points dependency resolution at the assembly's folder and back.
            AppMain.AsmDependenciesDirectory = TestUtil.BaseDir;
            // Validation runs first, so a test fails on bad properties before any file is written.
            Assert.Empty(properties.Validate());
            List<GenerationTraceItem> trace = new List<GenerationTraceItem>();
            DotNetProjectGenerator generator = new DotNetProjectGenerator(properties);
            generator.ItemGenerated += (s, e) => trace.Add(e.Item);
            generator.GenerateCode();
            return trace;
        }

        [Fact]
        public void ItemTemplateWritesOneFilePerClassAndSingleFileTemplateOne()
        {
            string output = TestUtil.NewTempFolder();
            // The first template writes one .ascx file per class. The second writes a single
            // registration file.
            var properties = new DotNetProjectGeneratorProperties
            {
                LoadedAssembly = typeof(Customer).Assembly,
                SelectedItems = new[] { typeof(Customer).FullName, typeof(Product).FullName },
                ItemTemplates = new ITemplate[] { TestUtil.LoadShippedTemplate("Ascx.NET.eltemplate"), TestUtil.LoadShippedTemplate("AscxRegistration.NET.eltemplate") },
                OutputFolder = output,
                AllComponentVariables = new Dictionary<string, IDictionary<string, string>>
                {
                    { "Customer.Age", new Dictionary<string, string> { { "Caption", "Age in years" } } },
                    { "Product.Price", new Dictionary<string, string> { { "Skip", "true" } } },
                }
            };

            List<GenerationTraceItem> trace = Generate(properties);

            string customer = File.ReadAllText(Path.Combine(output, "CustomerCtl.ascx"));
            Assert.Contains("<%@ Control Language=\"C#\" ClassName=\"CustomerCtl\" %>", customer);
            Assert.Contains("<asp:Label ID=\"uiNameLabel\" runat=\"server\" AssociatedControlID=\"uiName\" Text=\"Name\" />", customer);
            Assert.Contains("Text=\"Age in years\"", customer);
            string product = File.ReadAllText(Path.Combine(output, "ProductCtl.ascx"));
            Assert.Contains("<asp:TextBox ID=\"uiCode\" runat=\"server\" />", product);
            Assert.DoesNotContain("Price", product);
            // Line endings are normalised so the comparison holds whatever newline the template
            // writes. Classes appear in the order they were selected.
            Assert.Equal(
                "<controls>\n  <add tagPrefix=\"uc\" tagName=\"CustomerCtl\" src=\"~/CustomerCtl.ascx\" />\n" +
                "  <add tagPrefix=\"uc\" tagName=\"ProductCtl\" src=\"~/ProductCtl.ascx\" />\n</controls>\n",
                File.ReadAllText(Path.Combine(output, "Controls.config")).Replace("\r\n", "\n"));
            // Exactly three files exist: two controls and the single registration file.
            Assert.Equal(3, Directory.GetFiles(output).Length);
            GenerationTraceItem last = trace[trace.Count - 1];
            Assert.Equal(100, last.ProgressPercentage);
            // The final trace item reports 100 percent and a completion message.
            Assert.StartsWith("Code generation completed.", last.Message);
        }

        [Fact]
        public void ClassWithoutDefaultConstructorIsReportedAndSkipped()
        {
            string output = TestUtil.NewTempFolder();
            var properties = new DotNetProjectGeneratorProperties
            {
                LoadedAssembly = typeof(Customer).Assembly,
                SelectedItems = new[] { typeof(Invoice).FullName, typeof(Customer).FullName },
                ItemTemplates = new ITemplate[] { TestUtil.LoadShippedTemplate("Ascx.NET.eltemplate") },
                OutputFolder = Path.Combine(output, "sub"),
            };

            List<GenerationTraceItem> trace = Generate(properties);

            // The skip is reported through the trace with the class's full name, not through an
            // exception.
            Assert.Contains(trace, t => t.Message == string.Format(Messages.DotNetProjecGenerator_TypeXDoesntHaveDefaultCtor, typeof(Invoice).FullName));
            // Only Customer produced output, so generation continued after skipping Invoice.
            Assert.Equal(new[] { "CustomerCtl.ascx" }, System.Array.ConvertAll(Directory.GetFiles(Path.Combine(output, "sub")), Path.GetFileName));
        }

        [Fact]
        public void ValidationListsEveryMissingProperty()
        {
            // Validate on empty properties returns all four messages in a fixed order.
            string[] errors = new DotNetProjectGeneratorProperties().Validate();

            Assert.Equal(new[] {
                Messages.DotNetProjectGeneratorProperties_LoadedAssemblyRequired,
                Messages.DotNetProjectGeneratorProperties_ListOfSelectedClassesIsNull,
                Messages.DotNetProjectGeneratorProperties_ItemTemplates_AtLeastOneRequired,
                Messages.DotNetProjectGeneratorProperties_OutputFolderMustBeDefined }, errors);
        }

        [Fact]
        public void ComponentVariablesOfferedForAClassAreThoseOfItsProperties()
        {
            // A null second template slot is allowed here.
            ITemplate[] templates = { TestUtil.LoadShippedTemplate("Ascx.NET.eltemplate"), null };

            var variables = TemplateUtil.GetApplicableComponentVariablesForChildren(
                new ObjectComponent(typeof(Customer), null, null), BizLayerComponentType.Property, templates);

            // Variables come from the templates for property children of Customer, in the order
            // Caption, Skip.
            Assert.Equal(new[] { "Caption", "Skip" }, System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(variables, v => v.Name)));
        }
    }
}
