using System.ComponentModel;
using System.Windows.Forms;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator
{
    /// <summary>
    /// Templates of a database project: the item templates, run for each table and view, and the
    /// template of the stored procedures and catalog, run once.
    /// </summary>
    public class CodeOptionsCtl : UserControl
    {
        private const string TableTemplateKey = "TableTemplate";
        private const string SpAndCatalogTemplateKey = "SpAndCatalogTemplate";
        private const string FileFilter = "RentaRel Template File|*.eltemplate";

        private TemplateCollectionCtl uiTableTemplates;
        private TemplateCtl uiSpAndCatalogTemplate;

        public CodeOptionsCtl()
        {
            // A new project starts with the templates that ship in the Templates folder.
            uiSpAndCatalogTemplate = new TemplateCtl() { Dock = DockStyle.Top, Caption = "Stored procedures and catalog template", FileFilter = FileFilter,
                DefaultTemplateFileName = "Catalog.eltemplate" };
            uiTableTemplates = new TemplateCollectionCtl() { Dock = DockStyle.Top, AutoSize = true, FileFilter = FileFilter,
                DefaultTemplateFileName = "OrmEntity.eltemplate" };
            // Docked controls stack in reverse order of adding: the table templates come first.
            Controls.Add(uiSpAndCatalogTemplate);
            Controls.Add(uiTableTemplates);
        }

        [Browsable(false)]
        public IVariableValueBus VariableBus
        {
            get { return uiTableTemplates.VariableBus; }
            set
            {
                uiTableTemplates.VariableBus = value;
                uiSpAndCatalogTemplate.VariableBus = value;
            }
        }

        [Browsable(false)]
        public ITemplate[] TableItemTemplates
        {
            get { return uiTableTemplates.Templates; }
        }

        [Browsable(false)]
        public ITemplate SpAndCatalogTemplate
        {
            get { return uiSpAndCatalogTemplate.Template; }
        }

        public void ReadProjectSettings(RentaRelSettings projectSettings)
        {
            uiTableTemplates.ReadProjectSettings(TableTemplateKey, projectSettings);
            uiSpAndCatalogTemplate.ReadSettings(SpAndCatalogTemplateKey, projectSettings);
        }

        public void WriteProjectSettings(RentaRelSettings projectSettings)
        {
            uiTableTemplates.WriteProjectSettings(TableTemplateKey, projectSettings);
            uiSpAndCatalogTemplate.WriteSettings(SpAndCatalogTemplateKey, projectSettings);
        }
    }
}
