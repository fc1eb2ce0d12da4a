/*
 * Turns a provider-neutral command text and parameter collection into a MySqlCommand. It sets the
 * text, the command type and the optional global timeout, then copies each neutral parameter into
 * a new MySqlParameter whose name gets the MySQL '@' prefix from the shared renderer.
 */
using System.Data;

using RentaRel.Core.ProviderComponents;

using MySql.Data.MySqlClient;

namespace RentaRel.Core.MySql
{
	internal sealed class MySqlCommandBuilder : IDbCommandBuilder
	{
        private static readonly IParameterRenderer parameterRenderer = new MySqlParameterRenderer();

		public IDbCommand BuildCommand(string cmdText, DbParameterCollection parameters, CommandType cmdType)
		{
			IDbCommand dbCmd = new MySqlCommand();
			dbCmd.CommandText = cmdText;
			dbCmd.CommandType = cmdType;
			// A null default timeout leaves the MySqlCommand's own default timeout in place.
			if (Settings.DefaultCommandTimeout != null)
			{
				dbCmd.CommandTimeout = (int) Settings.DefaultCommandTimeout;
			}

			foreach (DbParameter parameter in parameters)
			{
				dbCmd.Parameters.Add(ConvertToNativeParameter(parameter));
			}

			return dbCmd;
		}

		private static IDbDataParameter ConvertToNativeParameter(DbParameter dbParameter)
		{
			IDbDataParameter nativeParameter = new MySqlParameter();
			((MySqlParameter)nativeParameter).IsNullable = dbParameter.IsNullable;
			nativeParameter.ParameterName = parameterRenderer.RenderParameterName(dbParameter);
			nativeParameter.DbType = dbParameter.DbType;
			nativeParameter.Direction = dbParameter.Direction;
			nativeParameter.Precision = dbParameter.Precision;
			nativeParameter.Scale = dbParameter.Scale;
			nativeParameter.Size = dbParameter.Size;
			nativeParameter.SourceColumn = dbParameter.SourceColumn;
			nativeParameter.SourceVersion = dbParameter.SourceVersion;
			nativeParameter.Value = dbParameter.Value;

			return nativeParameter;
		}
	}
}
