using System;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;

using RentaRel.Core;

namespace RentaRel.Generator
{
	/// <summary>
	/// For connecting to Oracle metadata sources: data source (a TNS name or host/service), user,
	/// password and an optional schema (the user's own when empty).
	/// </summary>
	public class OracleConnCtl : UserControl, IMetaDataSourceUi
	{
		GroupBox groupBox;
		TextBox uiDataSource;
		TextBox uiUserId;
		TextBox uiPassword;
		TextBox uiSchema;
		Button uiConnect;
		Button uiDisconnect;

		DbmsType dbms = DbmsType.Oracle10plus;

		public OracleConnCtl()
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
				// Non-Oracle values throw and leave the current value unchanged.
				if (!DbGeneratorComponentFactory.IsOracle(value))
					throw new ArgumentException(Messages.OracleConnCtl_OnlyOracleDBMSsAreSupported);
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
			this.uiDataSource.Text = settings["OracleConn_DataSource"];
			this.uiUserId.Text = settings["OracleConn_UserId"];
			this.uiPassword.Text = settings["OracleConn_Password"];
			this.uiSchema.Text = settings["OracleConn_Schema"];
		}

		public void WriteSettings(RentaRelSettings settings)
		{
			settings["OracleConn_DataSource"] = this.uiDataSource.Text.Trim();
			settings["OracleConn_UserId"] = this.uiUserId.Text.Trim();
			settings["OracleConn_Password"] = this.uiPassword.Text.Trim();
			settings["OracleConn_Schema"] = this.uiSchema.Text.Trim();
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

			string dataSource = this.uiDataSource.Text.Trim();
			string userId = this.uiUserId.Text.Trim(), password = this.uiPassword.Text.Trim();
			if (dataSource.Length == 0)
			{
				MessageBox.Show(Messages.OracleConnCtl_DataSourceIsRequired);
				return;
			}
			if (userId.Length == 0 || password.Length == 0)
			{
				MessageBox.Show(Messages.OracleConnCtl_UserIdAndPwdAreRequired);
				return;
			}
			// The builder quotes values that hold separators, e.g. a password with ';'.
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder["Data Source"] = dataSource;
			builder["User Id"] = userId;
			builder["Password"] = password;

			this.MetaDataSource = DbGeneratorComponentFactory.GetMetadataSource(this.dbms, builder.ConnectionString);
			string schema = this.uiSchema.Text.Trim();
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
				var message = Messages.OracleConnCtl_CannotConnectToDatabase + Environment.NewLine + exc.ToString();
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
			this.groupBox.Size = new Size(391, 136);
			this.groupBox.TabStop = false;
			this.groupBox.Text = "Oracle connection parameters";
			this.uiDataSource = this.AddRow("Data source", 0);
			this.uiUserId = this.AddRow("User ID", 1);
			this.uiPassword = this.AddRow("Password", 2);
			this.uiPassword.PasswordChar = '*';
			this.uiSchema = this.AddRow("Schema (optional)", 3);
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
			// OracleConnCtl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.Transparent;
			this.Controls.Add(this.groupBox);
			this.Controls.Add(this.uiConnect);
			this.Controls.Add(this.uiDisconnect);
			this.Name = "OracleConnCtl";
			this.Size = new Size(400, 173);
			this.groupBox.ResumeLayout(false);
			this.groupBox.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
