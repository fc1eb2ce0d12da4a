/*
 * A list control that shows the children of one parent component, filtered by a component type,
 * with each child's name and its stored variables. SetComponentData stores the parent, the type,
 * the variable definitions that apply to those children and a dictionary of values keyed by
 * component FullName. The list is filled on Load, so SetComponentData must run first or the list
 * stays empty. Double-clicking a row opens ComponentVariablesFrm; values it reports are written
 * into the shared dictionary and the rows are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator
{
	public partial class SubcomponentListCtl : UserControl
	{
		/// <summary>
		/// Pairs a child component with the text shown in its variables column.
		/// </summary>
		private sealed class InputComponentInfo
		{
			public ITemplateInputComponent Component;
			public string Metadata;
		}

		/// <summary>
		/// Kept in the same order as the ListView rows, so a row's Index finds its component here.
		/// </summary>
		private List<InputComponentInfo> subcomponents = new List<InputComponentInfo>();
		private IList<TemplateComponentVariableDefinition> componentVariableDefinitions = new List<TemplateComponentVariableDefinition>();
		/// <summary>
		/// Outer key is a component FullName; the inner dictionary maps variable name to value.
		/// </summary>
		private IDictionary<string, IDictionary<string, string>> allComponentVariables = new Dictionary<string, IDictionary<string, string>>();
		private ITemplateInputComponent parentComponent;
		private ComponentType subcomponentType;

		public SubcomponentListCtl()
		{
			InitializeComponent();
		}

		private void SubcomponentListCtl_Load(object sender, System.EventArgs e)
		{
			RefreshSubcomponentList();
		}

		public IDictionary<string, IDictionary<string, string>> GetAllComponentVariables()
		{
			return this.allComponentVariables;
		}

		/// <summary>
		/// Only stores state and does not refresh the list. A non-null dictionary is kept by
		/// reference, so later edits land in the caller's dictionary.
		/// </summary>
		public void SetComponentData(
			ITemplateInputComponent parentComponent, 
			ComponentType subcomponentType, 
			IEnumerable<ITemplate> allTemplates,
			IDictionary<string, IDictionary<string, string>> allComponentVariables)
		{
			this.parentComponent = parentComponent;
			this.subcomponentType = subcomponentType;
			this.componentVariableDefinitions = TemplateUtil.GetApplicableComponentVariablesForChildren(parentComponent, subcomponentType, allTemplates);
			this.allComponentVariables = allComponentVariables ?? new Dictionary<string, IDictionary<string, string>>();
		}
		void RefreshSubcomponentList()
		{
			uiSubcomponents.Items.Clear();
			subcomponents.Clear();

			if (parentComponent == null)
			{
				return;
			}

			IEnumerable<ITemplateInputComponent> allSubcomponents = parentComponent.GetChildren(subcomponentType);

			foreach (ITemplateInputComponent component in allSubcomponents)
			{
				subcomponents.Add(new InputComponentInfo() { Component = component, Metadata = string.Empty });
			}

			Rebind();
		}

		/// <summary>
		/// Rebuilds every row from the stored values and skips empty ones; for example {a="1",
		/// b=""} shows as "a=1;".
		/// </summary>
		private void Rebind()
		{
			uiSubcomponents.BeginUpdate();
			uiSubcomponents.Items.Clear();

			foreach (InputComponentInfo info in this.subcomponents)
			{
				var row = uiSubcomponents.Items.Add(info.Component.Name);
				info.Metadata = string.Empty;

				foreach (Pair<string, string> item in this.GetComponentVariables(info.Component.FullName))
				{
					if (!string.IsNullOrEmpty(item.Value))
					{
						info.Metadata += string.Format("{0}={1};", item.Name, item.Value);
					}
				}

				row.SubItems.Add(info.Metadata);
			}

			this.uiSubcomponents.EndUpdate();
		}

		private void uiSubcomponents_DoubleClick(object sender, System.EventArgs e)
		{
			if (uiSubcomponents.FocusedItem == null)
			{
				return;
			}

			// With no applicable definitions the editor has nothing to offer, so only a message is
			// shown.
			if (this.componentVariableDefinitions.Count == 0)
			{
				MessageBox.Show("No compatibile variables/parameters defined for displayed subcomponent in selected templates.");
			}
			else
			{
				uiSubcomponents.FocusedItem.Checked = true;
				int componentIndex = uiSubcomponents.FocusedItem.Index;
				// Guards against a row with no matching entry in subcomponents.
				if (componentIndex >= 0 && componentIndex < subcomponents.Count)
				{
					ComponentVariablesFrm varEditor = new ComponentVariablesFrm();
					ITemplateInputComponent component = subcomponents[componentIndex].Component;

					List<Pair<string, string>> selectedComponentVariables = this.GetComponentVariables(component.FullName);
					varEditor.SetComponentVariables(component.FullName, this.componentVariableDefinitions, selectedComponentVariables);

					// Each double-click creates a new form, so the handler is attached once per
					// form.
					varEditor.VariablesChanged += new EventHandler<EventArgs<IEnumerable<Triple<string, string, string>>>>(varEditor_VariablesChanged);
					varEditor.ShowDialog();
				}
			}
		}

		/// <summary>
		/// Each triple carries component name, variable name and value; the rows are rebuilt once,
		/// after all values are applied.
		/// </summary>
		void varEditor_VariablesChanged(object sender, EventArgs<IEnumerable<Triple<string, string, string>>> e)
		{
			foreach (Triple<string, string, string> item in e.Item)
			{
				this.SetComponentVariableValue(item.Key1, item.Key2, item.Value);
			}

			this.Rebind();
		}

		/// <summary>
		/// Empty values are still stored, and Rebind hides them.
		/// </summary>
		private void SetComponentVariableValue(string componentName, string variableName, string variableValue)
		{
			if (string.IsNullOrEmpty(componentName) || string.IsNullOrEmpty(variableName))
			{
				return;
			}

			IDictionary<string, string> componentVariables;
			this.allComponentVariables.TryGetValue(componentName, out componentVariables);

			// The first value for a component creates its inner dictionary.
			if (componentVariables == null)
			{
				componentVariables = new Dictionary<string, string>();
				this.allComponentVariables[componentName] = componentVariables;
			}

			componentVariables[variableName] = variableValue;
		}

		/// <summary>
		/// Returns new pairs in dictionary order; an unknown name gives an empty list.
		/// </summary>
		private List<Pair<string, string>> GetComponentVariables(string componentName)
		{
			List<Pair<string, string>> componentVariables = new List<Pair<string, string>>();

			IDictionary<string, string> allComponentVariables;
			this.allComponentVariables.TryGetValue(componentName, out allComponentVariables);

			if (allComponentVariables == null)
			{
				return componentVariables;
			}

			foreach (KeyValuePair<string, string> keyValuePair in allComponentVariables)
			{
				componentVariables.Add(new Pair<string, string>(keyValuePair.Key, keyValuePair.Value));
			}

			return componentVariables;
		}

	}
}
