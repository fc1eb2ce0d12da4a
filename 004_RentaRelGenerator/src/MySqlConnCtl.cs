/*
 * A WinForms panel that collects MySQL server, database, user and password, turns them into a
 * connection string and tests it by opening and closing a metadata source. Connect validates the
 * fields, asks DbGeneratorComponentFactory for a source and keeps it in MetaDataSource only if the
 * test passes. It then raises Connected and swaps which button is enabled. Disconnect and
 * ReadSettings close the source, reset the buttons and raise Disconnected. The two buttons'
 * enabled states track whether a tested source is held.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using RentaRel.Core;

namespace RentaRel.Generator
{
	public class MySqlConnCtl : UserControl, IMetaDataSourceUi
	{
		IContainer components;
		Label label2;
		Button uiConnect;
		TextBox uiUserId;
		TextBox uiDatabase;
		Label label1;
		GroupBox groupBox8;
		Label label46;
		TextBox uiServer;
		TextBox uiPassword;
		Label label48;
		Button uiDisconnect;

		DbmsType dbms = DbmsType.MySql;

		public MySqlConnCtl()
		{
			this.InitializeComponent();
		}


		// IMetaDataSourceUi implementation.
		#region IMetaDataSourceUi Members

		[Browsable(false)]
		public UserControl Control
		{
			get
			{
				return this;
			}
		}

		[Browsable(false)]
		public IMetadataSource MetaDataSource { get; private set; }

		public DbmsType Dbms
		{
			get
			{
				return this.dbms;
			}
			set
			{
				// Values the factory does not class as MySQL raise ArgumentException and leave
				// dbms unchanged.
				if (!DbGeneratorComponentFactory.IsMySql(value))
				{
					throw new ArgumentException(Messages.MySqlConnCtl_OnlyMySqlDBMSsAreSupported);
				}
				this.dbms = value;
			}
		}

		public event EventHandler<MetaDataSourceEventArgs> Connected;
		public event EventHandler<MetaDataSourceEventArgs> Disconnected;

		public void ReadSettings(RentaRelSettings settings)
		{
			// Dropping the current source first means a source built from the old parameters is
			// not kept once the fields change; this also re-enables Connect and raises
			// Disconnected.
			this.DisconnectAndDisposeCurrentMetaDataSource();
			this.uiServer.Text = settings["MySqlConn_Server"];
			this.uiDatabase.Text = settings["MySqlConn_Database"];
			this.uiUserId.Text = settings["MySqlConn_UserId"];
			this.uiPassword.Text = settings["MySqlConn_Password"];
		}

		public void WriteSettings(RentaRelSettings settings)
		{
			// Values are stored trimmed, while ReadSettings puts them back into the boxes as they
			// are.
			settings["MySqlConn_Server"] = this.uiServer.Text.Trim();
			settings["MySqlConn_Database"] = this.uiDatabase.Text.Trim();
			settings["MySqlConn_UserId"] = this.uiUserId.Text.Trim();
			settings["MySqlConn_Password"] = this.uiPassword.Text.Trim();
		}

		#endregion




		// UI event handlers.
		void uiConnect_Click(object sender, EventArgs e)
		{
			this.CreateAndTestNewMetaDataSource();
		}

		void uiDisconnect_Click(object sender, EventArgs e)
		{
			this.DisconnectAndDisposeCurrentMetaDataSource();
		}



		void CreateAndTestNewMetaDataSource()
		{
			// This only clears the old source; it neither raises Disconnected nor changes the
			// buttons.
			this.DisposeCurrentMetaDataSource();

			var builder = this.ParseConnectionString();
			if (builder == null)
			{
				return;
			}

			// The source is assigned before the test because TestConnection works through this
			// property.
			this.MetaDataSource = DbGeneratorComponentFactory.GetMetadataSource(this.dbms, builder.Build());
			var connected = this.TestConnection();
			if (connected)
			{
				// Connection test OK.
				this.FireConnected();

				this.uiConnect.Enabled = false;
				this.uiDisconnect.Enabled = true;
			}
			else
			{
				// A failed test leaves no source behind, and the buttons stay as they were so the
				// user can edit the fields and retry.
				this.MetaDataSource = null;
			}
		}

		MySqlConnStringBuilder ParseConnectionString()
		{
			var builder = new MySqlConnStringBuilder()
			{
				Server = this.uiServer.Text.Trim(),
				Database = this.uiDatabase.Text.Trim(),
				UserId = this.uiUserId.Text.Trim(),
				Password = this.uiPassword.Text.Trim(),
			};

			var errors = builder.Validate();
			// A non-empty result cancels the build, so the caller gets null and the user sees the
			// messages.
			if (errors.Length > 0)
			{
				builder = null;
				var message = string.Join(Environment.NewLine, errors);
				MessageBox.Show(message);
			}

			return builder;
		}

		sealed class MySqlConnStringBuilder
		{
			const string ConnStrVariableFormat = "{0}={1};";

			public string Server { get; set; }

			public string Database { get; set; }

			public string UserId { get; set; }

			public string Password { get; set; }

			/// <summary>
			/// Returns at most one message, checked in order: with every field empty, only the
			/// server/database message is returned.
			/// </summary>
			public string[] Validate()
			{
				if (string.IsNullOrEmpty(this.Server) || string.IsNullOrEmpty(this.Database))
				{
					return new[] { Messages.MySqlConnCtl_ServerAndDatabaseNamesAreRequired };
				}
				if (string.IsNullOrEmpty(this.UserId) || string.IsNullOrEmpty(this.Password))
				{
					return new[] { Messages.MySqlConnCtl_UserIdAndPwdAreRequired };
				}
				return new string[0];
			}

			/// <summary>
			/// Example: server db1, database shop, user u and password p give
			/// "Server=db1;Database=shop;Uid=u;Pwd=p;".
			/// </summary>
			public string Build()
			{
				var sb = new StringBuilder();
				sb.AppendFormat(ConnStrVariableFormat, "Server", this.Server);
				sb.AppendFormat(ConnStrVariableFormat, "Database", this.Database);
				sb.AppendFormat(ConnStrVariableFormat, "Uid", this.UserId);
				sb.AppendFormat(ConnStrVariableFormat, "Pwd", this.Password);
				return sb.ToString();
			}
		}

		bool TestConnection()
		{
			try
			{
				try
				{
					// The outer finally runs after the catch's message box closes, so the busy
					// cursor stays during the error dialog.
					this.Cursor = Cursors.AppStarting;

					// Opening and closing at once only proves the server is reachable; no
					// connection is left open.
					this.MetaDataSource.OpenConnection();
					this.MetaDataSource.CloseConnection();
					return true;
				}
				catch (Exception exc)
				{
					var message = Messages.MySqlConnCtl_CannotConnectToDatabase + Environment.NewLine + exc.ToString();
					MessageBox.Show(message, Messages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		void FireConnected()
		{
			if (this.Connected != null)
			{
				this.Connected(this, new MetaDataSourceEventArgs(this.MetaDataSource));
			}
		}



		void DisconnectAndDisposeCurrentMetaDataSource()
		{
			this.DisposeCurrentMetaDataSource();

			this.uiConnect.Enabled = true;
			this.uiDisconnect.Enabled = false;

			this.FireDisconnected();
		}

		void FireDisconnected()
		{
			if (this.Disconnected != null)
			{
				// Handlers receive null event args, unlike Connected, so they must not read the
				// source from e.
				this.Disconnected(this, null);
			}
		}

		void DisposeCurrentMetaDataSource()
		{
			// The null check turns a repeated call into a no-op.
			if (this.MetaDataSource != null)
			{
				this.MetaDataSource.CloseConnection();
				this.MetaDataSource = null;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Disconnect starts disabled, matching the unconnected state, and the password box masks
		/// input with '*'.
		/// </summary>
		void InitializeComponent()
		{
			this.label2 = new Label();
			this.uiConnect = new Button();
			this.uiUserId = new TextBox();
			this.uiDatabase = new TextBox();
			this.label1 = new Label();
			this.groupBox8 = new GroupBox();
			this.label46 = new Label();
			this.uiServer = new TextBox();
			this.uiPassword = new TextBox();
			this.label48 = new Label();
			this.uiDisconnect = new Button();
			this.groupBox8.SuspendLayout();
			this.SuspendLayout();
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new Point(7, 88);
			this.label2.Name = "label2";
			this.label2.Size = new Size(43, 13);
			this.label2.TabIndex = 27;
			this.label2.Text = "User ID";
			// 
			// uiConnect
			// 
			this.uiConnect.Location = new Point(6, 145);
			this.uiConnect.Name = "uiConnect";
			this.uiConnect.Size = new Size(75, 23);
			this.uiConnect.TabIndex = 11;
			this.uiConnect.Text = "&Connect";
			this.uiConnect.UseVisualStyleBackColor = true;
			this.uiConnect.Click += new EventHandler(this.uiConnect_Click);
			// 
			// uiUserId
			// 
			this.uiUserId.Location = new Point(109, 81);
			this.uiUserId.Name = "uiUserId";
			this.uiUserId.Size = new Size(273, 20);
			this.uiUserId.TabIndex = 3;
			// 
			// uiDatabase
			// 
			this.uiDatabase.Location = new Point(109, 55);
			this.uiDatabase.Name = "uiDatabase";
			this.uiDatabase.Size = new Size(273, 20);
			this.uiDatabase.TabIndex = 1;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(6, 58);
			this.label1.Name = "label1";
			this.label1.Size = new Size(97, 13);
			this.label1.TabIndex = 25;
			this.label1.Text = "Database/Schema";
			// 
			// groupBox8
			// 
			this.groupBox8.BackColor = Color.Transparent;
			this.groupBox8.Controls.Add(this.uiUserId);
			this.groupBox8.Controls.Add(this.label2);
			this.groupBox8.Controls.Add(this.uiDatabase);
			this.groupBox8.Controls.Add(this.label1);
			this.groupBox8.Controls.Add(this.label46);
			this.groupBox8.Controls.Add(this.uiServer);
			this.groupBox8.Controls.Add(this.uiPassword);
			this.groupBox8.Controls.Add(this.label48);
			this.groupBox8.Location = new Point(3, 3);
			this.groupBox8.Name = "groupBox8";
			this.groupBox8.Size = new Size(391, 136);
			this.groupBox8.TabIndex = 13;
			this.groupBox8.TabStop = false;
			this.groupBox8.Text = "MySQL connection parameters";
			// 
			// label46
			// 
			this.label46.Location = new Point(7, 33);
			this.label46.Name = "label46";
			this.label46.Size = new Size(63, 18);
			this.label46.TabIndex = 19;
			this.label46.Text = "Server";
			// 
			// uiServer
			// 
			this.uiServer.Location = new Point(109, 29);
			this.uiServer.Name = "uiServer";
			this.uiServer.Size = new Size(273, 20);
			this.uiServer.TabIndex = 0;
			// 
			// uiPassword
			// 
			this.uiPassword.Location = new Point(109, 107);
			this.uiPassword.Name = "uiPassword";
			this.uiPassword.PasswordChar = '*';
			this.uiPassword.Size = new Size(99, 20);
			this.uiPassword.TabIndex = 4;
			// 
			// label48
			// 
			this.label48.Location = new Point(7, 110);
			this.label48.Name = "label48";
			this.label48.Size = new Size(63, 18);
			this.label48.TabIndex = 1;
			this.label48.Text = "Password";
			// 
			// uiDisconnect
			// 
			this.uiDisconnect.Enabled = false;
			this.uiDisconnect.Location = new Point(87, 145);
			this.uiDisconnect.Name = "uiDisconnect";
			this.uiDisconnect.Size = new Size(75, 23);
			this.uiDisconnect.TabIndex = 12;
			this.uiDisconnect.Text = "Disconnect";
			this.uiDisconnect.UseVisualStyleBackColor = true;
			this.uiDisconnect.Click += new EventHandler(this.uiDisconnect_Click);
			// 
			// MySqlConnCtl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.Transparent;
			this.Controls.Add(this.uiConnect);
			this.Controls.Add(this.groupBox8);
			this.Controls.Add(this.uiDisconnect);
			this.Name = "MySqlConnCtl";
			this.Size = new Size(400, 173);
			this.groupBox8.ResumeLayout(false);
			this.groupBox8.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
