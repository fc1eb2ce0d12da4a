namespace RentaRel.Generator
{
    partial class DotNetProjectCtl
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
            this.uiClassesPage = new System.Windows.Forms.TabPage();
            this.uiClassList = new RentaRel.Generator.AssemblyItemListCtl();
            this.uiSourcePage = new System.Windows.Forms.TabPage();
            this.uiAssembly = new RentaRel.Generator.AssemblyPickerCtl();
            this.uiMainTab = new System.Windows.Forms.TabControl();
            this.uiCodeOptionsPage = new System.Windows.Forms.TabPage();
            this.uiTemplateList = new RentaRel.Generator.TemplateCollectionCtl();
            this.uiGeneratorPage = new System.Windows.Forms.TabPage();
            this.uiGenerator = new RentaRel.Generator.GeneratorCtl();
            this.uiClassesPage.SuspendLayout();
            this.uiSourcePage.SuspendLayout();
            this.uiMainTab.SuspendLayout();
            this.uiCodeOptionsPage.SuspendLayout();
            this.uiGeneratorPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // uiClassesPage
            // 
            this.uiClassesPage.Controls.Add(this.uiClassList);
            this.uiClassesPage.Location = new System.Drawing.Point(4, 22);
            this.uiClassesPage.Name = "uiClassesPage";
            this.uiClassesPage.Padding = new System.Windows.Forms.Padding(3);
            this.uiClassesPage.Size = new System.Drawing.Size(1050, 765);
            this.uiClassesPage.TabIndex = 1;
            this.uiClassesPage.Text = "Classes";
            this.uiClassesPage.UseVisualStyleBackColor = true;
            // 
            // uiClassList
            // 
            this.uiClassList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uiClassList.Assembly = null;
            this.uiClassList.BackColor = System.Drawing.Color.Transparent;
            this.uiClassList.Location = new System.Drawing.Point(0, 0);
            this.uiClassList.Name = "uiClassList";
            this.uiClassList.Size = new System.Drawing.Size(1050, 765);
            this.uiClassList.TabIndex = 0;
            this.uiClassList.TemplatesRequested += new System.EventHandler(this.uiClassList_TemplatesRequested);
            // 
            // uiSourcePage
            // 
            this.uiSourcePage.Controls.Add(this.uiAssembly);
            this.uiSourcePage.Location = new System.Drawing.Point(4, 22);
            this.uiSourcePage.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.uiSourcePage.Name = "uiSourcePage";
            this.uiSourcePage.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.uiSourcePage.Size = new System.Drawing.Size(1050, 765);
            this.uiSourcePage.TabIndex = 0;
            this.uiSourcePage.Text = "Source";
            this.uiSourcePage.UseVisualStyleBackColor = true;
            // 
            // uiAssembly
            // 
            this.uiAssembly.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiAssembly.Location = new System.Drawing.Point(0, 3);
            this.uiAssembly.Name = "uiAssembly";
            this.uiAssembly.Size = new System.Drawing.Size(1050, 759);
            this.uiAssembly.TabIndex = 0;
            this.uiAssembly.AssemblySelected += new System.EventHandler(this.uiAssembly_AssemblySelected);
            // 
            // uiMainTab
            // 
            this.uiMainTab.Controls.Add(this.uiSourcePage);
            this.uiMainTab.Controls.Add(this.uiCodeOptionsPage);
            this.uiMainTab.Controls.Add(this.uiClassesPage);
            this.uiMainTab.Controls.Add(this.uiGeneratorPage);
            this.uiMainTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiMainTab.HotTrack = true;
            this.uiMainTab.Location = new System.Drawing.Point(0, 0);
            this.uiMainTab.Multiline = true;
            this.uiMainTab.Name = "uiMainTab";
            this.uiMainTab.Padding = new System.Drawing.Point(3, 3);
            this.uiMainTab.SelectedIndex = 0;
            this.uiMainTab.ShowToolTips = true;
            this.uiMainTab.Size = new System.Drawing.Size(1058, 791);
            this.uiMainTab.TabIndex = 0;
            // 
            // uiCodeOptionsPage
            // 
            this.uiCodeOptionsPage.Controls.Add(this.uiTemplateList);
            this.uiCodeOptionsPage.Location = new System.Drawing.Point(4, 22);
            this.uiCodeOptionsPage.Name = "uiCodeOptionsPage";
            this.uiCodeOptionsPage.Padding = new System.Windows.Forms.Padding(3);
            this.uiCodeOptionsPage.Size = new System.Drawing.Size(1050, 765);
            this.uiCodeOptionsPage.TabIndex = 2;
            this.uiCodeOptionsPage.Text = "Code Options";
            this.uiCodeOptionsPage.UseVisualStyleBackColor = true;
            // 
            // uiTemplateList
            // 
            this.uiTemplateList.AutoScroll = true;
            this.uiTemplateList.AutoSize = true;
            this.uiTemplateList.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.uiTemplateList.DefaultTemplateFileName = "Ascx.NET.eltemplate";
            this.uiTemplateList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiTemplateList.FileFilter = ".NET Template|*.NET.eltemplate|RentaRel Template File|*.eltemplate";
            this.uiTemplateList.Location = new System.Drawing.Point(3, 3);
            this.uiTemplateList.Name = "uiTemplateList";
            this.uiTemplateList.Size = new System.Drawing.Size(1044, 759);
            this.uiTemplateList.TabIndex = 0;
            this.uiTemplateList.VariableBus = null;
            // 
            // uiGeneratorPage
            // 
            this.uiGeneratorPage.Controls.Add(this.uiGenerator);
            this.uiGeneratorPage.Location = new System.Drawing.Point(4, 22);
            this.uiGeneratorPage.Name = "uiGeneratorPage";
            this.uiGeneratorPage.Padding = new System.Windows.Forms.Padding(3);
            this.uiGeneratorPage.Size = new System.Drawing.Size(1050, 765);
            this.uiGeneratorPage.TabIndex = 3;
            this.uiGeneratorPage.Text = "Generator";
            this.uiGeneratorPage.UseVisualStyleBackColor = true;
            // 
            // uiGenerator
            // 
            this.uiGenerator.BuildGenerator = null;
            this.uiGenerator.BuildGeneratorProperties = null;
            this.uiGenerator.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiGenerator.Enabled = false;
            this.uiGenerator.Location = new System.Drawing.Point(3, 3);
            this.uiGenerator.Name = "uiGenerator";
            this.uiGenerator.Size = new System.Drawing.Size(1044, 759);
            this.uiGenerator.TabIndex = 0;
            // 
            // DotNetProjectCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.uiMainTab);
            this.DoubleBuffered = true;
            this.Name = "DotNetProjectCtl";
            this.Size = new System.Drawing.Size(1058, 791);
            this.uiClassesPage.ResumeLayout(false);
            this.uiSourcePage.ResumeLayout(false);
            this.uiMainTab.ResumeLayout(false);
            this.uiCodeOptionsPage.ResumeLayout(false);
            this.uiCodeOptionsPage.PerformLayout();
            this.uiGeneratorPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabPage uiClassesPage;
        private System.Windows.Forms.TabPage uiSourcePage;
        private System.Windows.Forms.TabControl uiMainTab;
        private AssemblyPickerCtl uiAssembly;
        private System.Windows.Forms.TabPage uiCodeOptionsPage;
        private System.Windows.Forms.TabPage uiGeneratorPage;
        private TemplateCollectionCtl uiTemplateList;
        private GeneratorCtl uiGenerator;
        private AssemblyItemListCtl uiClassList;
    }
}
