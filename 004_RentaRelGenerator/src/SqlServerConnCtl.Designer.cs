namespace RentaRel.Generator
{
	partial class SqlServerConnCtl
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
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label19 = new System.Windows.Forms.Label();
            this.uiCatalog = new System.Windows.Forms.TextBox();
            this.uiSqlServerAuthentication = new System.Windows.Forms.RadioButton();
            this.uiWinAuthentication = new System.Windows.Forms.RadioButton();
            this.label22 = new System.Windows.Forms.Label();
            this.uiServer = new System.Windows.Forms.TextBox();
            this.uiLogin = new System.Windows.Forms.TextBox();
            this.uiPassword = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.uiConnect = new System.Windows.Forms.Button();
            this.uiDisconnect = new System.Windows.Forms.Button();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.label19);
            this.groupBox2.Controls.Add(this.uiCatalog);
            this.groupBox2.Controls.Add(this.uiSqlServerAuthentication);
            this.groupBox2.Controls.Add(this.uiWinAuthentication);
            this.groupBox2.Controls.Add(this.label22);
            this.groupBox2.Controls.Add(this.uiServer);
            this.groupBox2.Controls.Add(this.uiLogin);
            this.groupBox2.Controls.Add(this.uiPassword);
            this.groupBox2.Controls.Add(this.label21);
            this.groupBox2.Controls.Add(this.label20);
            this.groupBox2.Location = new System.Drawing.Point(3, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(368, 184);
            this.groupBox2.TabIndex = 3;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "SQL Server connection parameters";
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(8, 57);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(63, 18);
            this.label19.TabIndex = 24;
            this.label19.Text = "Catalog";
            // 
            // uiCatalog
            // 
            this.uiCatalog.Location = new System.Drawing.Point(80, 54);
            this.uiCatalog.Name = "uiCatalog";
            this.uiCatalog.Size = new System.Drawing.Size(273, 20);
            this.uiCatalog.TabIndex = 1;
            // 
            // uiSqlServerAuthentication
            // 
            this.uiSqlServerAuthentication.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.uiSqlServerAuthentication.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.uiSqlServerAuthentication.Location = new System.Drawing.Point(11, 105);
            this.uiSqlServerAuthentication.Name = "uiSqlServerAuthentication";
            this.uiSqlServerAuthentication.Size = new System.Drawing.Size(156, 18);
            this.uiSqlServerAuthentication.TabIndex = 3;
            this.uiSqlServerAuthentication.Text = "&SQL Server Authentication";
            this.uiSqlServerAuthentication.CheckedChanged += new System.EventHandler(this.uiSqlServerAuthentication_CheckedChanged);
            // 
            // uiWinAuthentication
            // 
            this.uiWinAuthentication.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.uiWinAuthentication.Checked = true;
            this.uiWinAuthentication.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.uiWinAuthentication.Location = new System.Drawing.Point(11, 81);
            this.uiWinAuthentication.Name = "uiWinAuthentication";
            this.uiWinAuthentication.Size = new System.Drawing.Size(156, 18);
            this.uiWinAuthentication.TabIndex = 2;
            this.uiWinAuthentication.TabStop = true;
            this.uiWinAuthentication.Text = "&Windows Authentication";
            this.uiWinAuthentication.CheckedChanged += new System.EventHandler(this.uiWinAuthentication_CheckedChanged);
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(8, 33);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(63, 18);
            this.label22.TabIndex = 19;
            this.label22.Text = "SQL Server";
            // 
            // uiServer
            // 
            this.uiServer.Location = new System.Drawing.Point(80, 30);
            this.uiServer.Name = "uiServer";
            this.uiServer.Size = new System.Drawing.Size(273, 20);
            this.uiServer.TabIndex = 0;
            // 
            // uiLogin
            // 
            this.uiLogin.Enabled = false;
            this.uiLogin.Location = new System.Drawing.Point(72, 128);
            this.uiLogin.Name = "uiLogin";
            this.uiLogin.Size = new System.Drawing.Size(99, 20);
            this.uiLogin.TabIndex = 4;
            // 
            // uiPassword
            // 
            this.uiPassword.Enabled = false;
            this.uiPassword.Location = new System.Drawing.Point(72, 152);
            this.uiPassword.Name = "uiPassword";
            this.uiPassword.PasswordChar = '*';
            this.uiPassword.Size = new System.Drawing.Size(99, 20);
            this.uiPassword.TabIndex = 5;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(8, 134);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(63, 18);
            this.label21.TabIndex = 6;
            this.label21.Text = "LoginID";
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(8, 158);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(63, 18);
            this.label20.TabIndex = 1;
            this.label20.Text = "Password";
            // 
            // uiConnect
            // 
            this.uiConnect.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.uiConnect.Location = new System.Drawing.Point(3, 195);
            this.uiConnect.Name = "uiConnect";
            this.uiConnect.Size = new System.Drawing.Size(78, 24);
            this.uiConnect.TabIndex = 4;
            this.uiConnect.Text = "&Connect";
            this.uiConnect.UseVisualStyleBackColor = false;
            this.uiConnect.Click += new System.EventHandler(this.uiConnect_Click);
            // 
            // uiDisconnect
            // 
            this.uiDisconnect.Enabled = false;
            this.uiDisconnect.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.uiDisconnect.Location = new System.Drawing.Point(91, 195);
            this.uiDisconnect.Name = "uiDisconnect";
            this.uiDisconnect.Size = new System.Drawing.Size(78, 24);
            this.uiDisconnect.TabIndex = 5;
            this.uiDisconnect.Text = "Disconnect";
            this.uiDisconnect.Click += new System.EventHandler(this.uiDisconnect_Click);
            // 
            // SqlServerConnCtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.uiConnect);
            this.Controls.Add(this.uiDisconnect);
            this.Name = "SqlServerConnCtl";
            this.Size = new System.Drawing.Size(376, 225);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.TextBox uiCatalog;
		private System.Windows.Forms.RadioButton uiSqlServerAuthentication;
		private System.Windows.Forms.RadioButton uiWinAuthentication;
		private System.Windows.Forms.Label label22;
		private System.Windows.Forms.TextBox uiServer;
		private System.Windows.Forms.TextBox uiLogin;
		private System.Windows.Forms.TextBox uiPassword;
		private System.Windows.Forms.Label label21;
		private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Button uiConnect;
		private System.Windows.Forms.Button uiDisconnect;
	}
}
