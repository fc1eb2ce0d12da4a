#pragma warning disable 1591

namespace RentaRel.Generator
{
    partial class TemplateCollectionCtl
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
			this.uiAddTemplate = new System.Windows.Forms.Button();
			this.uiButtonsRow = new System.Windows.Forms.Panel();
			this.uiRemoveBottomTemplate = new System.Windows.Forms.Button();
			this.uiTable = new System.Windows.Forms.TableLayoutPanel();
			this.uiTemplate0 = new RentaRel.Generator.TemplateCtl();
			this.uiButtonsRow.SuspendLayout();
			this.uiTable.SuspendLayout();
			this.SuspendLayout();
			// 
			// uiAddTemplate
			// 
			this.uiAddTemplate.Location = new System.Drawing.Point(3, 3);
			this.uiAddTemplate.Name = "uiAddTemplate";
			this.uiAddTemplate.Size = new System.Drawing.Size(104, 23);
			this.uiAddTemplate.TabIndex = 0;
			this.uiAddTemplate.Text = "Add template...";
			this.uiAddTemplate.UseVisualStyleBackColor = true;
			this.uiAddTemplate.Click += new System.EventHandler(this.uiAddTemplate_Click);
			// 
			// uiButtonsRow
			// 
			this.uiButtonsRow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.uiButtonsRow.Controls.Add(this.uiRemoveBottomTemplate);
			this.uiButtonsRow.Controls.Add(this.uiAddTemplate);
			this.uiButtonsRow.Location = new System.Drawing.Point(4, 4);
			this.uiButtonsRow.Name = "uiButtonsRow";
			this.uiButtonsRow.Size = new System.Drawing.Size(824, 31);
			this.uiButtonsRow.TabIndex = 2;
			// 
			// uiRemoveBottomTemplate
			// 
			this.uiRemoveBottomTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.uiRemoveBottomTemplate.Location = new System.Drawing.Point(678, 3);
			this.uiRemoveBottomTemplate.Name = "uiRemoveBottomTemplate";
			this.uiRemoveBottomTemplate.Size = new System.Drawing.Size(143, 23);
			this.uiRemoveBottomTemplate.TabIndex = 1;
			this.uiRemoveBottomTemplate.Text = "Remove bottom template";
			this.uiRemoveBottomTemplate.UseVisualStyleBackColor = true;
			this.uiRemoveBottomTemplate.Click += new System.EventHandler(this.uiRemoveBottomTemplate_Click);
			// 
			// uiTable
			// 
			this.uiTable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.uiTable.AutoSize = true;
			this.uiTable.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
			this.uiTable.ColumnCount = 1;
			this.uiTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.uiTable.Controls.Add(this.uiButtonsRow, 0, 0);
			this.uiTable.Controls.Add(this.uiTemplate0, 0, 1);
			this.uiTable.Location = new System.Drawing.Point(0, 0);
			this.uiTable.Name = "uiTable";
			this.uiTable.RowCount = 2;
			this.uiTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.uiTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.uiTable.Size = new System.Drawing.Size(832, 223);
			this.uiTable.TabIndex = 3;
			// 
			// uiTemplate0
			// 
			this.uiTemplate0.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.uiTemplate0.AutoSize = true;
			this.uiTemplate0.BackColor = System.Drawing.Color.Transparent;
			this.uiTemplate0.Caption = "";
			this.uiTemplate0.ChangeTemplateEnabled = true;
			this.uiTemplate0.DefaultTemplateFileName = null;
			this.uiTemplate0.FileFilter = "";
			this.uiTemplate0.Location = new System.Drawing.Point(4, 42);
			this.uiTemplate0.Name = "uiTemplate0";
			this.uiTemplate0.Size = new System.Drawing.Size(824, 177);
			this.uiTemplate0.TabIndex = 2;
			this.uiTemplate0.VariableBus = null;
			// 
			// TemplateCollectionCtl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.AutoSize = true;
			this.Controls.Add(this.uiTable);
			this.Name = "TemplateCollectionCtl";
			this.Size = new System.Drawing.Size(859, 536);
			this.uiButtonsRow.ResumeLayout(false);
			this.uiTable.ResumeLayout(false);
			this.uiTable.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

        #endregion

        private TemplateCtl uiTemplate0;
        private System.Windows.Forms.Button uiAddTemplate;
        private System.Windows.Forms.Panel uiButtonsRow;
        private System.Windows.Forms.Button uiRemoveBottomTemplate;
        private System.Windows.Forms.TableLayoutPanel uiTable;
    }
}

#pragma warning restore 1591
