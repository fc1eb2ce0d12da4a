using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator
{
    /// <summary>
    /// Dialog that edits the component variables of one component; OK reports the entered values
    /// through <see cref="VariablesChanged"/>.
    /// </summary>
    public class ComponentVariablesFrm : Form
    {
        private ComponentVariablesCtl uiVariables;

        public ComponentVariablesFrm()
        {
            uiVariables = new ComponentVariablesCtl() { Dock = DockStyle.Fill, AutoScroll = true };
            FlowLayoutPanel uiButtons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            Button uiCancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button uiOk = new Button() { Text = "OK", DialogResult = DialogResult.OK };
            uiOk.Click += uiOk_Click;
            uiButtons.Controls.Add(uiCancel);
            uiButtons.Controls.Add(uiOk);
            Controls.Add(uiVariables);
            Controls.Add(uiButtons);
            AcceptButton = uiOk;
            CancelButton = uiCancel;
            ClientSize = new Size(640, 320);
            StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Raised on OK with the (component, variable, value) triples entered; a value left at its
        /// default is null.
        /// </summary>
        public event EventHandler<EventArgs<IEnumerable<Triple<string, string, string>>>> VariablesChanged;

        public void SetComponentVariables(string componentName, IList<TemplateComponentVariableDefinition> componentVariableDefinitions,
            IEnumerable<Pair<string, string>> selectedValues)
        {
            uiVariables.SetComponentVariables(componentName, componentVariableDefinitions, selectedValues);
            Text = componentName;
        }

        private void uiOk_Click(object sender, EventArgs e)
        {
            if (VariablesChanged != null)
            {
                VariablesChanged(this, new EventArgs<IEnumerable<Triple<string, string, string>>>(uiVariables.ParseVariables()));
            }
        }
    }
}
