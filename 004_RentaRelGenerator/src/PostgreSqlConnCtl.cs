using System;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;

using RentaRel.Core;

namespace RentaRel.Generator
{
	/// <summary>
	/// For connecting to PostgreSQL metadata sources: server, database, user, password and an
	/// optional schema that limits the tables read.
	/// </summary>
	public class PostgreSqlConnCtl : UserControl, IMetaDataSourceUi
	{
		GroupBox groupBox;
		TextBox uiServer;
		TextBox uiDatabase;
		TextBox uiUserId;
		TextBox uiPassword;
		TextBox uiSchema;
		Button uiConnect;
		Button uiDisconnect;

		DbmsType dbms = DbmsType.PostgreSql;

		public PostgreSqlConnCtl()
		{
			this.InitializeComponent();
		}

		#region IMetaDataSourceUi Members

		[Browsable(false)]
		public UserControl Control
		{
			get { return this; }
		}

		[Browsable(false)]
		public IMetadataSource MetaDataSource { get; private set; }

		public DbmsType Dbms
		{
			get { return this.dbms; }
			set
			{
				// Non-PostgreSQL values throw and leave the current value unchanged.
				if (!DbGeneratorComponentFactory.IsPostgreSql(value))
					throw new ArgumentException(Messages.PostgreSqlConnCtl_OnlyPostgreSqlDBMSsAreSupported);
				this.dbms = value;
			}
		}

		public event EventHandler<MetaDataSourceEventArgs> Connected;
		public event EventHandler<MetaDataSourceEventArgs> Disconnected;

		/// <summary>
		/// Drops the current source and raises Disconnected before loading.
		/// </summary>
		public void ReadSettings(RentaRelSettings settings)
		{
			this.DisconnectAndDisposeCurrentMetaDataSource();
			this.uiServer.Text = settings["PostgreSqlConn_Server"];
			this.uiDatabase.Text = settings["PostgreSqlConn_Database"];
			this.uiUserId.Text = settings["PostgreSqlConn_UserId"];
			this.uiPassword.Text = settings["PostgreSqlConn_Password"];
			this.uiSchema.Text = settings["PostgreSqlConn_Schema"];
		}

		public void WriteSettings(RentaRelSettings settings)
		{
			settings["PostgreSqlConn_Server"] = this.uiServer.Text.Trim();
			settings["PostgreSqlConn_Database"] = this.uiDatabase.Text.Trim();
			settings["PostgreSqlConn_UserId"] = this.uiUserId.Text.Trim();
			settings["PostgreSqlConn_Password"] = this.uiPassword.Text.Trim();
			settings["PostgreSqlConn_Schema"] = this.uiSchema.Text.Trim();
		}

		#endregion

		void uiConnect_Click(object sender, EventArgs e)
		{
			this.CreateAndTestNewMetaDataSource();
		}

		void uiDisconnect_Click(object sender, EventArgs e)
		{
			this.DisconnectAndDisposeCurrentMetaDataSource();
		}

		/// <summary>
		/// Closes any previous source first, without raising Disconnected. A validation failure
		/// shows the control's message and leaves MetaDataSource null.
		/// </summary>
		void CreateAndTestNewMetaDataSource()
		{
			this.DisposeCurrentMetaDataSource();

			string server = this.uiServer.Text.Trim(), database = this.uiDatabase.Text.Trim();
			string userId = this.uiUserId.Text.Trim(), password = this.uiPassword.Text.Trim();
			if (server.Length == 0 || database.Length == 0)
			{
				MessageBox.Show(Messages.PostgreSqlConnCtl_ServerAndDatabaseNamesAreRequired);
				return;
			}
			if (userId.Length == 0 || password.Length == 0)
			{
				MessageBox.Show(Messages.PostgreSqlConnCtl_UserIdAndPwdAreRequired);
				return;
			}
			// The builder quotes values that hold separators, e.g. a password with ';'.
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder["Host"] = server;
			builder["Database"] = database;
			builder["Username"] = userId;
			builder["Password"] = password;
			// A schema limits the tables read and, as the search path, lets the generated code find
			// them by their plain names.
			string schema = this.uiSchema.Text.Trim();
			if (schema.Length > 0)
				builder["Search Path"] = schema;

			this.MetaDataSource = DbGeneratorComponentFactory.GetMetadataSource(this.dbms, builder.ConnectionString);
			if (schema.Length > 0)
				this.MetaDataSource.Schema = schema;
			if (this.TestConnection())
			{
				this.FireConnected();
				this.uiConnect.Enabled = false;
				this.uiDisconnect.Enabled = true;
			}
			else
			{
				this.MetaDataSource = null;
			}
		}

