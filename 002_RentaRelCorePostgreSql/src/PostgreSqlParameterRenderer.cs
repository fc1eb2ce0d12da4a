/*
 * Names parameters for PostgreSQL by putting a colon before the stored name. GetUniqueName appends
 * the collection index, so "id" at index 3 becomes "id_3".
 */
using System;
using RentaRel.Core.ProviderComponents;

namespace RentaRel.Core.PostgreSql
{
///<summary>
/// Supplements Npgsql parameter rendering.
///</summary>
sealed class PostgreSqlParameterRenderer : IParameterRenderer
{
    #region IParameterRenderer Members

    public string RenderParameterName(DbParameter parameter)
    {
        return ":" + parameter.ParameterName;
    }

    public String GetUniqueName(string originalParameterName, int parameterIndexInCollection)
    {
        return originalParameterName + "_" + parameterIndexInCollection;
    }

    #endregion
}
}
