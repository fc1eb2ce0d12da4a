using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using RentaRel.Core;

namespace RentaRel.Generator
{
	/// <summary>
	/// The connect/disconnect flow shared by the PostgreSQL, Firebird and Oracle connection controls:
	/// a group of labelled text boxes, each kept under its own key in the project file, and the
	/// Connect and Disconnect buttons below it.
	/// </summary>
	public abstract class ServerConnCtlBase : UserControl, IMetaDataSourceUi
	{
		readonly GroupBox groupBox = new GroupBox();
		readonly Button uiConnect = new Button();
		readonly Button uiDisconnect = new Button();
		readonly List<KeyValuePair<string, TextBox>> rows = new List<KeyValuePair<string, TextBox>>();

		DbmsType dbms;

		protected ServerConnCtlBase(DbmsType defaultDbms, string title)
		{
			this.dbms = defaultDbms;
			this.InitializeComponent(title);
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
				// Unsupported values throw and leave the current value unchanged.
				if (!this.IsSupported(value))
					throw new ArgumentException(this.UnsupportedDbmsMessage);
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
			foreach (KeyValuePair<string, TextBox> row in this.rows)
				row.Value.Text = settings[row.Key];
		}

		public void WriteSettings(RentaRelSettings settings)
		{
			foreach (KeyValuePair<string, TextBox> row in this.rows)
				settings[row.Key] = row.Value.Text.Trim();
		}

		#endregion

		protected abstract bool IsSupported(DbmsType value);

		protected abstract string UnsupportedDbmsMessage { get; }

		protected abstract string CannotConnectMessage { get; }

		/// <summary>
		/// Returns the message for a missing value, or null when the fields are complete.
		/// </summary>
		protected abstract string Validate();

		protected abstract string BuildConnectionString();

		/// <summary>
		/// Sets what the connection string does not carry, e.g. the schema to read.
		/// </summary>
		protected virtual void InitMetaDataSource(IMetadataSource source)
		{
		}

		/// <summary>
		/// A label and a text box per row, kept in the project file under the settings key; the
		/// group and the buttons grow to hold it.
		/// </summary>
		protected TextBox AddRow(string caption, string settingsKey)
		{
			int top = 26 + this.rows.Count * 26;
			this.groupBox.Controls.Add(new Label { Text = caption, Location = new Point(7, top + 3), Size = new Size(96, 18) });
			TextBox box = new TextBox { Location = new Point(109, top), Size = new Size(273, 20), TabIndex = this.rows.Count };
			this.groupBox.Controls.Add(box);
			this.rows.Add(new KeyValuePair<string, TextBox>(settingsKey, box));

			this.groupBox.Height = 32 + this.rows.Count * 26;
			this.uiConnect.Top = this.uiDisconnect.Top = this.groupBox.Bottom + 6;
			this.Height = this.uiConnect.Bottom + 5;
			return box;
		}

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

			string warning = this.Validate();
			if (warning != null)
			{
				MessageBox.Show(warning);
				return;
			}

			this.MetaDataSource = DbGeneratorComponentFactory.GetMetadataSource(this.dbms, this.BuildConnectionString());
			this.InitMetaDataSource(this.MetaDataSource);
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
				var message = this.CannotConnectMessage + Environment.NewLine + exc.ToString();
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

		void InitializeComponent(string title)
		{
			this.SuspendLayout();
			// 
			// groupBox
			// 
			this.groupBox.BackColor = Color.Transparent;
			this.groupBox.Location = new Point(3, 3);
			this.groupBox.Name = "groupBox";
			this.groupBox.Size = new Size(391, 32);
			this.groupBox.TabStop = false;
			this.groupBox.Text = title;
			// 
			// uiConnect
			// 
			this.uiConnect.Location = new Point(6, 41);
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
			this.uiDisconnect.Location = new Point(87, 41);
			this.uiDisconnect.Name = "uiDisconnect";
			this.uiDisconnect.Size = new Size(75, 23);
			this.uiDisconnect.TabIndex = 12;
			this.uiDisconnect.Text = "Disconnect";
			this.uiDisconnect.UseVisualStyleBackColor = true;
			this.uiDisconnect.Click += new EventHandler(this.uiDisconnect_Click);
			// 
			// ServerConnCtlBase
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.Transparent;
			this.Controls.Add(this.groupBox);
			this.Controls.Add(this.uiConnect);
			this.Controls.Add(this.uiDisconnect);
			this.Size = new Size(400, 69);
			this.ResumeLayout(false);
		}
	}
}
