using System.Data.Common;
using System.Windows.Forms;

using RentaRel.Core;

namespace RentaRel.Generator
{
	/// <summary>
	/// For connecting to PostgreSQL metadata sources: server, database, user, password and an
	/// optional schema that limits the tables read.
	/// </summary>
	public class PostgreSqlConnCtl : ServerConnCtlBase
	{
		readonly TextBox uiServer;
		readonly TextBox uiDatabase;
		readonly TextBox uiUserId;
		readonly TextBox uiPassword;
		readonly TextBox uiSchema;

		public PostgreSqlConnCtl()
			: base(DbmsType.PostgreSql, "PostgreSQL connection parameters")
		{
			this.Name = "PostgreSqlConnCtl";
			this.uiServer = this.AddRow("Server", "PostgreSqlConn_Server");
			this.uiDatabase = this.AddRow("Database", "PostgreSqlConn_Database");
			this.uiUserId = this.AddRow("User ID", "PostgreSqlConn_UserId");
			this.uiPassword = this.AddRow("Password", "PostgreSqlConn_Password");
			this.uiPassword.PasswordChar = '*';
			this.uiSchema = this.AddRow("Schema (optional)", "PostgreSqlConn_Schema");
		}

		protected override bool IsSupported(DbmsType value)
		{
			return DbGeneratorComponentFactory.IsPostgreSql(value);
		}

		protected override string UnsupportedDbmsMessage
		{
			get { return Messages.PostgreSqlConnCtl_OnlyPostgreSqlDBMSsAreSupported; }
		}

		protected override string CannotConnectMessage
		{
			get { return Messages.PostgreSqlConnCtl_CannotConnectToDatabase; }
		}

		protected override string Validate()
		{
			if (this.uiServer.Text.Trim().Length == 0 || this.uiDatabase.Text.Trim().Length == 0)
				return Messages.PostgreSqlConnCtl_ServerAndDatabaseNamesAreRequired;
			if (this.uiUserId.Text.Trim().Length == 0 || this.uiPassword.Text.Trim().Length == 0)
				return Messages.PostgreSqlConnCtl_UserIdAndPwdAreRequired;
			return null;
		}

		protected override string BuildConnectionString()
		{
			// The builder quotes values that hold separators, e.g. a password with ';'.
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder["Host"] = this.uiServer.Text.Trim();
			builder["Database"] = this.uiDatabase.Text.Trim();
			builder["Username"] = this.uiUserId.Text.Trim();
			builder["Password"] = this.uiPassword.Text.Trim();
			// A schema limits the tables read and, as the search path, lets the generated code find
			// them by their plain names.
			string schema = this.uiSchema.Text.Trim();
			if (schema.Length > 0)
				builder["Search Path"] = schema;
			return builder.ConnectionString;
		}

		protected override void InitMetaDataSource(IMetadataSource source)
		{
			string schema = this.uiSchema.Text.Trim();
			if (schema.Length > 0)
				source.Schema = schema;
		}
	}
}
