/*
 * Turns a provider-neutral command description into a SqlCeCommand. It sets the text, the type and
 * an optional global timeout, then copies each DbParameter into a SqlCeParameter whose name comes
 * from the shared parameter renderer.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;

namespace RentaRel.Core.SqlServerCe
{
    internal sealed class SqlServerCeCommandBuilder : ProviderComponents.IDbCommandBuilder
    {
        private static readonly ProviderComponents.IParameterRenderer parameterRenderer = new SqlServerCeParameterRenderer();

        /// <summary>Builds a command from given parameters</summary>
        /// <param name="cmdText">Command text</param>
        /// <param name="parameters">Parameters</param>
        /// <param name="cmdType">Command Type</param>
        /// <returns>Command object</returns>
        public IDbCommand BuildCommand(string cmdText, DbParameterCollection parameters, CommandType cmdType)
        {
            IDbCommand cmd = new SqlCeCommand();
            cmd.CommandText = cmdText;
            cmd.CommandType = cmdType;
            // When no default timeout is configured, the command keeps the timeout that
            // SqlCeCommand sets itself.
            if (Settings.DefaultCommandTimeout != null)
            {
                cmd.CommandTimeout = Settings.DefaultCommandTimeout.Value;
            }

            foreach (DbParameter dbParameter in parameters)
            {
                cmd.Parameters.Add(ConvertToNativeParameter(dbParameter));
            }
            return cmd;
        }

        private static IDbDataParameter ConvertToNativeParameter(DbParameter dbParameter)
        {
            IDbDataParameter parameter = new SqlCeParameter();
            ((SqlCeParameter)parameter).IsNullable = dbParameter.IsNullable;
            parameter.ParameterName = parameterRenderer.RenderParameterName(dbParameter);
            parameter.DbType = dbParameter.DbType;
            parameter.Direction = dbParameter.Direction;
            parameter.Precision = dbParameter.Precision;
            parameter.Scale = dbParameter.Scale;
            parameter.Size = dbParameter.Size;
            parameter.SourceColumn = dbParameter.SourceColumn;
            parameter.SourceVersion = dbParameter.SourceVersion;
            parameter.Value = dbParameter.Value;
            return parameter;
        }
    }
}
