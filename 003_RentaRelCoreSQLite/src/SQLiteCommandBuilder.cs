/*
 * Turns command text and framework DbParameters into an SQLiteCommand, converting each parameter
 * to an SQLiteParameter whose name comes from the generic parameter renderer.
 */
using System.Data;
using System.Data.SQLite;

using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.SQLite
{
	/// <summary>
	/// Builds SQLite commands from framework command text and parameters.
	/// </summary>
	internal sealed class SQLiteCommandBuilder : IDbCommandBuilder
	{
		/// <summary>
		/// One static instance serves every command built here.
		/// </summary>
		private static readonly IParameterRenderer parameterRenderer = GenericDbmsComponents.NewParameterRenderer();

		#region IDbCommandBuilder impl

		public IDbCommand BuildCommand(string cmdText, DbParameterCollection parameters, CommandType cmdType)
		{
			IDbCommand cmd = new SQLiteCommand();
			cmd.CommandText = cmdText;
			cmd.CommandType = cmdType;
			// The timeout is set only when a default is configured; otherwise the SQLiteCommand
			// keeps its own default.
			if (Settings.DefaultCommandTimeout != null)
				cmd.CommandTimeout = Settings.DefaultCommandTimeout.Value;

			// Parameters keep the collection's order; each is copied into a new native object, so
			// the framework parameters are not added to the command.
			foreach (DbParameter param in parameters)
			{
				cmd.Parameters.Add(ConvertToNativeParameter(param));
			}

			return cmd;
		}

		/// <summary>
		/// Copies every framework parameter property onto an SQLiteParameter, named as in the command text.
		/// </summary>
		private static IDbDataParameter ConvertToNativeParameter(DbParameter dbParameter)
		{
			SQLiteParameter param = new SQLiteParameter();
			param.IsNullable = dbParameter.IsNullable;
			param.ParameterName = parameterRenderer.RenderParameterName(dbParameter);
			param.DbType = dbParameter.DbType;
			param.Direction = dbParameter.Direction;
			param.Precision = dbParameter.Precision;
			param.Scale = dbParameter.Scale;
			param.Size = dbParameter.Size;
			param.SourceColumn = dbParameter.SourceColumn;
			param.SourceVersion = dbParameter.SourceVersion;
			param.Value = dbParameter.Value;
			return param;
		}

		#endregion
	}
}
