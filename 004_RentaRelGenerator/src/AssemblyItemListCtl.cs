using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using RentaRel.Generator.EntityComponents;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator
{
    /// <summary>
    /// Lists the classes of an assembly that code can be generated for (public, concrete, with a
    /// parameterless constructor), with a tick each; the properties of the selected class are
    /// listed below it, where their component variables are set.
    /// </summary>
    public class AssemblyItemListCtl : UserControl
    {
        private const string KeyPrefix = "AssemblyItemList";
        private const string SelectedClassesKey = KeyPrefix + "_SelectedClasses";

        private ListView uiClasses;
        private Panel uiProperties;
        private Assembly assembly;
        private ITemplate[] templates = new ITemplate[0];
        private Dictionary<string, object> selectedClasses = new Dictionary<string, object>();
        private IDictionary<string, IDictionary<string, string>> allComponentVariables = new Dictionary<string, IDictionary<string, string>>();

        public AssemblyItemListCtl()
        {
            uiClasses = new ListView() { Dock = DockStyle.Fill, CheckBoxes = true, View = View.Details, FullRowSelect = true, HideSelection = false };
            uiClasses.Columns.Add("Class", 600);
            uiClasses.SelectedIndexChanged += uiClasses_SelectedIndexChanged;
            uiProperties = new Panel() { Dock = DockStyle.Bottom, Height = 250 };
            Controls.Add(uiClasses);
            Controls.Add(new Splitter() { Dock = DockStyle.Bottom });
            Controls.Add(uiProperties);
        }

        /// <summary>
        /// Assembly whose classes are listed; setting it fills the list again.
        /// </summary>
        [Browsable(false)]
        public Assembly Assembly
        {
            get { return assembly; }
            set
            {
                assembly = value;
                RefreshClassList();
            }
        }

        /// <summary>
        /// Full names of the ticked classes, sorted.
        /// </summary>
        [Browsable(false)]
        public string[] SelectedTypeFullNames
        {
            get
            {
                List<string> names = new List<string>();
                foreach (ListViewItem item in uiClasses.Items)
                {
                    if (item.Checked)
                        names.Add(item.Text);
                }
                names.Sort();
                return names.ToArray();
            }
        }

        /// <summary>
        /// Asks the host for the current templates (answered through SetTemplates); they tell
        /// which component variables apply to a property.
        /// </summary>
        public event EventHandler TemplatesRequested;

        public void SetTemplates(ITemplate[] templates)
        {
            this.templates = templates ?? new ITemplate[0];
        }

        /// <summary>
        /// Component variable values by component full name (Class.Property); the live dictionary.
        /// </summary>
        public IDictionary<string, IDictionary<string, string>> GetAllComponentVariables()
        {
            return allComponentVariables;
        }

        private void RefreshClassList()
        {
            // Ticks are kept across a reload, by class name.
            if (uiClasses.Items.Count > 0)
                selectedClasses = ToDictionary(SelectedTypeFullNames);
            uiClasses.BeginUpdate();
            uiClasses.Items.Clear();
            if (assembly != null)
            {
                AssemblyItemCriteria criteria = new AssemblyItemCriteria() { AdditionalCriteria = IsGeneratable };
                foreach (AssemblyItem item in new AssemblyMetaDataSource().GetItems(assembly, criteria))
                {
                    ListViewItem row = uiClasses.Items.Add(item.Name);
                    row.Tag = item.Type;
                    row.Checked = selectedClasses.ContainsKey(item.Name);
                }
            }
            uiClasses.EndUpdate();
            ShowProperties(null);
        }

        private static bool IsGeneratable(Type type)
        {
            return type.IsClass && type.IsVisible && !type.IsAbstract && !type.ContainsGenericParameters
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }

        private void uiClasses_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowProperties(uiClasses.SelectedItems.Count > 0 ? (Type)uiClasses.SelectedItems[0].Tag : null);
        }

        /// <summary>
        /// A new list is made for each class, since a subcomponent list is filled when it loads.
        /// </summary>
        private void ShowProperties(Type type)
        {
            foreach (Control old in uiProperties.Controls)
                old.Dispose();
            uiProperties.Controls.Clear();
            if (type == null)
                return;
            if (TemplatesRequested != null)
                TemplatesRequested(this, EventArgs.Empty);
            SubcomponentListCtl list = new SubcomponentListCtl() { Dock = DockStyle.Fill };
            list.SetComponentData(new ObjectComponent(type, null, null), BizLayerComponentType.Property, templates, allComponentVariables);
            uiProperties.Controls.Add(list);
        }

        public void ReadSettings(RentaRelSettings settings)
        {
            selectedClasses = ToDictionary((settings[SelectedClassesKey] ?? "").Split(';'));
            allComponentVariables = ComponentVariableSettings.Read(KeyPrefix, settings);
            foreach (ListViewItem item in uiClasses.Items)
                item.Checked = selectedClasses.ContainsKey(item.Text);
            ShowProperties(null);
        }

        public void WriteSettings(RentaRelSettings settings)
        {
            settings[SelectedClassesKey] = string.Join(";", SelectedTypeFullNames);
            ComponentVariableSettings.Write(KeyPrefix, settings, allComponentVariables);
        }

        private static Dictionary<string, object> ToDictionary(IEnumerable<string> names)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            foreach (string name in names)
            {
                if (name.Length > 0)
                    result[name] = null;
            }
            return result;
        }
    }
}
