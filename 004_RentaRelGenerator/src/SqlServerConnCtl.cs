/*
 * Reads SQL Server connection fields from the form, checks them, and turns them into a connection
 * string for the chosen DBMS. Connect closes any current metadata source, asks the factory for a
 * new one, and tests it by opening and closing a connection. Only a passing test raises Connected
 * and swaps the Connect and Disconnect buttons; a failing test leaves MetaDataSource null.
 * Disconnect closes the source, restores the buttons and raises Disconnected. ReadSettings
 * disconnects before refilling the fields, and WriteSettings stores the trimmed field values,
 * password included, under fixed keys.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using RentaRel.Core;


namespace RentaRel.Generator
{
	/// <summary>
	/// For connecting to MS SQL metadata sources (MS SQL Server, MS SQL Server Express, MS SQL Server CE).
	/// </summary>
	public partial class SqlServerConnCtl : UserControl, IMetaDataSourceUi
	{
		/// <summary>
		/// Set through the Dbms property; ParseConnectionString checks it to decide whether the CE
		/// string format is used.
		/// </summary>
		private DbmsType dbms = DbmsType.SqlServer2005;

		/// <summary>
		/// Constructor.
		/// </summary>
		public SqlServerConnCtl()
		{
			InitializeComponent();
		}

		private void uiConnect_Click(object sender, EventArgs e)
		{
			CreateAndTestNewMetaDataSource();
		}

		private void CreateAndTestNewMetaDataSource()
		{
			// The old source is closed first, so even when validation fails below, MetaDataSource
			// is left null.
			DisposeCurrentMetaDataSource();
			MsSqlConnStringBuilder cs = ParseConnectionString();
			if (cs == null)
				return;
			MetaDataSource = DbGeneratorComponentFactory.GetMetadataSource(dbms, cs.Build());
			bool connected = TestConnection();
			if (connected)
			{
				FireConnected();
				uiConnect.Enabled = false;
				uiDisconnect.Enabled = true;
			}
			else
			{
				// Cleared so that MetaDataSource is non-null only after a connection test has
				// passed.
				MetaDataSource = null;
			}
		}

		private sealed class MsSqlConnStringBuilder
		{
			public string Server { get; set; }

			public string Catalog { get; set; }

			public bool UseWindowsAuthentication { get; set; }

			public string LoginId { get; set; }

			public string Password { get; set; }

			/// <summary>
			/// SQL Server CE: Server is the database file, with no catalog or login.
			/// </summary>
			public bool SqlCe { get; set; }

			public string[] Validate()
			{
				// Returns at most one message, and an empty array means valid; for CE only Server
				// is required, so an empty catalog passes.
				if (string.IsNullOrEmpty(Server) || (!SqlCe && string.IsNullOrEmpty(Catalog)))
					return new string[] { Messages.SqlServerConnCtl_ServerAndCatalogNamesAreRequired };
				if (!UseWindowsAuthentication && !SqlCe)
				{
					if (string.IsNullOrEmpty(LoginId) || string.IsNullOrEmpty(Password))
						return new string[] { Messages.SqlServerConnCtl_LoginIdAndPwdAreRequiredIfSqlAuthIsSelected };
				}
				return new string[0];
			}

			public string Build()
			{
				string str = "";
				// CE example: Server "a.sdf" and Password "x" give "data source=a.sdf;password=x";
				// an empty password adds nothing.
				if (SqlCe)
					return "data source=" + Server + (string.IsNullOrEmpty(Password) ? "" : ";password=" + Password);
				str += "data source=" + Server + ";";
				str += "initial catalog=" + Catalog + ";";
				if (UseWindowsAuthentication)
				{
					// Example: Server "srv" and Catalog "db" give "data source=srv;initial
					// catalog=db;integrated security=SSPI;persist security info=False;packet
					// size=4096".
					str += "integrated security=SSPI;persist security info=False;packet size=4096";
				}
				else
				{
					str += "UID=" + LoginId + ";";
					str += "PWD=" + Password;
				}

				return str;
			}
		}

		private MsSqlConnStringBuilder ParseConnectionString()
		{
			// Every text field is trimmed, the password too, so leading or trailing spaces never
			// reach the connection string.
			var result = new MsSqlConnStringBuilder()
			{
				Server = uiServer.Text.Trim(),
				Catalog = uiCatalog.Text.Trim(),
				UseWindowsAuthentication = uiWinAuthentication.Checked,
				LoginId = uiLogin.Text.Trim(),
				Password = uiPassword.Text.Trim(),
				SqlCe = DbGeneratorComponentFactory.IsSqlCe(dbms)
			};

			var warnings = result.Validate();
			if (warnings.Length > 0)
			{
				// A null result tells the caller to stop; all warnings are shown together in one
				// message box, one per line.
				result = null;
				string msg = String.Join(Environment.NewLine, warnings);
				MessageBox.Show(msg);
			}
			return result;
		}

		private bool TestConnection()
		{
			try
			{
				this.Cursor = Cursors.AppStarting;
				// Opening and closing at once only probes the server; the source is kept closed
				// after the test.
				MetaDataSource.OpenConnection();
				MetaDataSource.CloseConnection();
				return true;
			}
			catch(Exception exception)
			{
				string msg = Messages.SqlServerConnCtl_CannotConnectToDatabase + Environment.NewLine + exception.ToString();
				MessageBox.Show(msg, Messages.Error, MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return false;
			}
			finally
			{
				// Runs on both success and failure, so the busy cursor never stays.
				this.Cursor = Cursors.Default;
			}
		}
        
		private void FireConnected()
		{
			// The event carries the source that has just passed its test.
			if (Connected != null)
				Connected(this, new MetaDataSourceEventArgs(MetaDataSource));
		}

		private void uiDisconnect_Click(object sender, System.EventArgs e)
		{
			DisconnectAndDisposeCurrentMetaDataSource();
		}
        
		private void DisconnectAndDisposeCurrentMetaDataSource()
		{
			DisposeCurrentMetaDataSource();
			uiConnect.Enabled = true;
			uiDisconnect.Enabled = false;
			FireDisconnected();
		}

		private void FireDisconnected()
		{
			if (Disconnected != null)
				Disconnected(this, null);
		}

		private void DisposeCurrentMetaDataSource()
		{
			if (MetaDataSource != null)
			{
				// The connection is closed before the reference is dropped.
				MetaDataSource.CloseConnection();
				MetaDataSource = null;
			}
		}

		private void uiWinAuthentication_CheckedChanged(object sender, System.EventArgs e)
		{
			SeAuthenticationModeControls();
		}

		private void uiSqlServerAuthentication_CheckedChanged(object sender, System.EventArgs e)
		{
			SeAuthenticationModeControls();
		}

		private void SeAuthenticationModeControls()
		{
			// Both radio buttons call this, so the login and password boxes are enabled only while
			// Windows authentication is unchecked.
			if (uiWinAuthentication.Checked)
			{
				uiLogin.Enabled = false;
				uiPassword.Enabled = false;
			}
			else
			{
				uiLogin.Enabled = true;
				uiPassword.Enabled = true;
			}
		}

		[Browsable(false)]
		public UserControl Control
		{
			get { return this; }
		}

		[Browsable(false)]
		public IMetadataSource MetaDataSource { get; private set; }

		/// <summary>
		/// Sets DBMS to control. Accepting all SQL Server DBMSes, SQL Server CE included.
		/// </summary>
		public DbmsType Dbms
		{
			get { return dbms; }
			set
			{
				// A value that is neither SQL Server nor CE throws, and the earlier DBMS stays in
				// place.
				if (DbGeneratorComponentFactory.IsSqlServer(value) || DbGeneratorComponentFactory.IsSqlCe(value))
					dbms = value;
				else
					throw new ArgumentException(Messages.SqlServerConnCtl_OnlyMsSqlServerDBMSsAreSupported);
			}
		}

		public event EventHandler<MetaDataSourceEventArgs> Connected;

		public event EventHandler<MetaDataSourceEventArgs> Disconnected;

		/// <summary>
		/// Reads necessary settings of this object from application settings.
		/// </summary>		
		public void ReadSettings(RentaRelSettings settings)
		{
			// This also raises Disconnected, so listeners drop the old source before the fields
			// change.
			DisconnectAndDisposeCurrentMetaDataSource();
			uiServer.Text = settings["SqlServerConn_Server"];
			uiCatalog.Text = settings["SqlServerConn_Catalog"];
			// Only the exact text "true" checks Windows authentication; any other value, an empty
			// one included, unchecks it.
			uiWinAuthentication.Checked = settings["SqlServerConn_WinAuthentication"] == "true";
			uiLogin.Text = settings["SqlServerConn_Login"];
			uiPassword.Text = settings["SqlServerConn_Password"];
		}
       
		/// <summary>
		/// Writes necessary settings to an object.
		/// </summary>		
		public void WriteSettings(RentaRelSettings settings)
		{
			settings["SqlServerConn_Server"] = uiServer.Text.Trim();
			settings["SqlServerConn_Catalog"] = uiCatalog.Text.Trim();
			settings["SqlServerConn_WinAuthentication"] = uiWinAuthentication.Checked ? "true" : "false";
			settings["SqlServerConn_Login"] = uiLogin.Text.Trim();
			settings["SqlServerConn_Password"] = uiPassword.Text.Trim();
		}
	}
}