		bool TestConnection()
		{
			try
			{
				this.Cursor = Cursors.AppStarting;
				// Opening and closing at once only probes the server.
				this.MetaDataSource.OpenConnection();
				this.MetaDataSource.CloseConnection();
				return true;
			}
			catch (Exception exc)
			{
				var message = Messages.PostgreSqlConnCtl_CannotConnectToDatabase + Environment.NewLine + exc.ToString();
				MessageBox.Show(message, Messages.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		void FireConnected()
		{
			if (this.Connected != null)
				this.Connected(this, new MetaDataSourceEventArgs(this.MetaDataSource));
		}

		void DisconnectAndDisposeCurrentMetaDataSource()
		{
			this.DisposeCurrentMetaDataSource();
			this.uiConnect.Enabled = true;
			this.uiDisconnect.Enabled = false;
			// Listeners get null event args, as from the other connection controls.
			if (this.Disconnected != null)
				this.Disconnected(this, null);
		}

		void DisposeCurrentMetaDataSource()
		{
			if (this.MetaDataSource != null)
			{
				this.MetaDataSource.CloseConnection();
				this.MetaDataSource = null;
			}
		}

		/// <summary>
		/// A label and a text box per row; the password is masked.
		/// </summary>
		TextBox AddRow(string caption, int row)
		{
			int top = 26 + row * 26;
			this.groupBox.Controls.Add(new Label { Text = caption, Location = new Point(7, top + 3), Size = new Size(96, 18) });
			TextBox box = new TextBox { Location = new Point(109, top), Size = new Size(273, 20), TabIndex = row };
			this.groupBox.Controls.Add(box);
			return box;
		}

		void InitializeComponent()
		{
			this.groupBox = new GroupBox();
			this.uiConnect = new Button();
			this.uiDisconnect = new Button();
			this.groupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox
			// 
			this.groupBox.BackColor = Color.Transparent;
			this.groupBox.Location = new Point(3, 3);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new Size(391, 162);
			this.groupBox.TabStop = false;
			this.groupBox.Text = "PostgreSQL connection parameters";
			this.uiServer = this.AddRow("Server", 0);
			this.uiDatabase = this.AddRow("Database", 1);
			this.uiUserId = this.AddRow("User ID", 2);
			this.uiPassword = this.AddRow("Password", 3);
			this.uiPassword.PasswordChar = '*';
			this.uiSchema = this.AddRow("Schema (optional)", 4);
			// 
			// uiConnect
			// 
			this.uiConnect.Location = new Point(6, 171);
			this.uiConnect.Name = "uiConnect";
			this.uiConnect.Size = new Size(75, 23);
			this.uiConnect.TabIndex = 11;
			this.uiConnect.Text = "&Connect";
			this.uiConnect.UseVisualStyleBackColor = true;
			this.uiConnect.Click += new EventHandler(this.uiConnect_Click);
			// 
			// uiDisconnect
			// 
			this.uiDisconnect.Enabled = false;
			this.uiDisconnect.Location = new Point(87, 171);
			this.uiDisconnect.Name = "uiDisconnect";
			this.uiDisconnect.Size = new Size(75, 23);
			this.uiDisconnect.TabIndex = 12;
			this.uiDisconnect.Text = "Disconnect";
			this.uiDisconnect.UseVisualStyleBackColor = true;
			this.uiDisconnect.Click += new EventHandler(this.uiDisconnect_Click);
			// 
			// PostgreSqlConnCtl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.Transparent;
			this.Controls.Add(this.groupBox);
			this.Controls.Add(this.uiConnect);
			this.Controls.Add(this.uiDisconnect);
			this.Name = "PostgreSqlConnCtl";
			this.Size = new Size(400, 199);
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
