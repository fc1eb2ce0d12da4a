/*
 * Converts a provider-neutral command text and DbParameter collection into an OracleCommand
 * carrying matching OracleParameter objects. BuildCommand sets the text, the command type and an
 * optional default timeout. It then passes each parameter through ConvertToNativeParameter, which
 * takes its name from OracleParameterRenderer and adjusts the type where the Oracle driver needs
 * it.
 */
namespace RentaRel.Core.Oracle
{
    using System;
    using System.Data;

    using global::Oracle.DataAccess.Client;

    using ProviderComponents;

    internal sealed class OracleCommandBuilder : IDbCommandBuilder
    {
        /// <summary>
        /// One static renderer instance is reused for every conversion.
        /// </summary>
        static readonly IParameterRenderer parameterRenderer = new OracleParameterRenderer();
        
        public IDbCommand BuildCommand(string cmdText, DbParameterCollection parameters, CommandType cmdType)
        {
            IDbCommand result = new OracleCommand();
            result.CommandText = cmdText;
            result.CommandType = cmdType;
            // When no default timeout is configured, the command keeps the driver's own default.
            if (Settings.DefaultCommandTimeout.HasValue)
            {
                result.CommandTimeout = Settings.DefaultCommandTimeout.Value;
            }
            
            // Parameters are added in the collection's order, each converted independently.
            foreach (DbParameter parameter in parameters)
            {
                result.Parameters.Add(ConvertToNativeParameter(parameter, cmdType));
            }

            return result;
        }

        private static IDbDataParameter ConvertToNativeParameter(DbParameter dbParameter, CommandType cmdType)
        {
            OracleParameter oracleParameter = new OracleParameter();
            oracleParameter.IsNullable = dbParameter.IsNullable;
            IDbDataParameter sqlParameter = oracleParameter;

            // For a parameter named "id" the renderer gives ":id"; a stored-procedure call gets
            // "id", while a text statement keeps ":id".
            if (cmdType == CommandType.StoredProcedure)
            {
                string paramName = parameterRenderer.RenderParameterName(dbParameter);
                if (paramName.StartsWith(":", StringComparison.Ordinal)) // oracle does not require : ("same for all dbs")
                {
                    paramName = paramName.Substring(1, paramName.Length - 1);
                }
                sqlParameter.ParameterName = paramName;
            }
            else
            {
                // oracle 9 or 10? cannot have two parameters with the same name in statement. passing var as an argument more than once.
                sqlParameter.ParameterName = parameterRenderer.RenderParameterName(dbParameter);
            }

            // A ByRef argument becomes a RefCursor, and its DbType is left unset.
            if (dbParameter.PassMode == SpArgumentPassMode.ByRef)
            {
                ((OracleParameter)sqlParameter).OracleDbType = OracleDbType.RefCursor; // supplies type: Refcursor
            }
            else if (dbParameter.DbType == DbType.Currency)
            {       
                // oracle 9 oci driver does not alow Currency DbType usage 
                // (message: Value was either too large or too small for a Decimal.)
                sqlParameter.DbType = DbType.Decimal;
            }
            else
            {
                sqlParameter.DbType = dbParameter.DbType;
            }
            // These properties are copied for every parameter, whichever type branch ran above.
            sqlParameter.Direction = dbParameter.Direction;
            sqlParameter.Precision = dbParameter.Precision;
            sqlParameter.Scale = dbParameter.Scale;
            sqlParameter.Size = dbParameter.Size;
            sqlParameter.SourceColumn = dbParameter.SourceColumn;
            sqlParameter.SourceVersion = dbParameter.SourceVersion;
            sqlParameter.Value = dbParameter.Value;

            return sqlParameter;
        }
    }
}
