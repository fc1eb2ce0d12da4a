/*
 * Turns a provider-neutral command text, command type and parameter list into a Firebird
 * FbCommand. Each DbParameter is copied into a new FbParameter whose name comes from the shared
 * generic parameter renderer.
 */
using RentaRel.Core.ProviderComponents;
using System.Data;
using FirebirdSql.Data.FirebirdClient;

namespace RentaRel.Core.Firebird
{
	#region FirebirdCommandBuilder

	internal sealed class FirebirdCommandBuilder : ProviderComponents.IDbCommandBuilder
	{
		private static readonly IParameterRenderer parameterRenderer = GenericDbmsComponents.NewParameterRenderer();

		#region IDbCommandBuilder Members

		public IDbCommand BuildCommand(string cmdText, DbParameterCollection parameters, CommandType cmdType)
		{
			IDbCommand cmd = new FbCommand();
			cmd.CommandText = cmdText;
			cmd.CommandType = cmdType;
			// A null default leaves the command's own timeout untouched; only a set value
			// overrides it.
			if (Settings.DefaultCommandTimeout != null)
				cmd.CommandTimeout = Settings.DefaultCommandTimeout.Value; 

			// Parameters are added in the collection's enumeration order.
			foreach (DbParameter param in parameters)
			{
				cmd.Parameters.Add(ConvertToNativeParameter(param));
			}

			return cmd;
		}

		private static IDbDataParameter ConvertToNativeParameter(DbParameter dbParameter)
		{
			IDbDataParameter param = new FbParameter();
			((FbParameter)param).IsNullable = dbParameter.IsNullable;
			// The same renderer, held once in a static field, produces the name for every
			// parameter.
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

		#endregion // IDbCommandBuilder Members
	}

	#endregion
}
