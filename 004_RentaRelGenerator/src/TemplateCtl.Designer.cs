namespace RentaRel.Generator
{
	partial class TemplateCtl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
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
			this.uiTemplatePath = new System.Windows.Forms.TextBox();
			this.uiOpenTemplate = new System.Windows.Forms.Button();
			this.uiTemplateFile = new System.Windows.Forms.OpenFileDialog();
			this.uiBox = new System.Windows.Forms.GroupBox();
			this.uiVariables = new RentaRel.Generator.TemplateVariablesCtl();
			this.uiBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// uiTemplatePath
			// 
			this.uiTemplatePath.Location = new System.Drawing.Point(6, 19);
			this.uiTemplatePath.Name = "uiTemplatePath";
			this.uiTemplatePath.ReadOnly = true;
			this.uiTemplatePath.Size = new System.Drawing.Size(732, 20);
			this.uiTemplatePath.TabIndex = 0;
			// 
			// uiOpenTemplate
			// 
			this.uiOpenTemplate.Location = new System.Drawing.Point(744, 19);
			this.uiOpenTemplate.Name = "uiOpenTemplate";
			this.uiOpenTemplate.Size = new System.Drawing.Size(30, 23);
			this.uiOpenTemplate.TabIndex = 1;
			this.uiOpenTemplate.Text = "...";
			this.uiOpenTemplate.UseVisualStyleBackColor = true;
			this.uiOpenTemplate.Click += new System.EventHandler(this.uiOpenTemplate_Click);
			// 
			// uiBox
			// 
			this.uiBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.uiBox.AutoSize = true;
			this.uiBox.Controls.Add(this.uiVariables);
			this.uiBox.Controls.Add(this.uiOpenTemplate);
			this.uiBox.Controls.Add(this.uiTemplatePath);
			this.uiBox.Location = new System.Drawing.Point(4, 3);
			this.uiBox.Name = "uiBox";
			this.uiBox.Size = new System.Drawing.Size(780, 174);
			this.uiBox.TabIndex = 3;
			this.uiBox.TabStop = false;
			// 
			// uiVariables
			// 
			this.uiVariables.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.uiVariables.AutoSize = true;
			this.uiVariables.Location = new System.Drawing.Point(7, 45);
			this.uiVariables.Name = "uiVariables";
			this.uiVariables.Size = new System.Drawing.Size(731, 120);
			this.uiVariables.TabIndex = 2;
			this.uiVariables.Template = null;
			this.uiVariables.VariableBus = null;
			// 
			// TemplateCtl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.uiBox);
			this.Name = "TemplateCtl";
			this.Size = new System.Drawing.Size(800, 180);
			this.Load += new System.EventHandler(this.TemplateCtl_Load);
			this.uiBox.ResumeLayout(false);
			this.uiBox.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.TextBox uiTemplatePath;
		private System.Windows.Forms.Button uiOpenTemplate;
		private System.Windows.Forms.OpenFileDialog uiTemplateFile;
		private TemplateVariablesCtl uiVariables;
		private System.Windows.Forms.GroupBox uiBox;
		private bool isInDesignMode;
	}
}
