namespace RentaRel.Generator
{
    partial class SubcomponentListCtl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            this.uiSubcomponents = new System.Windows.Forms.ListView();
            this.uiComponentName = new System.Windows.Forms.ColumnHeader();
            this.uiVariables = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // uiSubcomponents
            // 
            this.uiSubcomponents.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.uiComponentName,
            this.uiVariables});
            this.uiSubcomponents.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uiSubcomponents.FullRowSelect = true;
            this.uiSubcomponents.GridLines = true;
            this.uiSubcomponents.HideSelection = false;
            this.uiSubcomponents.Location = new System.Drawing.Point(0, 0);
            this.uiSubcomponents.Name = "uiSubcomponents";
            this.uiSubcomponents.Size = new System.Drawing.Size(818, 370);
            this.uiSubcomponents.TabIndex = 1;
            this.uiSubcomponents.UseCompatibleStateImageBehavior = false;
            this.uiSubcomponents.View = System.Windows.Forms.View.Details;
            this.uiSubcomponents.DoubleClick += new System.EventHandler(this.uiSubcomponents_DoubleClick);
            // 
            // uiComponentName
            // 
            this.uiComponentName.Text = "Component name";
            this.uiComponentName.Width = 200;
            // 
            // uiVariables
            // 
            this.uiVariables.Text = "Component variables/metadata (double-click on item to edit)";
            this.uiVariables.Width = 600;
            // 
            // SubcomponentListCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.uiSubcomponents);
            this.Name = "SubcomponentListCtl";
            this.Size = new System.Drawing.Size(818, 370);
            this.Load += new System.EventHandler(this.SubcomponentListCtl_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ListView uiSubcomponents;
        private System.Windows.Forms.ColumnHeader uiComponentName;
        private System.Windows.Forms.ColumnHeader uiVariables;
    }
}
