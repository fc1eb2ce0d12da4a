using System.Data.Common;
using System.Windows.Forms;

using RentaRel.Core;

namespace RentaRel.Generator
{
	/// <summary>
	/// For connecting to Oracle metadata sources: data source (a TNS name or host/service), user,
	/// password and an optional schema (the user's own when empty).
	/// </summary>
	public class OracleConnCtl : ServerConnCtlBase
	{
		readonly TextBox uiDataSource;
		readonly TextBox uiUserId;
		readonly TextBox uiPassword;
		readonly TextBox uiSchema;

		public OracleConnCtl()
			: base(DbmsType.Oracle10plus, "Oracle connection parameters")
		{
			this.Name = "OracleConnCtl";
			this.uiDataSource = this.AddRow("Data source", "OracleConn_DataSource");
			this.uiUserId = this.AddRow("User ID", "OracleConn_UserId");
			this.uiPassword = this.AddRow("Password", "OracleConn_Password");
			this.uiPassword.PasswordChar = '*';
			this.uiSchema = this.AddRow("Schema (optional)", "OracleConn_Schema");
		}

		protected override bool IsSupported(DbmsType value)
		{
			return DbGeneratorComponentFactory.IsOracle(value);
		}

		protected override string UnsupportedDbmsMessage
		{
			get { return Messages.OracleConnCtl_OnlyOracleDBMSsAreSupported; }
		}

		protected override string CannotConnectMessage
		{
			get { return Messages.OracleConnCtl_CannotConnectToDatabase; }
		}

		protected override string Validate()
		{
			if (this.uiDataSource.Text.Trim().Length == 0)
				return Messages.OracleConnCtl_DataSourceIsRequired;
			if (this.uiUserId.Text.Trim().Length == 0 || this.uiPassword.Text.Trim().Length == 0)
				return Messages.OracleConnCtl_UserIdAndPwdAreRequired;
			return null;
		}

		protected override string BuildConnectionString()
		{
			// The builder quotes values that hold separators, e.g. a password with ';'.
			DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
			builder["Data Source"] = this.uiDataSource.Text.Trim();
			builder["User Id"] = this.uiUserId.Text.Trim();
			builder["Password"] = this.uiPassword.Text.Trim();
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
