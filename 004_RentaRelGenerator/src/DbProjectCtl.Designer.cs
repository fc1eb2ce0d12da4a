namespace RentaRel.Generator
{
    partial class DbProjectCtl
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
            this.uiMainTab = new System.Windows.Forms.TabControl();
            this.uiSourcePage = new System.Windows.Forms.TabPage();
            this.uiMetaSource = new RentaRel.Generator.MetaSourceCtl();
            this.uiCodeOptionsPage = new System.Windows.Forms.TabPage();
            this.uiCodeOptions = new RentaRel.Generator.CodeOptionsCtl();
            this.uiTablesPage = new System.Windows.Forms.TabPage();
            this.uiTableList = new RentaRel.Generator.TableListCtl();
            this.uiSpPage = new System.Windows.Forms.TabPage();
            this.uiSpList = new RentaRel.Generator.SpListCtl();
            this.uiGeneratorPage = new System.Windows.Forms.TabPage();
            this.uiGenerator = new RentaRel.Generator.GeneratorCtl();
            this.uiMainTab.SuspendLayout();
            this.uiSourcePage.SuspendLayout();
            this.uiCodeOptionsPage.SuspendLayout();
            this.uiTablesPage.SuspendLayout();
            this.uiSpPage.SuspendLayout();
            this.uiGeneratorPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // uiMainTab
            // 
            this.uiMainTab.Controls.Add(this.uiSourcePage);
            this.uiMainTab.Controls.Add(this.uiCodeOptionsPage);
            this.uiMainTab.Controls.Add(this.uiTablesPage);
            this.uiMainTab.Controls.Add(this.uiSpPage);
            this.uiMainTab.Controls.Add(this.uiGeneratorPage);
            this.uiMainTab.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiMainTab.HotTrack = true;
            this.uiMainTab.Location = new System.Drawing.Point(0, 0);
            this.uiMainTab.Multiline = true;
            this.uiMainTab.Name = "uiMainTab";
            this.uiMainTab.Padding = new System.Drawing.Point(3, 3);
            this.uiMainTab.SelectedIndex = 0;
            this.uiMainTab.ShowToolTips = true;
            this.uiMainTab.Size = new System.Drawing.Size(1065, 801);
            this.uiMainTab.TabIndex = 2;
            // 
            // uiSourcePage
            // 
            this.uiSourcePage.BackColor = System.Drawing.Color.Transparent;
            this.uiSourcePage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.uiSourcePage.Controls.Add(this.uiMetaSource);
            this.uiSourcePage.Location = new System.Drawing.Point(4, 22);
            this.uiSourcePage.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.uiSourcePage.Name = "uiSourcePage";
            this.uiSourcePage.Padding = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.uiSourcePage.Size = new System.Drawing.Size(1057, 775);
            this.uiSourcePage.TabIndex = 0;
            this.uiSourcePage.Text = "Source";
            this.uiSourcePage.UseVisualStyleBackColor = true;
            // 
            // uiMetaSource
            // 
            this.uiMetaSource.BackColor = System.Drawing.Color.Transparent;
            this.uiMetaSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiMetaSource.Location = new System.Drawing.Point(0, 3);
            this.uiMetaSource.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.uiMetaSource.Name = "uiMetaSource";
            this.uiMetaSource.Size = new System.Drawing.Size(1054, 769);
            this.uiMetaSource.TabIndex = 0;
            // 
            // uiCodeOptionsPage
            // 
            this.uiCodeOptionsPage.BackColor = System.Drawing.Color.Transparent;
            this.uiCodeOptionsPage.Controls.Add(this.uiCodeOptions);
            this.uiCodeOptionsPage.Location = new System.Drawing.Point(4, 22);
            this.uiCodeOptionsPage.Name = "uiCodeOptionsPage";
            this.uiCodeOptionsPage.Padding = new System.Windows.Forms.Padding(3);
            this.uiCodeOptionsPage.Size = new System.Drawing.Size(1057, 775);
            this.uiCodeOptionsPage.TabIndex = 3;
            this.uiCodeOptionsPage.Text = "Code Options";
            this.uiCodeOptionsPage.UseVisualStyleBackColor = true;
            // 
            // uiCodeOptions
            // 
            this.uiCodeOptions.AutoScroll = true;
            this.uiCodeOptions.BackColor = System.Drawing.Color.Transparent;
            this.uiCodeOptions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiCodeOptions.Location = new System.Drawing.Point(3, 3);
            this.uiCodeOptions.Name = "uiCodeOptions";
            this.uiCodeOptions.Padding = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.uiCodeOptions.Size = new System.Drawing.Size(1051, 769);
            this.uiCodeOptions.TabIndex = 0;
            this.uiCodeOptions.VariableBus = null;
            // 
            // uiTablesPage
            // 
            this.uiTablesPage.BackColor = System.Drawing.Color.Transparent;
            this.uiTablesPage.Controls.Add(this.uiTableList);
            this.uiTablesPage.Location = new System.Drawing.Point(4, 22);
            this.uiTablesPage.Name = "uiTablesPage";
            this.uiTablesPage.Padding = new System.Windows.Forms.Padding(3);
            this.uiTablesPage.Size = new System.Drawing.Size(1057, 775);
            this.uiTablesPage.TabIndex = 1;
            this.uiTablesPage.Text = "Tables / Views";
            this.uiTablesPage.UseVisualStyleBackColor = true;
            // 
            // uiTableList
            // 
            this.uiTableList.BackColor = System.Drawing.Color.Transparent;
            this.uiTableList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiTableList.Enabled = false;
            this.uiTableList.Location = new System.Drawing.Point(3, 3);
            this.uiTableList.MetaDataSource = null;
            this.uiTableList.Name = "uiTableList";
            this.uiTableList.Size = new System.Drawing.Size(1051, 769);
            this.uiTableList.TabIndex = 0;
            this.uiTableList.TemplatesRequested += new System.EventHandler(this.uiTableList_TemplatesRequested);
            // 
            // uiSpPage
            // 
            this.uiSpPage.BackColor = System.Drawing.Color.Transparent;
            this.uiSpPage.Controls.Add(this.uiSpList);
            this.uiSpPage.Location = new System.Drawing.Point(4, 22);
            this.uiSpPage.Name = "uiSpPage";
            this.uiSpPage.Padding = new System.Windows.Forms.Padding(3);
            this.uiSpPage.Size = new System.Drawing.Size(1057, 775);
            this.uiSpPage.TabIndex = 2;
            this.uiSpPage.Text = "Stored Procedures";
            this.uiSpPage.UseVisualStyleBackColor = true;
            // 
            // uiSpList
            // 
            this.uiSpList.BackColor = System.Drawing.Color.Transparent;
            this.uiSpList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiSpList.Enabled = false;
            this.uiSpList.Location = new System.Drawing.Point(3, 3);
            this.uiSpList.MetaDataSource = null;
            this.uiSpList.Name = "uiSpList";
            this.uiSpList.Size = new System.Drawing.Size(1051, 769);
            this.uiSpList.TabIndex = 0;
            // 
            // uiGeneratorPage
            // 
            this.uiGeneratorPage.Controls.Add(this.uiGenerator);
            this.uiGeneratorPage.Location = new System.Drawing.Point(4, 22);
            this.uiGeneratorPage.Name = "uiGeneratorPage";
            this.uiGeneratorPage.Padding = new System.Windows.Forms.Padding(3);
            this.uiGeneratorPage.Size = new System.Drawing.Size(1057, 775);
            this.uiGeneratorPage.TabIndex = 4;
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
            this.uiGenerator.Size = new System.Drawing.Size(1051, 769);
            this.uiGenerator.TabIndex = 0;
            // 
            // DbProjectCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.uiMainTab);
            this.Name = "DbProjectCtl";
            this.Size = new System.Drawing.Size(1065, 801);
            this.Load += new System.EventHandler(this.DbProjectCtl_Load);
            this.uiMainTab.ResumeLayout(false);
            this.uiSourcePage.ResumeLayout(false);
            this.uiCodeOptionsPage.ResumeLayout(false);
            this.uiTablesPage.ResumeLayout(false);
            this.uiSpPage.ResumeLayout(false);
            this.uiGeneratorPage.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl uiMainTab;
        private System.Windows.Forms.TabPage uiSourcePage;
        private MetaSourceCtl uiMetaSource;
        private System.Windows.Forms.TabPage uiTablesPage;
        private TableListCtl uiTableList;
        private System.Windows.Forms.TabPage uiSpPage;
        private SpListCtl uiSpList;
        private System.Windows.Forms.TabPage uiCodeOptionsPage;
        private CodeOptionsCtl uiCodeOptions;
        private System.Windows.Forms.TabPage uiGeneratorPage;
        private GeneratorCtl uiGenerator;
    }
}
