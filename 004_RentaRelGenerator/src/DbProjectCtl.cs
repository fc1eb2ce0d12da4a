/*
 * Hosts the tabbed project editor and wires its pages together around one metadata source. When
 * the source page reports a connection, the table, stored-procedure and generator pages are
 * pointed at that source and enabled, and the connection string and DBMS type are pushed into a
 * variable bus shared with the code options page. When it reports a disconnection, those pages are
 * disabled and cleared again. The generator page is handed two delegates: one builds a snapshot of
 * settings from every page, and the other wraps that snapshot in a DbProjectGenerator. Project
 * settings are read into every page, but are written only from the pages that are enabled.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using RentaRel.Core;
using RentaRel.Generator.OrmComponents;
using RentaRel.Generator.Properties;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator
{
    /// <summary>
    /// Root control of the entity generator.
    /// </summary>
    public partial class DbProjectCtl : UserControl, IProjectUserControl
    {
        /// <summary>
        /// Created once in the constructor and shared with the code options page; the connect
        /// handler pushes values into it.
        /// </summary>
        private VariableValueBus variableBus;

        public DbProjectCtl()
        {
            // Must run first, because the lines after it dereference the child controls that the
            // designer code creates.
            InitializeComponent();
            // Create generator delegates.
            uiGenerator.BuildGeneratorProperties = CreateGeneratorProperties;
            uiGenerator.BuildGenerator = CreateGenerator;
            // Variable value bus.
            variableBus = new VariableValueBus(name => GetVariableValue(uiMetaSource.MetaDataSource, name), GetSuppressedVariables());
            // The lambda reads uiMetaSource.MetaDataSource each time it is called, not once here,
            // so its values follow later connects and disconnects and are null until a source
            // exists.
            uiCodeOptions.VariableBus = variableBus;
        }

        /// <summary>
        /// The source events are subscribed here rather than in the constructor, so a Connected or
        /// Disconnected raised before the control loads reaches neither handler.
        /// </summary>
        private void DbProjectCtl_Load(object sender, EventArgs e)
        {
            uiMetaSource.Connected += uiMetaSource_Connected;
            uiMetaSource.Disconnected += uiMetaSource_Disconnected;
        }

        private void uiMetaSource_Connected(object sender, EventArgs e)
        {
            // After a connect, the user is moved to the Code Options tab as the next step.
            uiMainTab.SelectedTab = uiCodeOptionsPage;
            // Table page.
            uiTableList.MetaDataSource = uiMetaSource.MetaDataSource;
            uiTableList.Enabled = true;
            // SP page.
            uiSpList.MetaDataSource = uiMetaSource.MetaDataSource;
            uiSpList.Enabled = true;
            // Generator page.
            uiGenerator.Enabled = true;
            // Push variable to variable bus.
            variableBus.PushVariableValue("ConnectionString", uiMetaSource.MetaDataSource.ConnectionString);
            // The values are pushed again on every connect, so the bus holds the current source;
            // the disconnect handler pushes nothing, so the last values remain.
            variableBus.PushVariableValue("DbmsType", uiMetaSource.MetaDataSource.DBMS.ToString());
        }

        private void uiMetaSource_Disconnected(object sender, EventArgs e)
        {
            // Table page.
            uiTableList.Enabled = false;
            // Disabling happens first, then the source reference is dropped, so the list no longer
            // refers to a closed source.
            uiTableList.MetaDataSource = null;
            // SP page.
            uiSpList.Enabled = false;
            uiSpList.MetaDataSource = null;
            // Generator page.
            uiGenerator.Enabled = false;
        }

        /// <summary>
        /// Builds generator properties from the current state of the controls.
        /// </summary>
        private DbProjectGeneratorProperties CreateGeneratorProperties()
        {
            // Listeners get a chance to persist the current page state before the snapshot is
            // taken; if nobody subscribed, this step is skipped.
            if (WriteProjectSettingsDemanded != null)
                // Force write
                WriteProjectSettingsDemanded(this, new EventArgs());
            DbProjectGeneratorProperties properties = new DbProjectGeneratorProperties();
            properties.MetaDataSource = uiMetaSource.MetaDataSource;
            properties.SelectedItems = uiTableList.SelectedTableAndViewNames;
            properties.SelectedViews = uiTableList.GetSelectedViewNames();
            properties.ExcludedColumnsRegex = uiTableList.ExcludedColumnsRegex;
            properties.SelectedProcedures = uiSpList.SelectedProcedures;
            properties.ItemTemplates = uiCodeOptions.TableItemTemplates;
            properties.SpAndCatalogTemplate = uiCodeOptions.SpAndCatalogTemplate;
            properties.OutputFolder = uiGenerator.OutputDirectory;
            // Takes the first mapper the factory lists for the DBMS; ElementAt(0) throws
            // ArgumentOutOfRangeException if the list is empty, and a null source fails here too,
            // so a connected source is required.
            ITypeMapper mapper = DbGeneratorComponentFactory.GetTypeMappers(properties.MetaDataSource.DBMS).ElementAt(0);
            properties.TypeMapper = mapper;
            properties.AllComponentVariables = uiTableList.GetAllComponentVariables();

            return properties;
        }

        private ICodeGenerator CreateGenerator(ICodeGeneratorProperties properties)
        {
            // The cast throws InvalidCastException if it is given any other properties type.
            return new DbProjectGenerator((DbProjectGeneratorProperties)properties);
        }

        /// <summary>
        /// Restore control's contents from saved project.
        /// </summary>
        /// <param name="projectSettings">Project settings.</param>
        public void ReadProjectSettings(RentaRelSettings projectSettings)
        {
            // The Source tab is shown first, because loading a project starts from the source
            // settings.
            uiMainTab.SelectedTab = uiSourcePage;
            // My stuff.
            uiMetaSource.ReadSettings(projectSettings);
            uiTableList.ReadSettings(projectSettings);
            uiSpList.ReadSettings(projectSettings);
            uiCodeOptions.ReadProjectSettings(projectSettings);
            // Generator
            uiGenerator.ReadSettings(projectSettings);
        }

        /// <summary>
        /// Write control's contents to the destination project.
        /// </summary>
        /// <param name="projectSettings">Project settings.</param>
        public void WriteProjectSettings(RentaRelSettings projectSettings)
        {
            // My stuff
            uiMetaSource.WriteSettings(projectSettings);
            // Pages disabled for lack of a connection are skipped, so the keys they would write
            // keep whatever values projectSettings already holds.
            if (uiTableList.Enabled)
            {
                uiTableList.WriteSettings(projectSettings);
            }
            if (uiSpList.Enabled)
            {
                uiSpList.WriteSettings(projectSettings);
            }
            if (uiCodeOptions.Enabled)
            {
                uiCodeOptions.WriteProjectSettings(projectSettings);
            }
            // Generator
            if (uiGenerator.Enabled)
            {
                uiGenerator.WriteSettings(projectSettings);
            }
        }

        private static string[] GetSuppressedVariables()
        {
            // A missing setting is treated as an empty list rather than failing on Split.
            string suppressedVariables = Properties.Settings.Default.DbProjectCtl_SuppressedVariables ?? "";
            System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();
            // Entries are separated by ';' and empty pieces are dropped; for example, "A;;B;"
            // yields ["A", "B"].
            foreach (string v in suppressedVariables.Split(';'))
                if (!String.IsNullOrEmpty(v))
                    result.Add(v);
            return result.ToArray();
        }

        /// <summary>
        /// Only ConnectionString and DbmsType have a value, and only while a source is connected;
        /// every other name yields null.
        /// </summary>
        internal static string GetVariableValue(IMetadataSource source, string variableName)
        {
            switch (variableName)
            {
                case "ConnectionString":
                    return source != null ? source.ConnectionString : null;
                case "DbmsType":
                    return source != null ? source.DBMS.ToString() : null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Raised when current project settings must be written before the generator properties are built.
        /// </summary>
        public event EventHandler WriteProjectSettingsDemanded;

        /// <summary>
        /// Explicit interface implementation that simply forwards to the control's own Visible
        /// property.
        /// </summary>
        bool IProjectUserControl.Visible
        {
            get => Visible;
            set => Visible = value;
        }

        private void uiTableList_TemplatesRequested(object sender, EventArgs e)
        {
            // Whenever the table list asks for them, it receives the current table templates from
            // the code options page.
            uiTableList.SetTemplates(uiCodeOptions.TableItemTemplates);
        }
    }
}
