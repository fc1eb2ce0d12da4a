using System;
using System.ComponentModel;
using System.Windows.Forms;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator
{
    /// <summary>
    /// Shows one labelled input per variable of a template (a combo box where the variable has
    /// allowed values) and writes each edit straight into the variable's value.
    /// </summary>
    public class TemplateVariablesCtl : UserControl
    {
        private TableLayoutPanel uiTable;
        private ITemplate template;
        private IVariableValueBus variableBus;

        public TemplateVariablesCtl()
        {
            uiTable = new TableLayoutPanel() { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
            uiTable.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200F));
            uiTable.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            Controls.Add(uiTable);
        }

        /// <summary>
        /// Template whose variables are edited; setting it rebuilds the inputs.
        /// </summary>
        [Browsable(false)]
        public ITemplate Template
        {
            get { return template; }
            set
            {
                template = value;
                PullBusValues();
                CreateVariableControls();
            }
        }

        /// <summary>
        /// Bus that supplies values of variables (such as ConnectionString) from the project.
        /// </summary>
        [Browsable(false)]
        public IVariableValueBus VariableBus
        {
            get { return variableBus; }
            set
            {
                if (variableBus != null)
                    variableBus.VariableValuePushed -= variableBus_VariableValuePushed;
                variableBus = value;
                if (variableBus != null)
                    variableBus.VariableValuePushed += variableBus_VariableValuePushed;
                PullBusValues();
            }
        }

        private void PullBusValues()
        {
            if (template == null || variableBus == null)
                return;
            foreach (TemplateVariableInfo variable in template.Variables.Values)
            {
                // A variable the bus does not know keeps its own value.
                string value = variableBus.PullVariableValue(variable.Name);
                if (value != null)
                    variable.Value = value;
            }
        }

        private void variableBus_VariableValuePushed(object sender, EventArgs<Pair<string, string>> e)
        {
            TemplateVariableInfo variable;
            if (template != null && template.Variables.TryGetValue(e.Item.Name, out variable))
            {
                variable.Value = e.Item.Value;
                CreateVariableControls();
            }
        }

        private void CreateVariableControls()
        {
            uiTable.SuspendLayout();
            uiTable.Controls.Clear();
            if (template != null)
            {
                foreach (TemplateVariableInfo variable in template.Variables.Values)
                {
                    Label label = new Label() { Text = variable.Description ?? variable.Name, Width = 190, AutoEllipsis = true };
                    uiTable.Controls.Add(label);
                    uiTable.Controls.Add(CreateBoundControl(variable));
                }
            }
            uiTable.ResumeLayout();
        }

        private static Control CreateBoundControl(TemplateVariableInfo variable)
        {
            Control ctl;
            if (variable.AllowedValues.Length > 0)
            {
                ComboBox combo = new ComboBox() { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" };
                combo.Items.AddRange(variable.AllowedValues);
                combo.SelectedItem = Array.Find(variable.AllowedValues, v => v.Value == variable.Value);
                combo.SelectedIndexChanged += (s, e) => variable.Value = ((NameValuePair)combo.SelectedItem).Value;
                ctl = combo;
            }
            else
            {
                TextBox text = new TextBox() { Text = variable.Value };
                text.TextChanged += (s, e) => variable.Value = text.Text;
                ctl = text;
            }
            ctl.Width = 390;
            ctl.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            return ctl;
        }

        /// <summary>
        /// Applies the values saved under "keyPrefix_Var_Name" to the template's variables; a
        /// variable without a saved value keeps its current value.
        /// </summary>
        public void ReadSettings(string keyPrefix, RentaRelSettings settings)
        {
            if (template == null)
                return;
            TemplateVariableSettings.Read(keyPrefix, settings, template);
            CreateVariableControls();
        }

        /// <summary>
        /// Saves each variable's value under "keyPrefix_Var_Name".
        /// </summary>
        public void WriteSettings(string keyPrefix, RentaRelSettings settings)
        {
            if (template == null)
                return;
            TemplateVariableSettings.Write(keyPrefix, settings, template);
        }
    }
}
