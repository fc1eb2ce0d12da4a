/*
 * Tests how a template's variables are kept in a project: values written under a prefix are saved
 * with the project file and read back into a freshly loaded template. Variables with no stored
 * value keep the defaults that the shipped template file gives them.
 */
using System.IO;
using RentaRel.TemplateEngine;
using Xunit;

namespace RentaRel.Generator.Tests
{
    public class TemplateVariableTests
    {
        [Fact]
        public void TemplateVariablesAreSavedWithTheProjectAndReadBack()
        {
            Template template = TestUtil.LoadShippedTemplate("Ascx.NET.eltemplate");
            // Changes one variable only, so the other one must still read back as its default.
            template.Variables["FileNameSuffix"].Value = "Form";
            RentaRelSettings project = ProjectController.NewDotNetProject();
            TemplateVariableSettings.Write("ClassTemplate_00", project, template);
            string file = Path.Combine(TestUtil.NewTempFolder(), "vars.elproj");
            project.SaveToFile(file);

            // A fresh copy, so any changed value can only have come from the saved file.
            Template reloaded = TestUtil.LoadShippedTemplate("Ascx.NET.eltemplate");
            TemplateVariableSettings.Read("ClassTemplate_00", RentaRelSettings.LoadFromFile(file), reloaded);

            Assert.Equal("Form", reloaded.GetVariable("FileNameSuffix"));
            Assert.Equal(".ascx", reloaded.GetVariable("FileExtension"));
        }

        [Fact]
        public void VariableWithoutSavedValueKeepsItsDefault()
        {
            Template template = TestUtil.LoadShippedTemplate("Ascx.NET.eltemplate");
            RentaRelSettings project = ProjectController.NewDotNetProject();
            // Sets the stored key by hand: the prefix, then "_Var_", then the variable name.
            project["ClassTemplate_00_Var_FileExtension"] = ".aspx";

            TemplateVariableSettings.Read("ClassTemplate_00", project, template);

            Assert.Equal(".aspx", template.GetVariable("FileExtension"));
            // No key for this variable, so it keeps the template's default.
            Assert.Equal("Ctl", template.GetVariable("FileNameSuffix"));
        }
    }
}
