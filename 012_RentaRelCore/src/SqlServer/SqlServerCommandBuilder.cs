using System.Data;
using System.Data.SqlClient;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.SqlServer
{
    /// <summary>
    /// Builds SqlClient commands from framework command text and parameters.
    /// </summary>
    sealed class SqlServerCommandBuilder : IDbCommandBuilder
    {
        private static readonly IParameterRenderer parameterRenderer = new GenericParameterRenderer();

        #region IDbCommandBuilder Members

        public IDbCommand BuildCommand(string cmdText, DbParameterCollection parameters, CommandType cmdType)
        {
            IDbCommand commandObject = new SqlCommand();
            commandObject.CommandText = cmdText;
            commandObject.CommandType = cmdType;
            // Overrides SqlClient's default timeout only when a framework-wide default is configured.
            if (Settings.DefaultCommandTimeout != null)
                commandObject.CommandTimeout = (int)Settings.DefaultCommandTimeout;
            foreach (DbParameter param in parameters)
                commandObject.Parameters.Add(ConvertToNativeParameter(param));
            return commandObject;
        }

        /// <summary>
        /// Copies every framework parameter property onto a SqlParameter named "@name", as in the command text.
        /// </summary>
        private static IDbDataParameter ConvertToNativeParameter(DbParameter dbParameter)
        {
            SqlParameter native = new SqlParameter();
            native.IsNullable = dbParameter.IsNullable;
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
