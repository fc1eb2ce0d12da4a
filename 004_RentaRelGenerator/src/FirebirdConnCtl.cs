using System.Data.Common;
using System.Windows.Forms;

using RentaRel.Core;

namespace RentaRel.Generator
{
	/// <summary>
	/// For connecting to Firebird metadata sources: server, database (a file path on the server or
	/// an alias), user and password.
	/// </summary>
	public class FirebirdConnCtl : ServerConnCtlBase
	{
		readonly TextBox uiServer;
		readonly TextBox uiDatabase;
		readonly TextBox uiUserId;
		readonly TextBox uiPassword;

		public FirebirdConnCtl()
			: base(DbmsType.Firebird, "Firebird connection parameters")
		{
			this.Name = "FirebirdConnCtl";
			this.uiServer = this.AddRow("Server", "FirebirdConn_Server");
			this.uiDatabase = this.AddRow("Database file", "FirebirdConn_Database");
			this.uiUserId = this.AddRow("User ID", "FirebirdConn_UserId");
			this.uiPassword = this.AddRow("Password", "FirebirdConn_Password");
			this.uiPassword.PasswordChar = '*';
		}

		protected override bool IsSupported(DbmsType value)
		{
			return DbGeneratorComponentFactory.IsFirebird(value);
		}

		protected override string UnsupportedDbmsMessage
		{
			get { return Messages.FirebirdConnCtl_OnlyFirebirdDBMSsAreSupported; }
		}

		protected override string CannotConnectMessage
		{
			get { return Messages.FirebirdConnCtl_CannotConnectToDatabase; }
		}

		protected override string Validate()
		{
			if (this.uiServer.Text.Trim().Length == 0 || this.uiDatabase.Text.Trim().Length == 0)
				return Messages.FirebirdConnCtl_ServerAndDatabaseNamesAreRequired;
			if (this.uiUserId.Text.Trim().Length == 0 || this.uiPassword.Text.Trim().Length == 0)
				return Messages.FirebirdConnCtl_UserIdAndPwdAreRequired;
			return null;
		}

		protected override string BuildConnectionString()
		{
			// The builder quotes values that hold separators, e.g. a password with ';'.
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder["DataSource"] = this.uiServer.Text.Trim();
			builder["Database"] = this.uiDatabase.Text.Trim();
			builder["User"] = this.uiUserId.Text.Trim();
			builder["Password"] = this.uiPassword.Text.Trim();
			return builder.ConnectionString;
		}
	}
}
