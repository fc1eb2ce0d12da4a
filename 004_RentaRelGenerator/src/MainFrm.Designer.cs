namespace RentaRel.Generator
{
    partial class MainFrm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFrm));
            this.uiMenu = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uiMenuNewDbProj = new System.Windows.Forms.ToolStripMenuItem();
            this.uiMenuNewOrmAndBlProj = new System.Windows.Forms.ToolStripMenuItem();
            this.uiMenuNewOrmMinProj = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.uiMenuNewAspNetProj = new System.Windows.Forms.ToolStripMenuItem();
            this.uiMenuNewDotNetProj = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.uiMenuOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.uiMenuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.uiMenuSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.uiMenuCloseProject = new System.Windows.Forms.ToolStripMenuItem();
            this.uiMenuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.uiMenuHelpManual = new System.Windows.Forms.ToolStripMenuItem();
            this.uiMenuHelpTemplateEngineReference = new System.Windows.Forms.ToolStripMenuItem();
            this.uiMenuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.uiMenuOpenFile = new System.Windows.Forms.OpenFileDialog();
            this.uiMenuSaveFile = new System.Windows.Forms.SaveFileDialog();
            this.uiDbProject = new RentaRel.Generator.DbProjectCtl();
            this.uiDotNetProject = new RentaRel.Generator.DotNetProjectCtl();
            this.uiMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // uiMenu
            // 
            this.uiMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.uiMenuHelp});
            this.uiMenu.Location = new System.Drawing.Point(0, 0);
            this.uiMenu.Name = "uiMenu";
            this.uiMenu.Size = new System.Drawing.Size(1084, 24);
            this.uiMenu.TabIndex = 1;
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.uiMenuNewDbProj,
            this.uiMenuNewOrmAndBlProj,
            this.uiMenuNewOrmMinProj,
            this.toolStripSeparator2,
            this.uiMenuNewAspNetProj,
            this.uiMenuNewDotNetProj,
            this.toolStripSeparator1,
            this.uiMenuOpen,
            this.uiMenuSave,
            this.uiMenuSaveAs,
            this.uiMenuCloseProject});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // uiMenuNewDbProj
            // 
            this.uiMenuNewDbProj.Name = "uiMenuNewDbProj";
            this.uiMenuNewDbProj.Size = new System.Drawing.Size(318, 22);
            this.uiMenuNewDbProj.Text = "New Basic O/RM Project";
            this.uiMenuNewDbProj.Click += new System.EventHandler(this.uiMenuNewDbProj_Click);
            // 
            // uiMenuNewOrmAndBlProj
            // 
            this.uiMenuNewOrmAndBlProj.Name = "uiMenuNewOrmAndBlProj";
            this.uiMenuNewOrmAndBlProj.Size = new System.Drawing.Size(318, 22);
            this.uiMenuNewOrmAndBlProj.Text = "New O/RM and Business Logic Project";
            this.uiMenuNewOrmAndBlProj.Click += new System.EventHandler(this.uiMenuNewOrmAndBlProj_Click);
            // 
            // uiMenuNewOrmMinProj
            // 
            this.uiMenuNewOrmMinProj.Name = "uiMenuNewOrmMinProj";
            this.uiMenuNewOrmMinProj.Size = new System.Drawing.Size(318, 22);
            this.uiMenuNewOrmMinProj.Text = "New O/RM Project - Reduced Generated Code";
            this.uiMenuNewOrmMinProj.ToolTipText = "Barem minimum IEntity implementation and convention-based mapping";
            this.uiMenuNewOrmMinProj.Click += new System.EventHandler(this.uiMenuNewOrmMinProj_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(315, 6);
            // 
            // uiMenuNewAspNetProj
            // 
            this.uiMenuNewAspNetProj.Name = "uiMenuNewAspNetProj";
            this.uiMenuNewAspNetProj.Size = new System.Drawing.Size(318, 22);
            this.uiMenuNewAspNetProj.Text = "New ASP.NET Project";
            this.uiMenuNewAspNetProj.Click += new System.EventHandler(this.uiMenuNewAspNetProj_Click);
            // 
            // uiMenuNewDotNetProj
            // 
            this.uiMenuNewDotNetProj.Name = "uiMenuNewDotNetProj";
            this.uiMenuNewDotNetProj.Size = new System.Drawing.Size(318, 22);
            this.uiMenuNewDotNetProj.Text = "New .NET Project";
            this.uiMenuNewDotNetProj.Click += new System.EventHandler(this.uiMenuNewDotNetProj_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(315, 6);
            // 
            // uiMenuOpen
            // 
            this.uiMenuOpen.Name = "uiMenuOpen";
            this.uiMenuOpen.Size = new System.Drawing.Size(318, 22);
            this.uiMenuOpen.Text = "Open...";
            this.uiMenuOpen.Click += new System.EventHandler(this.uiMenuOpen_Click);
            // 
            // uiMenuSave
            // 
            this.uiMenuSave.Name = "uiMenuSave";
            this.uiMenuSave.Size = new System.Drawing.Size(318, 22);
            this.uiMenuSave.Text = "Save";
            this.uiMenuSave.Click += new System.EventHandler(this.uiMenuSave_Click);
            // 
            // uiMenuSaveAs
            // 
            this.uiMenuSaveAs.Name = "uiMenuSaveAs";
            this.uiMenuSaveAs.Size = new System.Drawing.Size(318, 22);
            this.uiMenuSaveAs.Text = "Save As...";
            this.uiMenuSaveAs.Click += new System.EventHandler(this.uiMenuSaveAs_Click);
            // 
            // uiMenuCloseProject
            // 
            this.uiMenuCloseProject.Name = "uiMenuCloseProject";
            this.uiMenuCloseProject.Size = new System.Drawing.Size(318, 22);
            this.uiMenuCloseProject.Text = "Close Project";
            this.uiMenuCloseProject.Click += new System.EventHandler(this.uiMenuCloseProject_Click);
            // 
            // uiMenuHelp
            // 
            this.uiMenuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.uiMenuHelpManual,
            this.uiMenuHelpTemplateEngineReference,
            this.uiMenuHelpAbout});
            this.uiMenuHelp.Name = "uiMenuHelp";
            this.uiMenuHelp.Size = new System.Drawing.Size(44, 20);
            this.uiMenuHelp.Text = "Help";
            // 
            // uiMenuHelpManual
            // 
            this.uiMenuHelpManual.Name = "uiMenuHelpManual";
            this.uiMenuHelpManual.Size = new System.Drawing.Size(218, 22);
            this.uiMenuHelpManual.Text = "Manual";
            this.uiMenuHelpManual.Click += new System.EventHandler(this.uiMenuHelpManual_Click);
            // 
            // uiMenuHelpTemplateEngineReference
            // 
            this.uiMenuHelpTemplateEngineReference.Name = "uiMenuHelpTemplateEngineReference";
            this.uiMenuHelpTemplateEngineReference.Size = new System.Drawing.Size(218, 22);
            this.uiMenuHelpTemplateEngineReference.Text = "Template Engine Reference";
            this.uiMenuHelpTemplateEngineReference.Click += new System.EventHandler(this.uiMenuHelpTemplateEngineReference_Click);
            // 
            // uiMenuHelpAbout
            // 
            this.uiMenuHelpAbout.Name = "uiMenuHelpAbout";
            this.uiMenuHelpAbout.Size = new System.Drawing.Size(218, 22);
            this.uiMenuHelpAbout.Text = "About";
            this.uiMenuHelpAbout.Click += new System.EventHandler(this.uiMenuHelpAbout_Click);
            // 
            // uiMenuOpenFile
            // 
            this.uiMenuOpenFile.Filter = "Elements Generator Project Files|*.elproj|All Files|*.*";
            // 
            // uiMenuSaveFile
            // 
            this.uiMenuSaveFile.Filter = "Elements Generator Project Files|*.elproj|All Files|*.*";
            // 
            // uiDbProject
            // 
            this.uiDbProject.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uiDbProject.AutoScroll = true;
            this.uiDbProject.Location = new System.Drawing.Point(0, 23);
            this.uiDbProject.Name = "uiDbProject";
            this.uiDbProject.Size = new System.Drawing.Size(1084, 712);
            this.uiDbProject.TabIndex = 2;
            this.uiDbProject.WriteProjectSettingsDemanded += new System.EventHandler(this.uiDbProject_WriteProjectSettingsDemanded);
            // 
            // uiDotNetProject
            // 
            this.uiDotNetProject.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.uiDotNetProject.Location = new System.Drawing.Point(0, 23);
            this.uiDotNetProject.Name = "uiDotNetProject";
            this.uiDotNetProject.Size = new System.Drawing.Size(1084, 712);
            this.uiDotNetProject.TabIndex = 3;
            this.uiDotNetProject.WriteProjectSettingsDemanded += new System.EventHandler(this.uiDotNetProject_WriteProjectSettingsDemanded);
            // 
            // MainFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = global::RentaRel.Generator.Properties.Resources.RentaRel;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.ClientSize = new System.Drawing.Size(1084, 735);
            this.Controls.Add(this.uiMenu);
            this.Controls.Add(this.uiDbProject);
            this.Controls.Add(this.uiDotNetProject);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Elements";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFrm_FormClosing);
            this.Load += new System.EventHandler(this.MainFrm_Load);
            this.uiMenu.ResumeLayout(false);
            this.uiMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip uiMenu;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem uiMenuNewDbProj;
        private System.Windows.Forms.ToolStripMenuItem uiMenuOpen;
        private System.Windows.Forms.ToolStripMenuItem uiMenuSave;
        private System.Windows.Forms.ToolStripMenuItem uiMenuSaveAs;
        private System.Windows.Forms.OpenFileDialog uiMenuOpenFile;
        private System.Windows.Forms.SaveFileDialog uiMenuSaveFile;
        private System.Windows.Forms.ToolStripMenuItem uiMenuNewDotNetProj;
        private DbProjectCtl uiDbProject;
        private System.Windows.Forms.ToolStripMenuItem uiMenuCloseProject;
        private DotNetProjectCtl uiDotNetProject;
        private System.Windows.Forms.ToolStripMenuItem uiMenuNewAspNetProj;
        private System.Windows.Forms.ToolStripMenuItem uiMenuNewOrmAndBlProj;
        private System.Windows.Forms.ToolStripMenuItem uiMenuHelp;
        private System.Windows.Forms.ToolStripMenuItem uiMenuHelpManual;
        private System.Windows.Forms.ToolStripMenuItem uiMenuHelpTemplateEngineReference;
        private System.Windows.Forms.ToolStripMenuItem uiMenuHelpAbout;
        private System.Windows.Forms.ToolStripMenuItem uiMenuNewOrmMinProj;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    }
}
