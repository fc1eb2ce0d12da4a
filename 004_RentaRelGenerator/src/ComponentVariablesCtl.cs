/*
 * Hosts a two-column form of labelled inputs, one row per template component variable, and turns
 * the user's entries back into (component, variable, value) triples. SetComponentVariables builds
 * a label plus a combo box or text box for each definition and queues the value each should start
 * with. The Load handler then pushes those queued values into the controls. ParseVariables reads
 * the controls back in the order of the bindings dictionary and can report values that equal the
 * default as null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using RentaRel.TemplateEngine;

namespace RentaRel.Generator
{
	public class ComponentVariablesCtl : UserControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private TableLayoutPanel uiTable;
		private Label label1;
		private Label label2;
		private string componentName;
		/// <summary>
		/// Maps each variable definition to the input control created for it; ParseVariables walks
		/// this to collect the values.
		/// </summary>
		private Dictionary<TemplateComponentVariableDefinition, Control> bindings = new Dictionary<TemplateComponentVariableDefinition, Control>();
		/// <summary>
		/// Initial values waiting for the Load event, kept in the same order as the controls were
		/// created.
		/// </summary>
		private List<Pair<Control, string>> controlsAndInitialValues = new List<Pair<Control, string>>();

		public ComponentVariablesCtl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// By default, values the user leaves at the variable's default come back from
			// ParseVariables as null.
			UseNullInsteadOfDefaultValue = true;
		}

		private void ComponentVariablesCtl_Load(object sender, EventArgs e)
		{
			// Values are applied on Load, once the controls sit inside the loaded control, instead
			// of when they are created.
			foreach (Pair<Control, string> ctlAndVal in controlsAndInitialValues)
			{
				SetControlValue(ctlAndVal.Name, ctlAndVal.Value);
			}
		}

		public void SetComponentVariables(
			string componentName,
			IList<TemplateComponentVariableDefinition> componentVariableDefinitions,
			IEnumerable<Pair<string, string>> selectedValues)
		{
			this.componentName = componentName;
			CreateAllVariableControlsAndSetDefaults(componentVariableDefinitions, selectedValues);
			this.Text = componentName;
		}

		private void CreateAllVariableControlsAndSetDefaults(IList<TemplateComponentVariableDefinition> componentVariableDefinitions, IEnumerable<Pair<string, string>> selectedValues)
		{
			bindings = new Dictionary<TemplateComponentVariableDefinition, Control>();
			foreach (TemplateComponentVariableDefinition variable in componentVariableDefinitions)
			{
				Label label = new Label() { Text = variable.Description ?? variable.Name, Width = 190, AutoEllipsis = true };
				// Looks up a saved value by variable name; if several share the name, the first
				// wins.
				Pair<string, string> selectedValue = selectedValues.FirstOrDefault(val => val.Name == variable.Name);
				Control ctl = CreateBoundControl(variable);
				bindings[variable] = ctl;
				uiTable.Controls.Add(label);
				uiTable.Controls.Add(ctl);
				// A saved value takes precedence over the definition's default, even if it is
				// null.
				string value = selectedValue != null ? selectedValue.Value : variable.DefaultValue;
				controlsAndInitialValues.Add(new Pair<Control, string>(ctl, value));
			}
		}

		private Control CreateBoundControl(TemplateComponentVariableDefinition variable)
		{
			// A non-empty list of allowed values gets a drop-down list, so the user can only pick
			// from it; anything else gets free text.
			if (variable.AllowedValues != null && variable.AllowedValues.Length > 0)
			{
				// The allowed values are bound through their Name and Value properties: Name is
				// shown, Value is what SelectedValue returns.
				ComboBox ctl = new ComboBox()
				{
					ValueMember = "Value",
					DisplayMember = "Name",
					DropDownStyle = ComboBoxStyle.DropDownList,
					Width = 390,
					Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top,
				};
				ctl.DataSource = variable.AllowedValues;
				return ctl;
			}
			TextBox textBox = new TextBox()
			{
				Width = 390,
				Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top,
			};
			return textBox;
		}

		private void SetControlValue(Control ctl, string selectedValue)
		{
			ListControl ctlList = ctl as ListControl;
			if (ctlList != null)
			{
				try
				{
					ctlList.SelectedValue = selectedValue;
				}
				catch
				{
					// If assigning the value throws, the first allowed value is selected instead.
					ctlList.SelectedIndex = 0;
				}
			}
			else
			{
				ctl.Text = selectedValue;
			}
		}

		public bool UseNullInsteadOfDefaultValue { get; set; }

		public List<Triple<string, string, string>> ParseVariables()
		{
			List<Triple<string, string, string>> result = new List<Triple<string, string, string>>();
			foreach (var pair in bindings)
			{
				TemplateComponentVariableDefinition variable = pair.Key;
				Control ctl = pair.Value;
				string value = ParseVariable(ctl);
				// Example: default "dbo", user leaves "dbo" in place, so with the flag set the
				// triple carries null rather than "dbo".
				if (UseNullInsteadOfDefaultValue && value == variable.DefaultValue)
				{
					value = null;
				}
				result.Add(new Triple<string, string, string>(componentName, variable.Name, value));
			}
			return result;
		}


		private static string ParseVariable(Control ctl)
		{
			string s;
			ListControl comboBox = ctl as ListControl;
			if (comboBox != null)
			{
				// A null selection converts to an empty string, which the check below turns into
				// null.
				s = Convert.ToString(comboBox.SelectedValue);
			}
			else
			{
				// Text is trimmed, so an entry of only spaces also ends up as null.
				s = ctl.Text.Trim();
			}
			if (string.IsNullOrEmpty(s))
			{
				s = null;
			}
			return s;
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.uiTable = new System.Windows.Forms.TableLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.uiTable.SuspendLayout();
			this.SuspendLayout();
			// 
			// uiTable
			// 
			this.uiTable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.uiTable.AutoSize = true;
			this.uiTable.ColumnCount = 2;
			this.uiTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.uiTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.uiTable.Controls.Add(this.label1, 0, 0);
			this.uiTable.Controls.Add(this.label2, 1, 0);
            this.uiTable.Location = new System.Drawing.Point(14, 12);
            this.uiTable.Name = "uiTable";
            this.uiTable.RowCount = 1;
            this.uiTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.uiTable.Size = new System.Drawing.Size(558, 13);
			this.uiTable.TabIndex = 6;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.label1.Location = new System.Drawing.Point(3, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(119, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Component variable";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
			this.label2.Location = new System.Drawing.Point(203, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(39, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "Value";
			// 
			// ComponentVariablesCtl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.uiTable);
			this.Name = "ComponentVariablesCtl";
			this.Size = new System.Drawing.Size(600, 200);
			this.Load += new System.EventHandler(this.ComponentVariablesCtl_Load);
			this.uiTable.ResumeLayout(false);
			this.uiTable.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
