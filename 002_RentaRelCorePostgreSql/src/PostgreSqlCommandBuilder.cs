/*
 * Turns rendered SQL text and the library's own parameter collection into an Npgsql command. Each
 * parameter's metadata and value are copied into a new NpgsqlParameter, and its name comes from
 * the PostgreSQL parameter renderer.
 */
using Npgsql;
using System.Data;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.PostgreSql
{
    sealed class PostgreSqlCommandBuilder : IDbCommandBuilder
    {
        /// <summary>
        /// One shared renderer names every converted parameter, so a parameter named "id" becomes
        /// ":id" on the native side.
        /// </summary>
        private static readonly IParameterRenderer parameterRenderer = new PostgreSqlParameterRenderer();

    #region IDbCommandBuilder Members

        public IDbCommand BuildCommand(string cmdText, DbParameterCollection parameters, CommandType cmdType) {
            IDbCommand commandObject = new NpgsqlCommand();
            commandObject.CommandText = cmdText;
            commandObject.CommandType = cmdType;
            // With no default timeout configured, the command keeps the Npgsql default; the
            // nullable setting is cast to int only after the null check.
            if (Settings.DefaultCommandTimeout != null) { commandObject.CommandTimeout = (int)Settings.DefaultCommandTimeout; }
            foreach (DbParameter param in parameters)
            {
                // Native parameters are added in the order the collection enumerates them.
                commandObject.Parameters.Add(ConvertToNativeParameter(param));
            }
            return commandObject;
        }

        private static IDbDataParameter ConvertToNativeParameter(DbParameter dbParameter)
        {
            // IsNullable is set through a cast to NpgsqlParameter because the IDataParameter
            // interface exposes it only for reading.
            IDbDataParameter native = new NpgsqlParameter();
            ((NpgsqlParameter)native).IsNullable = dbParameter.IsNullable;
            native.ParameterName = parameterRenderer.RenderParameterName(dbParameter);
            native.DbType = dbParameter.DbType;
            native.Direction = dbParameter.Direction;
            native.Precision = dbParameter.Precision;
            native.Scale = dbParameter.Scale;
            native.Size = dbParameter.Size;
            native.SourceColumn = dbParameter.SourceColumn;
            native.SourceVersion = dbParameter.SourceVersion;
            // A bool on a parameter of another DbType (a NUMBER(1) column's Decimal) goes as 1/0, which Npgsql
            // writes for a numeric parameter.
            native.Value = (dbParameter.Value is bool && dbParameter.DbType != DbType.Boolean) ? ((bool)dbParameter.Value ? 1 : 0) : dbParameter.Value;
            return native;
        }

    #endregion
    }
}
