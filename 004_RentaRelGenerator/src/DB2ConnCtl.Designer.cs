namespace RentaRel.Generator
{
    partial class DB2ConnCtl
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
            this.label2 = new System.Windows.Forms.Label();
            this.uiConnect = new System.Windows.Forms.Button();
            this.uiUserId = new System.Windows.Forms.TextBox();
            this.uiDatabase = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label45 = new System.Windows.Forms.Label();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.uiSchema = new System.Windows.Forms.TextBox();
            this.label46 = new System.Windows.Forms.Label();
            this.uiServer = new System.Windows.Forms.TextBox();
            this.uiPassword = new System.Windows.Forms.TextBox();
            this.label48 = new System.Windows.Forms.Label();
            this.uiDisconnect = new System.Windows.Forms.Button();
            this.groupBox8.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 109);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 13);
            this.label2.TabIndex = 27;
            this.label2.Text = "User ID";
            // 
            // uiConnect
            // 
            this.uiConnect.Location = new System.Drawing.Point(3, 170);
            this.uiConnect.Name = "uiConnect";
            this.uiConnect.Size = new System.Drawing.Size(75, 23);
            this.uiConnect.TabIndex = 11;
            this.uiConnect.Text = "&Connect";
            this.uiConnect.UseVisualStyleBackColor = true;
            this.uiConnect.Click += new System.EventHandler(this.uiConnect_Click);
            // 
            // uiUserId
            // 
            this.uiUserId.Location = new System.Drawing.Point(72, 106);
            this.uiUserId.Name = "uiUserId";
            this.uiUserId.Size = new System.Drawing.Size(273, 20);
            this.uiUserId.TabIndex = 3;
            // 
            // uiDatabase
            // 
            this.uiDatabase.Location = new System.Drawing.Point(72, 55);
            this.uiDatabase.Name = "uiDatabase";
            this.uiDatabase.Size = new System.Drawing.Size(273, 20);
            this.uiDatabase.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 58);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 13);
            this.label1.TabIndex = 25;
            this.label1.Text = "Database";
            // 
            // label45
            // 
            this.label45.Location = new System.Drawing.Point(6, 84);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(63, 18);
            this.label45.TabIndex = 24;
            this.label45.Text = "Schema";
            // 
            // groupBox8
            // 
            this.groupBox8.BackColor = System.Drawing.Color.Transparent;
            this.groupBox8.Controls.Add(this.uiUserId);
            this.groupBox8.Controls.Add(this.label2);
            this.groupBox8.Controls.Add(this.uiDatabase);
            this.groupBox8.Controls.Add(this.label1);
            this.groupBox8.Controls.Add(this.label45);
            this.groupBox8.Controls.Add(this.uiSchema);
            this.groupBox8.Controls.Add(this.label46);
            this.groupBox8.Controls.Add(this.uiServer);
            this.groupBox8.Controls.Add(this.uiPassword);
            this.groupBox8.Controls.Add(this.label48);
            this.groupBox8.Location = new System.Drawing.Point(3, 3);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.Size = new System.Drawing.Size(368, 161);
            this.groupBox8.TabIndex = 13;
            this.groupBox8.TabStop = false;
            this.groupBox8.Text = "DB2 connection parameters";
            // 
            // uiSchema
            // 
            this.uiSchema.Location = new System.Drawing.Point(72, 81);
            this.uiSchema.Name = "uiSchema";
            this.uiSchema.Size = new System.Drawing.Size(273, 20);
            this.uiSchema.TabIndex = 2;
            // 
            // label46
            // 
            this.label46.Location = new System.Drawing.Point(7, 33);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(63, 18);
            this.label46.TabIndex = 19;
            this.label46.Text = "Server";
            // 
            // uiServer
            // 
            this.uiServer.Location = new System.Drawing.Point(72, 30);
            this.uiServer.Name = "uiServer";
            this.uiServer.Size = new System.Drawing.Size(273, 20);
            this.uiServer.TabIndex = 0;
            // 
            // uiPassword
            // 
            this.uiPassword.Location = new System.Drawing.Point(72, 132);
            this.uiPassword.Name = "uiPassword";
            this.uiPassword.PasswordChar = '*';
            this.uiPassword.Size = new System.Drawing.Size(99, 20);
            this.uiPassword.TabIndex = 4;
            // 
            // label48
            // 
            this.label48.Location = new System.Drawing.Point(6, 135);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(63, 18);
            this.label48.TabIndex = 1;
            this.label48.Text = "Password";
            // 
            // uiDisconnect
            // 
            this.uiDisconnect.Enabled = false;
            this.uiDisconnect.Location = new System.Drawing.Point(84, 170);
            this.uiDisconnect.Name = "uiDisconnect";
            this.uiDisconnect.Size = new System.Drawing.Size(75, 23);
            this.uiDisconnect.TabIndex = 12;
            this.uiDisconnect.Text = "Disconnect";
            this.uiDisconnect.UseVisualStyleBackColor = true;
            this.uiDisconnect.Click += new System.EventHandler(this.uiDisconnect_Click);
            // 
            // DB2ConnCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.uiConnect);
            this.Controls.Add(this.groupBox8);
            this.Controls.Add(this.uiDisconnect);
            this.Name = "DB2ConnCtl";
            this.Size = new System.Drawing.Size(378, 199);
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button uiConnect;
        private System.Windows.Forms.TextBox uiUserId;
        private System.Windows.Forms.TextBox uiDatabase;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.TextBox uiSchema;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.TextBox uiServer;
        private System.Windows.Forms.TextBox uiPassword;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.Button uiDisconnect;

    }
}
