/*
 * Turns framework command text and parameters into an OleDbCommand. BuildCommand sets the text,
 * the type and, when configured, the timeout, then copies each framework parameter into a new
 * OleDbParameter through ConvertToNativeParameter.
 */
using System.Data;
using System.Data.OleDb;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.OleDb
{
    /// <summary>
    /// Builds OLE DB commands from framework command text and parameters.
    /// </summary>
    sealed class OleDbCommandBuilder : IDbCommandBuilder
    {
        /// <summary>
        /// One renderer instance is shared by all commands; here it is used only to name
        /// parameters.
        /// </summary>
        private static readonly IParameterRenderer parameterRenderer = new GenericParameterRenderer();

        #region IDbCommandBuilder Members

        /// <summary>
        /// OLE DB binds parameters by position, so they are added in the order in which they were rendered.
        /// </summary>
        public IDbCommand BuildCommand(string cmdText, DbParameterCollection parameters, CommandType cmdType)
        {
            IDbCommand commandObject = new OleDbCommand();
            commandObject.CommandText = cmdText;
            commandObject.CommandType = cmdType;
            // When no default timeout is configured, the command keeps the OleDbCommand default of
            // 30 seconds.
            if (Settings.DefaultCommandTimeout != null)
                commandObject.CommandTimeout = (int)Settings.DefaultCommandTimeout;
            foreach (DbParameter param in parameters)
                commandObject.Parameters.Add(ConvertToNativeParameter(param));
            return commandObject;
        }

        private static IDbDataParameter ConvertToNativeParameter(DbParameter dbParameter)
        {
            OleDbParameter native = new OleDbParameter();
            native.IsNullable = dbParameter.IsNullable;
            // Only the name is rendered. Every other property is copied as it stands.
            native.ParameterName = parameterRenderer.RenderParameterName(dbParameter);
            native.DbType = dbParameter.DbType;
            native.Direction = dbParameter.Direction;
            native.Precision = dbParameter.Precision;
            native.Scale = dbParameter.Scale;
            native.Size = dbParameter.Size;
            native.SourceColumn = dbParameter.SourceColumn;
            native.SourceVersion = dbParameter.SourceVersion;
            native.Value = dbParameter.Value;
            return native;
        }

        #endregion
    }
}
