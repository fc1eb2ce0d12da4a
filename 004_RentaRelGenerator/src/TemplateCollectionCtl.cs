using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RentaRel.TemplateEngine;
using System.Linq;
using System.Drawing;

namespace RentaRel.Generator
{
    /// <summary>
    /// A control for managing and configuring one or more templates and their variables.
    /// </summary>
    public partial class TemplateCollectionCtl : UserControl
    {

        IVariableValueBus variableBus;
        string fileFilter;
        List<TemplateCtl> templateControls = new List<TemplateCtl>();

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateCollectionCtl"/> class.
        /// </summary>
        public TemplateCollectionCtl()
        {
            InitializeComponent();
            // The designer-created control is always entry 0, so the list is never empty after
            // construction and index 0 always refers to uiTemplate0.
            templateControls.Add(this.uiTemplate0);
        }

        /// <summary>
        /// Gets or sets the name of the file which is created first it there is no previously assigned file.
        /// </summary>
        /// <value>The name of the default template file.</value>
        public string DefaultTemplateFileName
        {
            get
            {
                // The list always holds at least one control, so the null branch is only a guard.
                if (templateControls.Count > 0)
                {
                    return templateControls[0].DefaultTemplateFileName;
                }
                return null;
            }
            set
            {
                if (templateControls.Count > 0)
                {
                    templateControls[0].DefaultTemplateFileName = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the variable bus.
        /// </summary>
        /// <value>The variable bus.</value>
        [System.ComponentModel.Browsable(false)]
        public IVariableValueBus VariableBus
        {
            get { return variableBus; }
            set
            {
                variableBus = value;
                foreach (var templateCtl in templateControls)
                {
                    templateCtl.VariableBus = value;
                }
            }
        }

        /// <summary>
        /// Gets the template being edited by this control.
        /// </summary>
        /// <value>The template object.</value>
        [System.ComponentModel.Browsable(false)]
        public ITemplate[] Templates
        {
            get
            {
                ITemplate[] templates = new ITemplate[templateControls.Count];
                for (int i = 0; i < templates.Length; i++)
                {
                    templates[i] = templateControls[i].Template;
                }
                return templates;
            }
        }

        /// <summary>
        /// Gets or sets the file filter for the default template.
        /// </summary>
        /// <value>The file filter.</value>
        public string FileFilter
        {
            get { return fileFilter; }
            set
            {
                fileFilter = value;
                // Only the first control is updated here; controls added later copy the value in
                // CreateTemplateControl.
                uiTemplate0.FileFilter = value;
            }
        }

        private void uiAddTemplate_Click(object sender, EventArgs e)
        {
            AddTemplate();
            // Runs after AddTemplate so the scroll targets the bottom, where the new control was
            // appended.
            AutoScrollPosition = new Point(0, VerticalScroll.Maximum);
        }

        void AddTemplate()
        {
            TemplateCtl newTemplateCtl = CreateTemplateControl();
            AttachTemplateControl(newTemplateCtl);
            // Re-run after every add so exactly the new bottom control can change its template.
            EnableChangeTemplateOnlyForBottomControl();
        }

        TemplateCtl CreateTemplateControl()
        {
            TemplateCtl newTemplateCtl = new TemplateCtl();
            int count = this.templateControls.Count;
            // Count is read before the control is added, so the name suffix equals its future
            // index, e.g. uiTemplate2 for the third control.
            newTemplateCtl.Name = "uiTemplate" + count.ToString();
            // Every new control inherits the default file name, bus and filter held by the first
            // control or this collection.
            newTemplateCtl.DefaultTemplateFileName = this.DefaultTemplateFileName;
            newTemplateCtl.VariableBus = this.VariableBus;
            newTemplateCtl.FileFilter = this.FileFilter;
            newTemplateCtl.Width = Width;
            newTemplateCtl.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            newTemplateCtl.BorderStyle = BorderStyle.None;
            return newTemplateCtl;
        }

        void AttachTemplateControl(TemplateCtl newTemplateCtl)
        {
            templateControls.Add(newTemplateCtl);
            uiTable.Controls.Add(newTemplateCtl);
        }

        void DettachTemplateControl(TemplateCtl ucBottom)
        {
            this.templateControls.Remove(ucBottom);
            this.uiTable.Controls.Remove(ucBottom);
        }

        private void uiRemoveBottomTemplate_Click(object sender, EventArgs e)
        {
            // At least one control must remain; RemoveBottomTemplateControl indexes Count - 1 and
            // would fail on an empty list.
            if (templateControls.Count == 1)
            {
                MessageBox.Show(Messages.TemplateCollectionCtl_AtLeastOneTemplateRequired, Messages.TemplateCollectionCtl_RemoveBottomTemplate, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                RemoveBottomTemplateControl(true);
            }
        }

        void RemoveBottomTemplateControl(bool askUser)
        {
            TemplateCtl ucBottom = this.templateControls[this.templateControls.Count - 1];
            // The template title is shown only when the bottom control already has a template
            // loaded.
            string askUserMessage = (ucBottom.Template != null) ?
                        string.Format(Messages.TemplateCollectionCtl_RemoveTemplateFormat, ucBottom.Template.Header.Title) : Messages.TemplateCollectionCtl_RemoveBottomTemplate;
            if (askUser)
            {
                DialogResult result = MessageBox.Show(Messages.TemplateCollectionCtl_AreYouSure, askUserMessage, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (result == DialogResult.Yes)
                {
                    DettachTemplateControl(ucBottom);
                    EnableChangeTemplateOnlyForBottomControl();
                }
            }
            else
            {
                DettachTemplateControl(ucBottom);
                EnableChangeTemplateOnlyForBottomControl();
            }
        }

        void EnableChangeTemplateOnlyForBottomControl()
        {
            for (int i = 0; i < templateControls.Count; i++)
            {
                bool isBottomControl = (i == templateControls.Count - 1);
                templateControls[i].ChangeTemplateEnabled = isBottomControl;
            }
        }

        /// <summary>
        /// Reads and applies the previously stored project settings.
        /// </summary>
        /// <param name="collectionKeyPrefix">The key prefix identifying all templates from the collection.</param>
        /// <param name="projectSettings">The project settings.</param>
        public void ReadProjectSettings(string collectionKeyPrefix, RentaRelSettings projectSettings)
        {
            // A missing count means one template. A stored value that is not an integer makes
            // int.Parse throw.
            string countStr = projectSettings[collectionKeyPrefix + "_TemplateCount"] ?? "1";
            EnsureSpecifiedNumberOfTemplateControl(int.Parse(countStr));
            for (int i = 0; i < templateControls.Count; i++)
            {
                // Keys are prefix, underscore and two-digit index, e.g. "Gen" and 3 give "Gen_03";
                // 100 gives "Gen_100". WriteProjectSettings must use the same format.
                string keyPrefix = collectionKeyPrefix + "_" + i.ToString("D2");
                this.templateControls[i].ReadSettings(keyPrefix, projectSettings);
            }
        }

        void EnsureSpecifiedNumberOfTemplateControl(int requestedCount)
        {
            // Zero or negative counts are raised to one, which keeps the bottom-removal loop from
            // emptying the list.
            if (requestedCount < 1)
            {
                requestedCount = 1;
            }
            if (templateControls.Count < requestedCount)
            {
                while (templateControls.Count < requestedCount)
                {
                    AddTemplate();
                }
            }
            else if (templateControls.Count > requestedCount)
            {
                while (templateControls.Count > requestedCount)
                {
                    // Removes without a prompt, so restoring settings never shows a dialog.
                    RemoveBottomTemplateControl(false);
                }
            }
        }

        /// <summary>
        /// Stores templates and variable values as the project settings.
        /// </summary>
        /// <param name="collectionKeyPrefix">The key prefix identifying all templates from the collection.</param>
        /// <param name="projectSettings">The project settings.</param>
        public void WriteProjectSettings(string collectionKeyPrefix, RentaRelSettings projectSettings)
        {
            projectSettings[collectionKeyPrefix + "_TemplateCount"] = templateControls.Count.ToString();
            for (int i = 0; i < templateControls.Count; i++)
            {
                string keyPrefix = collectionKeyPrefix + "_" + i.ToString("D2");
                this.templateControls[i].WriteSettings(keyPrefix, projectSettings);
            }
        }


        /// <summary>
        /// Builds the collection of all distinct template component variable definitions used by all configured templates.
        /// </summary>
        /// <returns></returns>
        public IList<TemplateComponentVariableDefinition> CreateComponentVariableDefinitionList()
        {
            List<TemplateComponentVariableDefinition> list = new List<TemplateComponentVariableDefinition>();
            // Each entry is cast to Template. A null entry is skipped; one of another ITemplate
            // type throws here.
            foreach (Template template in this.Templates)
            {
                if (template == null)
                    continue;
                foreach (TemplateComponentVariableDefinition var in template.ComponentVariableDefinitions)
                {
                    // Names are compared case-sensitively, and the first definition found,
                    // scanning templates top to bottom, wins over later ones with the same name.
                    if (!list.Exists(v => v.Name == var.Name))
                        list.Add(var);
                }
            }
            return list;
        }

    }
}
