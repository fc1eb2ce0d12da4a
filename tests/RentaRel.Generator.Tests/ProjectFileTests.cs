/*
 * Round-trip tests for project files: a .NET project is filled with settings and per-member
 * component variables, saved to a fresh temporary file and loaded again, and every value must come
 * back. A file whose XML lacks the settings table must be refused with a fixed message. The title
 * bar text must name the untitled state or the file and the project's kind.
 */
using System;
using System.IO;
using Xunit;

namespace RentaRel.Generator.Tests
{
    public class ProjectFileTests
    {
        [Fact]
        public void DotNetProjectSavedAndOpenedAgainKeepsItsSettings()
        {
            // A new GUID-named folder for each run, so the saved file never meets one left from an
            // earlier run.
            string file = Path.Combine(TestUtil.NewTempFolder(), "shop.elproj");
            RentaRelSettings project = ProjectController.NewDotNetProject();
            project["AssemblyPicker_File"] = "/tmp/Shop.dll";
            project["AssemblyItemList_SelectedClasses"] = "Shop.Customer;Shop.Product";
            // An empty value must come back as an empty string, not as null or a missing key.
            project["Generator_OutputFolder"] = "";
            ComponentVariableSettings.Write("AssemblyItemList", project, new System.Collections.Generic.Dictionary<string, System.Collections.Generic.IDictionary<string, string>>
            {
                { "Customer.Age", new System.Collections.Generic.Dictionary<string, string> { { "Caption", "Age (years)" }, { "Skip", null } } }
            });
            project.SaveToFile(file);

            // Loads through the static reader, so nothing from the saved instance is carried over.
            RentaRelSettings opened = RentaRelSettings.LoadFromFile(file);

            Assert.Equal(RentaRelSettingsType.DotNetProject, opened.SettingsType);
            // A project just loaded from disk counts as unchanged.
            Assert.False(opened.HasChanges);
            Assert.Equal("/tmp/Shop.dll", opened["AssemblyPicker_File"]);
            Assert.Equal("Shop.Customer;Shop.Product", opened["AssemblyItemList_SelectedClasses"]);
            Assert.Equal("", opened["Generator_OutputFolder"]);
            var variables = ComponentVariableSettings.Read("AssemblyItemList", opened);
            Assert.Equal("Age (years)", variables["Customer.Age"]["Caption"]);
            // A value left at its default is not stored.
            Assert.False(variables["Customer.Age"].ContainsKey("Skip"));
        }

        [Fact]
        public void FileWithoutSettingTableIsRefused()
        {
            string file = Path.Combine(TestUtil.NewTempFolder(), "bad.elproj");
            // A well-formed XML root that holds no settings table.
            File.WriteAllText(file, "<?xml version=\"1.0\"?><RentaRel><Other><Name>x</Name></Other></RentaRel>");

            // xUnit's Throws demands exactly Exception, so a derived exception type would fail
            // this test.
            Exception ex = Assert.Throws<Exception>(() => RentaRelSettings.LoadFromFile(file));
            Assert.Equal(Messages.RentaRelSettings_InvalidXmlStructure, ex.Message);
        }

        [Fact]
        public void TitleNamesTheProjectFileAndKind()
        {
            ProjectController controller = new ProjectController();
            // StartsWith, because the text may go on after the product name when no project kind
            // is set.
            Assert.StartsWith(Messages.ProjectController_Untitled + " - RentaRel Generator 1.0.0.0", controller.GetTitleBarText());

            controller.ProjectSettings = ProjectController.NewDotNetProject();
            controller.ProjectFile = Path.Combine("projects", "shop.elproj");
            // Only the file name appears in the title, not its "projects" folder, followed by the
            // kind's title text.
            Assert.Equal("shop.elproj - RentaRel Generator 1.0.0.0 - " + Messages.ProjectController_DotNetProjectTitle, controller.GetTitleBarText());
        }
    }
}
