/*
 * Hosts a four-tab workflow for generating code from a .NET assembly: Source, Code Options,
 * Classes and Generator. Picking an assembly moves the user to Code Options and hands it to the
 * class list. The generator tab gets two callbacks that, when it runs, build a properties snapshot
 * from the other tabs and wrap it in a generator. Settings flow in and out through
 * ReadProjectSettings and WriteProjectSettings, and the template list shares a variable bus built
 * once in the constructor.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Reflection;
using RentaRel.Generator.DbMetaData;
using RentaRel.Generator.OrmComponents;
using RentaRel.Generator.EntityComponents;
using RentaRel.Core;

namespace RentaRel.Generator
{
    /// <summary>
    /// Represents the .NET application generation project user control.
    /// </summary>
    public partial class DotNetProjectCtl : UserControl, IProjectUserControl
    {
        VariableValueBus variableBus;

        public DotNetProjectCtl()
        {
            InitializeComponent();
            // The generator control calls back into this control for its properties and its
            // generator, so it needs no reference to the other tabs.
            uiGenerator.BuildGeneratorProperties =
                CreateGeneratorProperties;
            uiGenerator.BuildGenerator =
                CreateGenerator;
            // Variable names listed in the application setting are passed as suppressed, and every
            // lookup through this bus answers null.
            variableBus = new VariableValueBus(GetVariableValue,
                GetSuppressedVariables());
            uiTemplateList.VariableBus = variableBus;
        }

        #region Assembly

        private void uiAssembly_AssemblySelected(object sender, EventArgs e)
        {
            uiMainTab.SelectedTab = uiCodeOptionsPage;
            uiClassList.Enabled = true;
            uiClassList.Assembly = uiAssembly.Assembly;
            // The generator starts disabled in the designer, so it becomes usable only once an
            // assembly has been chosen.
            uiGenerator.Enabled = true;
        }

        #endregion

        #region Generation

        public event EventHandler WriteProjectSettingsDemanded;

        private DotNetProjectGeneratorProperties CreateGeneratorProperties()
        {
            // Raised before the snapshot is taken so the host can first gather the current values
            // of every tab into the project settings.
            if (WriteProjectSettingsDemanded != null)
            {
                WriteProjectSettingsDemanded(this, new EventArgs());
            }
            return new DotNetProjectGeneratorProperties
            {
                ItemTemplates = uiTemplateList.Templates,
                LoadedAssembly = uiAssembly.Assembly,
                OutputFolder = uiGenerator.OutputDirectory,
                SelectedItems = uiClassList.SelectedTypeFullNames,
                AllComponentVariables = uiClassList.GetAllComponentVariables()
            };
        }

        /// <summary>
        /// Throws InvalidCastException if given properties of any type other than the one
        /// CreateGeneratorProperties builds.
        /// </summary>
        private DotNetProjectGenerator CreateGenerator(ICodeGeneratorProperties properties)
        {
            return new DotNetProjectGenerator(
                (DotNetProjectGeneratorProperties)properties);
        }

        #endregion

        #region Project Settings

        /// <summary>
        /// Gets project data from given settings object and stores
        /// them in user controls.
        /// </summary>
        public void ReadProjectSettings(RentaRelSettings projectSettings)
        {
            // Shows the Source tab first so a loaded project starts at assembly selection.
            uiMainTab.SelectedTab = uiSourcePage;
            uiAssembly.ReadSettings(projectSettings);
            uiClassList.ReadSettings(projectSettings);
            uiTemplateList.ReadProjectSettings("ClassTemplate", projectSettings);
            uiGenerator.ReadSettings(projectSettings);
        }

        /// <summary>
        /// Gets project data from user controls and stores them 
        /// in given settings object.
        /// </summary>
        public void WriteProjectSettings(RentaRelSettings projectSettings)
        {
            uiAssembly.WriteSettings(projectSettings);
            // The assembly picker is always written, but the other three are written only while
            // enabled, so a generator still disabled because no assembly was chosen contributes
            // nothing.
            if (uiClassList.Enabled)
            {
                uiClassList.WriteSettings(projectSettings);
            }
            if (uiTemplateList.Enabled)
            {
                uiTemplateList.WriteProjectSettings("ClassTemplate", projectSettings);
            }
            if (uiGenerator.Enabled)
            {
                uiGenerator.WriteSettings(projectSettings);
            }
        } 

        #endregion

        #region SystemVariableBus

        private string GetVariableValue(string variableName)
        {
            return null;
        }

        private static string[] GetSuppressedVariables()
        {
            // A missing setting counts as an empty list; for example "A;;B;" splits into A, empty,
            // B, empty and yields [A, B].
            var suppressed = Properties.Settings.Default.DotNetProjectCtl_SuppressedVariables ?? "";
            var matches = new List<string>();
            foreach (var m in suppressed.Split(';'))
            {
                if (!string.IsNullOrEmpty(m))
                {
                    matches.Add(m);
                }
            }
            return matches.ToArray();
        }

        #endregion

        private void uiClassList_TemplatesRequested(object sender, EventArgs e)
        {
            // Gives the class list the templates currently loaded on the Code Options tab whenever
            // it asks for them.
            uiClassList.SetTemplates(uiTemplateList.Templates);
        }
    }
}
